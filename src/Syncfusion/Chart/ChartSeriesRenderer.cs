/*
 * Draws per-point adornments for chart series (marker symbols, data labels and callouts) and
 * computes the quartile and whisker statistics behind box-and-whisker labels. RenderAdornment
 * branches on callout state and series type. Stock series collect the matching point of every
 * series. Box series derive quartiles, whiskers, inner points, outliers and mean from sorted Y
 * values and label each one. Other series draw the point's text at its symbol. Box labels find
 * per-label overrides through the idxCount field, which each box point advances by its entry
 * count, so render order matters. Number formats are applied through cell A1 of Worksheet.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Syncfusion.Drawing;
using Syncfusion.Drawing.SkiaSharpHelper;
using Syncfusion.XlsIO.Implementation;
using Syncfusion.XlsIO.Implementation.Charts;
using System.Globalization;
using Syncfusion.ChartToImageConverter;

namespace Syncfusion.Chart
{
    internal partial class ChartSeriesRenderer
    {
        #region Non-Abstract methods

        /// <summary>
        /// Renders the adornment on the point.
        /// </summary>
        /// <param name="g">Chart Graphics</param>
        /// <param name="point">Point to be rendered</param>
        protected virtual void RenderAdornment(Syncfusion.Drawing.SkiaSharpHelper.Graphics g, ChartStyledPoint point)
        {
            //Calculate series count
            int seriesCount = m_chart.Series.Count;
            ChartStyleInfo style = point.Style;
            PointF symbolPoint = PointF.Empty;
            // Filled only on the stock path, by GetSymbolPointStockChart.
            List<PointF> points = new List<PointF>();
            // When the callout is enabled, symbol drawing and data labels are skipped entirely and
            // only the formatted callout text is drawn.
            bool enable = style.Callout.Enable;
            bool isHiLo = (m_series.Type == ChartSeriesType.HiLo);
            bool isCandle = (m_series.Type == ChartSeriesType.Candle);
            // A candle series among exactly three series counts as having a volume series; the
            // four-series case also requires the first series to have Index -1. Either flag drops
            // the first stock label position further down.
            bool hasVolumeSeries = ((isCandle) && (seriesCount == 3));
            bool hasOpenHiLoVolumeSeries = isCandle && seriesCount == 4 && (this.m_chart.Series[0].Index == -1);
            if (!enable)
            {
                // Symbols are drawn before any label so the labels end up on top of them.
                if (style.Symbol.Shape != ChartSymbolShape.None)
                {
                    // Only points whose first Y value and X lie within both axis ranges get the
                    // plot-area test; points outside those ranges fall to the else branch and are
                    // drawn without it.
                    if (point.YValues[0] >= YAxis.Range.Min && point.YValues[0] <= YAxis.Range.Max && point.X <= XAxis.Range.Max && point.X >= XAxis.Range.Min)
                    {
                        if (!m_series.PlotAreaRect.IsEmpty)
                        {
                            RectangleF rect = this.m_series.PlotAreaRect;
                            // When another renderer owns this series, its GetSymbolPoint is used
                            // so the symbol sits where that renderer places the point.
                            symbolPoint = (this.m_series.Renderer == this) ? this.GetSymbolPoint(point) : this.m_series.Renderer.GetSymbolPoint(point);
                            // The current clip is saved and cleared so a symbol centred on the
                            // plot edge is not cut off; only symbols whose position lies inside
                            // PlotAreaRect, edges included, are drawn at all.
                            Syncfusion.Drawing.SkiaSharpHelper.GraphicsState state = g.Save();
                            g.ResetClip();
                            if (symbolPoint.X >= rect.Left && symbolPoint.X <= rect.Right && symbolPoint.Y >= rect.Top && symbolPoint.Y <= rect.Bottom)
                            {
                                RenderingHelper.DrawPointSymbol(g, point.Style, symbolPoint, false);

                            }
                            // Restoring first and setting the clip second leaves the graphics
                            // clipped to the plot area for what follows, whatever the clip was
                            // before.
                            g.Restore(state);
                            g.SetClip(rect);
                        }
                        else
                        {
                            // With an empty plot area rectangle there is nothing to test against,
                            // so the symbol is drawn unconditionally.
                            symbolPoint = (this.m_series.Renderer == this) ? this.GetSymbolPoint(point) : this.m_series.Renderer.GetSymbolPoint(point);
                            RenderingHelper.DrawPointSymbol(g, point.Style, symbolPoint, false);
                        }

                    }
                    else
                    {
                        symbolPoint = (this.m_series.Renderer == this) ? this.GetSymbolPoint(point) : this.m_series.Renderer.GetSymbolPoint(point);
                        RenderingHelper.DrawPointSymbol(g, point.Style, symbolPoint, false);
                    }
                }
                if (isHiLo || isCandle)
                {
                    // HiLo series use the HiLo spacing and candle series the open-high-low
                    // spacing; both return arrays of styled points under integer keys.
                    Dictionary<int, ChartStyledPoint[]> dict = m_series.Type == ChartSeriesType.HiLo ? CalculateSpaceStockHiLoChart(m_chart.Series, m_chart) : CalculateSpaceStockOpenHiLoChart(m_chart.Series, m_chart);
                    List<ChartStyledPoint> stockPoints = new List<ChartStyledPoint>();
                    // Keys are read as 0 to Count-1, so the dictionary must hold consecutive keys
                    // from zero; from each array the element at this point's Index is taken,
                    // giving one stock point per key.
                    for (int j = 0; j < dict.Keys.Count; j++)
                    {
                        stockPoints.Add(dict[j].GetValue(point.Index) as ChartStyledPoint);
                    }

                    dict.Clear();
                    // points was created empty above, so the positions are always computed here,
                    // through the owning renderer when it is not this one.
                    if (points.Count == 0)
                    {
                        points = (this.m_series.Renderer == this) ? this.GetSymbolPointStockChart(point) : this.m_series.Renderer.GetSymbolPointStockChart(point);

                        // With a volume series present the first computed position is removed,
                        // leaving one position fewer.
                        if (hasVolumeSeries || hasOpenHiLoVolumeSeries)
                        {
                            points.RemoveAt(0);
                        }

                    }

                    // All collected stock points are labelled in one call with their matching
                    // positions.
                    DrawText(g, stockPoints, points);
                }
                else if (m_series.Type == ChartSeriesType.BoxAndWhisker)
                {
                    // Per-label overrides come from the series' label converter, keyed by the
                    // running idxCount plus the entry's position in boxValues; without a converter
                    // every entry uses the series-wide settings.
                    Dictionary<int, ChartDataPointImpl> boxpoint = null;
                    if (m_series.LabelConverterObject != null)
                        boxpoint = m_series.LabelConverterObject.individualDataLabels;
                    // The render args convert a data-space X and Y into a drawing point through
                    // GetPoint, which every box label below uses.
                    ChartRenderArgs2D arg = new ChartRenderArgs2D(this.Chart, m_series);
                    arg.Graph = new ChartGDIGraph(g);
                    // Ordered (category, value) entries, one per statistic. The order Min, inner
                    // points, Max, bottom outliers, top outliers, Q1, Median, Q3, Mean fixes the
                    // index each entry uses to find its override.
                    List<(string, double)> boxValues = new List<(string, double)>();
                    // Offsets from point.X: Start and End bound the box, and Median gives the
                    // label centre.
                    DoubleRange range = GetSideBySideInfo();
                    double q1, q2, q3 = 0;
                    // Sorting a clone keeps the point's own YValues in stored order; the quartile,
                    // whisker and outlier helpers all need ascending input.
                    double[] values = point.YValues.Clone() as double[];
                    System.Array.Sort(values);
                    // The two methods give different quartiles for the same data: for 1,2,3,4 the
                    // inclusive Q1 is 1.75 and the exclusive Q1 is 1.25.
                    if (m_series.QuartileCalculation == Syncfusion.XlsIO.ExcelQuartileCalculation.InclusiveMedian)
                    {

                        q1 = GetInclusiveQuartileValue(values, values.Length, 0.25);
                        q2 = GetInclusiveQuartileValue(values, values.Length, 0.5);
                        q3 = GetInclusiveQuartileValue(values, values.Length, 0.75);
                    }
                    else
                    {
                        q1 = GetExclusiveQuartileValue(values, values.Length, 0.25);
                        q2 = GetExclusiveQuartileValue(values, values.Length, 0.5);
                        q3 = GetExclusiveQuartileValue(values, values.Length, 0.75);
                    }
                    double min, max;
                    List<double> outliers = new List<double>();
                    // min and max become the whisker ends, the smallest and largest values inside
                    // the 1.5×IQR fences. For 1,2,3,4,100 with inclusive Q1 2 and Q3 4, the fences
                    // are -1 and 7, so min is 1 and max is 4.
                    GetMinMaxandOutlier(q1, q3, values, out min, out max, outliers);
                    boxValues.Add(("Min", min));
                    // Label geometry: for point.X 1 with Start -0.4 and End 0.4, left is 0.6,
                    // pWidth 0.8, markerWidth 0.1 (an eighth of the box width) and whisCenter 1.0.
                    double center = point.X + range.Median;
                    string text = point.Style.Text;
                    // upperLevel and lowerLevel carry Q3 and Q1 at point.X; their Y values set the
                    // outlier distance below.
                    ChartPoint upperLevel = new ChartPoint(point.X, q3);
                    ChartPoint lowerLevel = new ChartPoint(point.X, q1);

                    ChartPoint medianPoint = new ChartPoint(point.X + range.Start, q2);
                    double left = point.X + range.Start;
                    double pWidth = point.X + range.End - left;
                    double markerWidth = pWidth * 0.25 / 2;
                    double whisCenter = left + pWidth / 2;
                    double percentage = 0.1;
                    // middleGap is 5% of Delta, so 0.04 for Delta 0.8; it pulls quartile labels
                    // inward from the box edges.
                    double middleGap = range.Delta * percentage * 0.5;
                    int count = values.Length;
                    // Inner points are gathered only from three or more values, always with
                    // inclusive quartiles; the loop skips the first and last sorted values.
                    if (count > 2)
                    {
                        double innerQ1 = GetInclusiveQuartileValue(values, count, 0.25);
                        double innerQ2 = GetInclusiveQuartileValue(values, count, 0.5);
                        double innerQ3 = GetInclusiveQuartileValue(values, count, 0.75);
                        List<double> outlier = new List<double>();
                        GetMinMaxandOutlier(innerQ1, innerQ3, values, out double minvalue, out double maxvalue, outlier);
                        for (int i = 1; i < count - 1; i++)
                        {
                            double val = values[i];
                            // With three or fewer values, if the whisker ends equal the inner
                            // quartiles and the mean differs from the middle value, the loop stops
                            // at once and no inner points are added.
                            if (values.Count() <= 3 && maxvalue == innerQ3 && innerQ1 == minvalue && values.Average() != values[values.Length / 2])
                                break;
                            if (val >= minvalue && val <= maxvalue)
                            {
                                // A value equal to both the inclusive median and the middle
                                // element is stored as DuplicatePoint. That name matches neither
                                // InnerPoint nor OuterPoint nor a named statistic, so no label is
                                // drawn for it, but it still takes an index slot. For 1,2,3,4,100
                                // the entries are InnerPoint1 2, DuplicatePoint2 3 and InnerPoint3
                                // 4.
                                int mid = (int)Math.Floor((float)count / 2);
                                if (val == innerQ2 && val == values[mid])
                                {
                                    boxValues.Add(("DuplicatePoint" + i, val));
                                }
                                else
                                {
                                    boxValues.Add(("InnerPoint" + i, val));
                                }
                            }

                        }
                    }
                    //Outlierpoints calculation
                    boxValues.Add(("Max", max));
                    // Counts are kept per distinct value, so repeated outliers each get their own
                    // entry below.
                    Dictionary<double, int> bottomOutlier = new Dictionary<double, int>();
                    Dictionary<double, int> topOutlier = new Dictionary<double, int>();
                    // An outlier here is a value farther than 1.5 times the box height from Q1
                    // (lower half of the sorted values) or from Q3 (upper half, which includes the
                    // middle element for odd counts). With Q1 2 and Q3 4 the distance is 3, so 100
                    // is a top outlier.
                    double outlierDistance = 1.5 * Math.Abs(lowerLevel.YValues[0] - upperLevel.YValues[0]);
                    //Bottom Outliers
                    for (int i = 0; i < count / 2; i++)
                    {
                        double value = values[i];
                        if (Math.Abs(value - lowerLevel.YValues[0]) > outlierDistance)
                        {
                            if (bottomOutlier.ContainsKey(value))
                                bottomOutlier[value]++;
                            else
                                bottomOutlier.Add(value, 1);
                        }
                    }
                    //Top outliers
                    for (int i = count - 1; i >= count / 2; i--)
                    {
                        double value = values[i];
                        if (Math.Abs(value - upperLevel.YValues[0]) > outlierDistance)
                        {
                            if (topOutlier.ContainsKey(value))
                                topOutlier[value]++;
                            else
                                topOutlier.Add(value, 1);
                        }
                    }
                    foreach (var kvp in bottomOutlier)
                    {
                        double outlierValue = kvp.Key;
                        // An outlier equal to the whisker end gets no entry, because Min or Max
                        // already holds that value. Otherwise one entry is added per occurrence,
                        // named with the occurrence number followed by 1, for example
                        // BottomOuterPoint01.
                        if (outlierValue != min)
                        {
                            int occurrences = kvp.Value;
                            for (int i = 0; i < occurrences; i++)
                            {
                                boxValues.Add(("BottomOuterPoint" + i.ToString() + 1.ToString(), outlierValue));
                            }
                        }
                    }
                    foreach (var kvp in topOutlier)
                    {
                        double outlierValue = kvp.Key;
                        if (outlierValue != max)
                        {
                            int occurrences = kvp.Value;
                            for (int i = 0; i < occurrences; i++)
                            {
                                boxValues.Add(("TopOuterPoint" + i.ToString() + 1.ToString(), outlierValue));
                            }
                        }
                    }
                    bottomOutlier.Clear();
                    topOutlier.Clear();
                    boxValues.Add(("Q1", q1));
                    boxValues.Add(("Median", q2));
                    boxValues.Add(("Q3", q3));
                    // The mean averages all values, outliers included; for 1,2,3,4,100 it is 22.
                    double mean = values.Average();
                    boxValues.Add(("Mean", mean));
                    var settings = style.DataLabelSetting;
                    bool isValue = settings.IsValue;
                    string seperator = settings.Seperator;
                    // A single-space separator becomes empty because every join below adds a
                    // space: text A and value 5 give A 5, while separator , gives A, 5.
                    if (seperator == " ")
                    {
                        seperator = "";
                    }
                    // An entry is labelled only when its kind is enabled: Mean needs
                    // ShowMeanMarker, inner points need ShowInnerPoints and outliers need
                    // ShowOuterPoints. Other kinds always pass these filters.
                    for (int i = 0; i < boxValues.Count; i++)
                    {
                        string category = boxValues[i].Item1;
                        double yValue = boxValues[i].Item2;
                        {
                            if (category != "Mean" || m_series.ShowMeanMarker)
                            {
                                if (!category.Contains("InnerPoint") || m_series.ShowInnerPoints)
                                {
                                    if (!category.Contains("OuterPoint") || m_series.ShowOuterPoints)
                                    {
                                        // An override applies when the converter holds key i +
                                        // idxCount. A deleted override suppresses the label
                                        // instead of falling back to the series settings.
                                        if (boxpoint != null && boxpoint.ContainsKey(i + idxCount))
                                        {
                                            //Getting individual data point label
                                            ChartDataLabelsImpl dataLabels = boxpoint[i + idxCount].DataLabels as ChartDataLabelsImpl;
                                            if (dataLabels != null && !dataLabels.IsDelete)
                                            {
                                                string content = "";
                                                // The override's delimiter takes precedence over the
                                                // series separator; a single space is again treated
                                                // as empty.
                                                string delim = dataLabels.Delimiter != null ? dataLabels.Delimiter : seperator;
                                                if (delim == " ")
                                                {
                                                    delim = "";
                                                }
                                                // Content joins series name, category and value in
                                                // that order, each after the first prefixed by the
                                                // delimiter and a space: Sales and East with
                                                // delimiter , give Sales, East.
                                                if (dataLabels.IsSeriesName)
                                                {
                                                    content = content + m_series.Name;
                                                }

                                                if (dataLabels.IsCategoryName)
                                                {
                                                    // The style's CategoryName takes precedence over the
                                                    // point's own Category.
                                                    var cat = point.Category;
                                                    if (style.CategoryName != null)
                                                    {
                                                        content = (content + (string.IsNullOrEmpty(content) ? style.CategoryName : (delim) + " " + style.CategoryName));
                                                    }
                                                    else if (cat != null)
                                                    {
                                                        content = (content + (string.IsNullOrEmpty(content) ? cat : (delim) + " " + cat));
                                                    }
                                                }
                                                if (dataLabels.IsValue)
                                                {
                                                    string val = "";
                                                    // A non-General number format is applied through the
                                                    // worksheet, unless the label shows percentages
                                                    // without being source linked; in that case the
                                                    // value part stays empty.
                                                    if (dataLabels.NumberFormat != null && dataLabels.NumberFormat.ToLower() != "general")
                                                    {
                                                        if (!dataLabels.IsPercentage || dataLabels.IsSourceLinked)
                                                            val = ApplyNumberFormat(yValue, dataLabels.NumberFormat);
                                                    }
                                                    else
                                                    {
                                                        // General values longer than nine characters are
                                                        // rounded to nine decimals and written with
                                                        // invariant culture, with trailing zeros trimmed:
                                                        // 1/3 becomes 0.333333333.
                                                        val = yValue.ToString();
                                                        if (val.Length > 9)
                                                        {
                                                            yValue = Math.Round(yValue, 9);
                                                            val = yValue.ToString(CultureInfo.InvariantCulture).TrimEnd('0');
                                                        }
                                                    }
                                                    content = (content + (string.IsNullOrEmpty(content) ? val : (delim) + " " + val));
                                                }
                                                Syncfusion.XlsIO.ExcelDataLabelPosition position = dataLabels.Position;
                                                //For DataLabels Text orientation
                                                ChartStyledPoint dataPoint = point.DeepClone();
                                                SetDataLabelTextOrientation(dataPoint, position);

                                                ChartTextOrientation orientation = dataPoint.Style.TextOrientation;
                                                ChartStyleInfo dataStyle = dataPoint.Style;
                                                //For DataLabels DataLabelSetting
                                                ChartFontInfo fontInfo = dataStyle.Font;
                                                FontImpl labelFont = dataLabels.Font;
                                                Color fillColor = dataLabels.FrameFormat.Interior.ForegroundColor;
                                                // An opaque black interior leaves the text shape
                                                // off; any other interior colour becomes the text
                                                // shape colour at full alpha, whatever its own
                                                // alpha.
                                                if (Color.FromArgb(fillColor.A, fillColor.R, fillColor.G, fillColor.B) != Color.FromArgb(255, 0, 0, 0))
                                                {
                                                    dataStyle.TextShape.Color = Color.FromArgb(255, fillColor.R, fillColor.G, fillColor.B);
                                                    dataStyle.DrawTextShape = true;
                                                }
                                                ChartBorderImpl border = dataLabels.FrameFormat.Border;
                                                // An explicit border colour enables the text shape,
                                                // with alpha taken from the border transparency. The
                                                // width converts the line weight from EMUs at 12700
                                                // per point, so 25400 gives 2; it defaults to 1.
                                                if (border != null && !border.IsAutoLineColor)
                                                {
                                                    var borderColor = border.LineColor;
                                                    dataStyle.DrawTextShape = true;
                                                    dataStyle.TextShape.BorderColor = Color.FromArgb(this.AlphaFromTransparencyValue(border.Transparency), borderColor.R, borderColor.G, borderColor.B);
                                                    if (border.LineWeightString != null)
                                                        dataStyle.TextShape.BorderWidth = (float)(Convert.ToDouble(border.LineWeightString) / 12700.0);
                                                    else
                                                        dataStyle.TextShape.BorderWidth = 1;

                                                }
                                                // The label font replaces the clone's font settings;
                                                // any non-zero underline style counts as underlined.
                                                fontInfo.Size = (float)labelFont.Size;
                                                fontInfo.Bold = labelFont.Bold;
                                                fontInfo.Italic = labelFont.Italic;
                                                fontInfo.Underline = (uint)labelFont.Underline != 0;
                                                fontInfo.Strikeout = labelFont.Strikethrough;
                                                fontInfo.Facename = labelFont.FontName;
                                                var rgbColor = labelFont.RGBColor;
                                                // Automatic font colour and an explicit colour with
                                                // alpha 0 are drawn opaque; a partly transparent
                                                // colour keeps its alpha.
                                                var alpha = (labelFont.IsAutoColor || rgbColor.A == 0) ? 255 : rgbColor.A;
                                                dataStyle.TextColor = Color.FromArgb(alpha, rgbColor.R, rgbColor.G, rgbColor.B);
                                                // Named statistics are placed by orientation; with
                                                // an orientation other than Center, Up, Down, Right
                                                // or Left, nothing is drawn.
                                                if (category == "Q1" || category == "Median" || category == "Q3" || category == "Min" || category == "Max" || category == "Mean")
                                                {
                                                    if (orientation == ChartTextOrientation.Center || orientation == ChartTextOrientation.Down || orientation == ChartTextOrientation.Up)
                                                    {
                                                        // Center, Up and Down all anchor at the box centre X
                                                        // and the entry's value.
                                                        var textPoint = arg.GetPoint(center, yValue);

                                                        dataStyle.Text = content;
                                                        // The Mean label moves 0.2 Y-axis units up or down,
                                                        // chosen by the series style's orientation rather
                                                        // than the clone's.
                                                        if (category == "Mean")
                                                        {
                                                            if (style.TextOrientation == ChartTextOrientation.Up)
                                                            {
                                                                textPoint = arg.GetPoint(center, yValue + 0.2);
                                                            }
                                                            else if (style.TextOrientation == ChartTextOrientation.Down)
                                                            {
                                                                textPoint = arg.GetPoint(center, yValue - 0.2);
                                                            }
                                                        }

                                                        DrawText(g, dataPoint, textPoint);
                                                    }
                                                    else if (orientation == ChartTextOrientation.Right)
                                                    {
                                                        // Right labels sit beside the whisker cap for Min
                                                        // and Max, just inside the right box edge for
                                                        // quartiles and right of the centre for Mean.
                                                        double x = center;
                                                        if (category == "Max" || category == "Min")
                                                        {
                                                            x = whisCenter + markerWidth;
                                                        }
                                                        else if (category == "Q1" || category == "Q3" || category == "Median")
                                                        {
                                                            x = point.X + range.End - middleGap;
                                                        }
                                                        else if (category == "Mean")
                                                        {
                                                            // The expression reduces to Delta × 0.03125; for
                                                            // Delta 0.8 the mean label moves 0.025 from the
                                                            // centre.
                                                            float meanOffset = (float)(1.25 * range.Delta * (range.Delta * 0.05) / range.Delta) / 2;
                                                            x = center + meanOffset;

                                                        }
                                                        var textPoint = arg.GetPoint(x, yValue);
                                                        dataStyle.Text = content;
                                                        DrawText(g, dataPoint, textPoint);
                                                    }
                                                    else if (orientation == ChartTextOrientation.Left)
                                                    {
                                                        // Left placement mirrors the right: the cap's left
                                                        // edge for Min and Max, the left box edge plus
                                                        // middleGap for quartiles, and the mean offset
                                                        // subtracted.
                                                        double x = center;
                                                        if (category == "Max" || category == "Min")
                                                        {
                                                            x = whisCenter - markerWidth;
                                                        }
                                                        else if (category == "Q1" || category == "Q3" || category == "Median")
                                                        {
                                                            x = left + middleGap;
                                                        }
                                                        else if (category == "Mean")
                                                        {
                                                            float meanOffset = (float)(1.25 * range.Delta * (range.Delta * 0.05) / range.Delta) / 2;
                                                            x = center - meanOffset;
                                                        }
                                                        var textPoint = arg.GetPoint(x, yValue);
                                                        dataStyle.Text = content;
                                                        DrawText(g, dataPoint, textPoint);
                                                    }
                                                }
                                                else if (category.Contains("InnerPoint"))
                                                {
                                                    // Inner point labels sit on the box centre line at
                                                    // their value.
                                                    var textPoint = arg.GetPoint(center, yValue);
                                                    dataStyle.Text = content;
                                                    DrawText(g, dataPoint, textPoint);
                                                }
                                                else if (category.Contains("OuterPoint"))
                                                {
                                                    // point.X + range.Median is the same X as center, so
                                                    // outlier labels also align with the box centre.
                                                    var textPoint = arg.GetPoint(point.X + range.Median, yValue);
                                                    dataStyle.Text = content;
                                                    DrawText(g, dataPoint, textPoint);
                                                }
                                            }
                                        }
                                        else
                                        {
                                            //Applying Seriesdata label for boxplot
                                            string value = "";
                                            // Series-wide labels format the value by the same
                                            // rules as overrides, using the series
                                            // DataLabelSetting.
                                            if (settings.NumberFormat != null && settings.NumberFormat.ToLower() != "general")
                                            {
                                                if (!settings.IsPercentage || settings.IsSourceLinked)
                                                    value = ApplyNumberFormat(yValue, settings.NumberFormat);
                                            }
                                            else
                                            {
                                                value = yValue.ToString();
                                                if (value.Length > 9)
                                                {
                                                    yValue = Math.Round(yValue, 9);
                                                    value = yValue.ToString(CultureInfo.InvariantCulture).TrimEnd('0');
                                                }
                                            }
                                            // Unlike overrides, series-wide labels draw the shared
                                            // point itself and take the orientation from the
                                            // series style.
                                            if (category == "Q1" || category == "Median" || category == "Q3" || category == "Min" || category == "Max" || category == "Mean")
                                            {
                                                if (style.TextOrientation == ChartTextOrientation.Center || style.TextOrientation == ChartTextOrientation.Down || style.TextOrientation == ChartTextOrientation.Up)
                                                {
                                                    var textPoint = arg.GetPoint(center, yValue);
                                                    // When values are shown, the point's style text is
                                                    // rebuilt from the text captured before the loop, so
                                                    // each entry replaces the text instead of appending
                                                    // to it. The last label drawn stays on the style
                                                    // afterwards. Without isValue the original text is
                                                    // drawn unchanged.
                                                    if (isValue)
                                                    {
                                                        if (string.IsNullOrEmpty(text))
                                                        {
                                                            point.Style.Text = value;
                                                        }
                                                        else
                                                        {
                                                            point.Style.Text = text + seperator + " " + value;
                                                        }
                                                    }
                                                    if (category == "Mean")
                                                    {
                                                        if (style.TextOrientation == ChartTextOrientation.Up)
                                                        {
                                                            textPoint = arg.GetPoint(center, yValue + 0.2);
                                                        }
                                                        else if (style.TextOrientation == ChartTextOrientation.Down)
                                                        {
                                                            textPoint = arg.GetPoint(center, yValue - 0.2);
                                                        }
                                                    }
                                                    DrawText(g, point, textPoint);
                                                }
                                                else if (style.TextOrientation == ChartTextOrientation.Right)
                                                {
                                                    double x = center;
                                                    if (category == "Max" || category == "Min")
                                                    {
                                                        x = whisCenter + markerWidth;
                                                    }
                                                    else if (category == "Q1" || category == "Q3" || category == "Median")
                                                    {
                                                        x = point.X + range.End - middleGap;
                                                    }
                                                    else if (category == "Mean")
                                                    {
                                                        float meanOffset = (float)(1.25 * range.Delta * (range.Delta * 0.05) / range.Delta) / 2;
                                                        x = center + meanOffset;
                                                    }
                                                    var textPoint = arg.GetPoint(x, yValue);
                                                    if (isValue)
                                                    {
                                                        if (string.IsNullOrEmpty(text))
                                                        {
                                                            point.Style.Text = value;
                                                        }
                                                        else
                                                        {
                                                            point.Style.Text = text + seperator + " " + value;
                                                        }
                                                    }
                                                    DrawText(g, point, textPoint);
                                                }
                                                else if (style.TextOrientation == ChartTextOrientation.Left)
                                                {
                                                    double x = center;
                                                    if (category == "Max" || category == "Min")
                                                    {
                                                        x = whisCenter - markerWidth;
                                                    }
                                                    else if (category == "Q1" || category == "Q3" || category == "Median")
                                                    {
                                                        x = left + middleGap;
                                                    }
                                                    else if (category == "Mean")
                                                    {
                                                        float meanOffset = (float)(1.25 * range.Delta * (range.Delta * 0.05) / range.Delta) / 2;
                                                        x = center - meanOffset;
                                                    }
                                                    var textPoint = arg.GetPoint(x, yValue);
                                                    if (isValue)
                                                    {
                                                        if (string.IsNullOrEmpty(text))
                                                        {
                                                            point.Style.Text = value;
                                                        }
                                                        else
                                                        {
                                                            point.Style.Text = text + seperator + " " + value;
                                                        }
                                                    }
                                                    DrawText(g, point, textPoint);
                                                }
                                            }
                                            else if (category.Contains("InnerPoint"))
                                            {
                                                // Inner points use the same text rebuild as the
                                                // named statistics and are centred on the box.
                                                var textPoint = arg.GetPoint(center, yValue);
                                                if (isValue)
                                                {
                                                    if (string.IsNullOrEmpty(text))
                                                    {
                                                        point.Style.Text = value;
                                                    }
                                                    else
                                                    {
                                                        point.Style.Text = text + seperator + " " + value;
                                                    }
                                                }
                                                DrawText(g, point, textPoint);

                                            }
                                            else if (category.Contains("OuterPoint"))
                                            {
                                                var textPoint = arg.GetPoint(point.X + range.Median, yValue);
                                                if (isValue)
                                                {
                                                    if (string.IsNullOrEmpty(text))
                                                    {
                                                        point.Style.Text = value;
                                                    }
                                                    else
                                                    {
                                                        point.Style.Text = text + seperator + " " + value;
                                                    }
                                                }
                                                DrawText(g, point, textPoint);
                                            }
                                        }
                                    }
                                }
                            }
                        }

                    }
                    // idxCount advances by every entry produced, labelled or not, so the next box
                    // point's overrides start after this point's last index; for 1,2,3,4,100 it
                    // grows by 10.
                    idxCount = idxCount + boxValues.Count;

                }

                else
                {
                    // Other series draw the point's text only when DisplayText is set and the text
                    // is non-empty; the position is computed here only if no symbol was drawn
                    // above.
                    if (style.DisplayText && style.Text != string.Empty)
                    {
                        if (symbolPoint.IsEmpty)
                        {
                            symbolPoint = (this.m_series.Renderer == this) ? this.GetSymbolPoint(point) : this.m_series.Renderer.GetSymbolPoint(point);
                        }
                        DrawText(g, point, symbolPoint);
                    }
                }
            }
            else if (enable)
            {
                if (symbolPoint.IsEmpty)
                {
                    // The callout position comes from this renderer's GetSymbolPoint, not the
                    // owning renderer's; nothing is drawn if it returns an empty point.
                    symbolPoint = this.GetSymbolPoint(point);
                }
                if (!symbolPoint.IsEmpty)
                {
                    int idx = point.Index;
                    string displayformat = style.Callout.DisplayTextAndFormat;
                    // Format arguments are {0} the series name, {1} the category, DateX or X
                    // depending on the axis, and {2} onward the Y values. With format {0}: {2},
                    // name Sales and first Y 5, the callout reads Sales: 5.
                    object[] formatArgs = new object[2 + m_series.Points[idx].YValues.Length];
                    formatArgs[0] = m_series.Name;
                    if (m_series.Points.isCategory)
                    {
                        formatArgs[1] = m_series.Points[idx].Category;
                    }
                    else if (m_series.XAxis.ValueType == ChartValueType.DateTime)
                    {
                        formatArgs[1] = m_series.Points[idx].DateX;
                    }
                    else
                    {
                        formatArgs[1] = m_series.Points[idx].X;
                    }
                    formatArgs[2] = m_series.Points[idx].YValues[0];
                    // Index 3 onward holds YValues[1] onward, so a four-value point fills {2} to
                    // {5}.
                    for (int i = 3; i < formatArgs.Length; i++)
                    {
                        formatArgs[i] = m_series.Points[point.Index].YValues[i - 2];
                    }
                    // A placeholder beyond the argument count makes string.Format throw a
                    // FormatException.
                    style.Callout.Text = string.Format(displayformat, formatArgs);
                    DrawCalloutShapeText(g, point, symbolPoint);
                }
            }
        }
        /// <summary>
        /// Converts a 0-to-1 transparency into an alpha byte after clamping: 0 gives 255, 1 gives
        /// 0, and 0.5 gives 127.5, which Math.Round's default to-even rounding makes 128.
        /// </summary>
        private byte AlphaFromTransparencyValue(double transparency)
        {

            if (transparency < 0)
                transparency = 0;
            else if (transparency > 1)
                transparency = 1;

            return (byte)Math.Round(255 * (1.0 - transparency));
        }
        /// <summary>
        /// Formats a value by writing it into cell A1 of Worksheet, applying the format and reading
        /// the cell's display text. Every call reuses that one cell and overwrites its previous
        /// value and format.
        /// </summary>
        private string ApplyNumberFormat(object value, string numberFormat)
        {
            RangeImpl formulaRange = (Syncfusion.XlsIO.Implementation.RangeImpl)Worksheet["A1"];
            formulaRange.m_bAutofitText = true;
            SetValue(formulaRange, value);
            formulaRange.NumberFormat = numberFormat;
            return formulaRange.DisplayText;
        }
        /// <summary>
        /// Doubles go in through SetNumber at the range's first row and column as numbers; other
        /// values are assigned through Value2.
        /// </summary>
        private void SetValue(RangeImpl range, object value)
        {
            if (value is double)
                this.Worksheet.SetNumber(range.FirstRow, range.FirstColumn, (double)value);
            else
            {
                range.Value2 = value;
            }
        }
        /// <summary>
        /// Inclusive quartile: position p×(n−1) in the zero-based sorted array, interpolated
        /// between neighbours. For 1,2,3,4 and p 0.25 the position is 0.75, giving 1 + 0.75×1 =
        /// 1.75. An empty array returns 0 and a single value returns itself.
        /// </summary>
        private double GetInclusiveQuartileValue(double[] ylist, int count, double percentile)
        {
            if (count == 0) return 0;
            if (count == 1) return ylist[0];

            double index = percentile * (count - 1);
            int lower = (int)Math.Floor(index);
            double remainder = index - lower;

            // Only a percentile at or near 1 reaches the last index, where there is no upper
            // neighbour to interpolate with.
            if (lower >= count - 1) return ylist[count - 1];
            return ylist[lower] + (remainder) * (ylist[lower + 1] - ylist[lower]);
        }
        /// <summary>
        /// Exclusive quartile: one-based position p×(n+1), interpolated and clamped to the first
        /// and last values. For 1,2,3,4 the position for p 0.25 is 1.25, giving 1.25; for p 0.75 it
        /// is 3.75, giving 3.75.
        /// </summary>
        private double GetExclusiveQuartileValue(double[] ylist, int count, double percentile)
        {
            if (count == 0) return 0;
            if (count == 1) return ylist[0];

            double index = percentile * (count + 1);
            int lower = (int)Math.Floor(index);
            double remainder = index - lower;

            // Positions below 1, or at n and above, fall outside the data, so the end value is
            // returned instead of extrapolating.
            if (lower <= 0) return ylist[0];
            if (lower >= count) return ylist[count - 1];

            return ylist[lower - 1] + remainder * (ylist[lower] - ylist[lower - 1]);
        }

        /// <summary>
        /// Scans the sorted values from each end. Values beyond the fence Q1 − 1.5×IQR or Q3 +
        /// 1.5×IQR are appended to outliers until the first value inside it, which becomes the
        /// minimum or maximum. The caller's list is appended to, not cleared; if every value lies
        /// beyond a fence, that end stays 0.
        /// </summary>
        private void GetMinMaxandOutlier(double lowerQuartile, double upperQuartile, double[] ylist, out double minimum, out double maximum, List<double> outliers)
        {
            minimum = 0;
            maximum = 0;
            double IQR = upperQuartile - lowerQuartile;
            double IQRWithOutPlier = 1.5 * IQR;
            for (int i = 0; i < ylist.Length; i++)
            {
                if (ylist[i] < lowerQuartile - IQRWithOutPlier)
                    outliers.Add(ylist[i]);
                else
                {
                    minimum = ylist[i];
                    break;
                }
            }
            for (int i = ylist.Length - 1; i >= 0; i--)
            {
                if (ylist[i] > upperQuartile + IQRWithOutPlier)
                    outliers.Add(ylist[i]);
                else
                {
                    maximum = ylist[i];
                    break;
                }
            }
        }

        #endregion

    }
}
