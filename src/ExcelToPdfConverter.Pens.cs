/*
 * Turns worksheet merge data, shape outlines and page setup into the pieces the PDF export draws
 * with. CacheMerges walks a one-based cell range against the shared _mergedRegions map and appends
 * zero-based regions to a caller's list. The pen builders map a line format's dash and compound
 * styles onto a Syncfusion PdfPen or a SkiaSharp-helper Pen. The width helpers choose a stroke
 * width from the shape type or the dash style. DrawHeadersAndFooters lazily fills the shared
 * workbook and predefined header/footer state, then returns one HeaderFooter descriptor for the
 * header and one for the footer when their text is present.
 */
using System;
using System.Collections.Generic;
using Syncfusion.Drawing;
using Syncfusion.Drawing.SkiaSharpHelper;
using Syncfusion.Pdf;
using Syncfusion.Pdf.Graphics;
using Syncfusion.XlsIO;
using Syncfusion.XlsIO.Implementation;
using Syncfusion.XlsIO.Implementation.Charts;
using Syncfusion.XlsIO.Implementation.Shapes;
using Syncfusion.XlsIO.Parser.Biff_Records;
namespace Syncfusion.XlsIORenderer
{
    /// <summary>
    /// Excel To PDF Converter
    /// </summary>
    internal partial class ExcelToPdfConverter : IDisposable
    {
        #region Private Methods
        /// <summary>
        /// Visits every cell of the inclusive one-based range row by row and looks each up in
        /// _mergedRegions by its cell index. The results are appended to the caller's list, which
        /// is never cleared here. A region anchored inside the range is added when its top-left
        /// cell is reached. A region anchored above or left of the range is added once, from the
        /// first of its cells met inside the range. Example: a merge at row 3, column 2 with
        /// RowSpan 2 and ColSpan 3 becomes MergedRegion(2, 3, 1, 3).
        /// </summary>
        private void CacheMerges(int firstRow, int firstColumn, int lastRow, int lastColumn, List<MergeCellsRecord.MergedRegion> mergedRegions)
        {
            // Holds the anchor indexes of merges that start outside the range, so that a merge
            // with many cells inside the range is emitted only once. Contains is a linear scan.
            List<long> processedRegions = new List<long>();

            for (int i = firstRow; i <= lastRow; i++)
            {
                for (int j = firstColumn; j <= lastColumn; j++)
                {
                    long cellIndex = RangeImpl.GetCellIndex(j, i);
                    MergedCellInfo mergedRegion = new MergedCellInfo();

                    if (_mergedRegions.TryGetValue(cellIndex, out mergedRegion))
                    {
                        // Only the anchor cell carries IsFirst, so its own row and column give the
                        // region start, shifted by one to zero-based.
                        if (mergedRegion.IsFirst)
                            mergedRegions.Add(new MergeCellsRecord.MergedRegion(i - 1, i + mergedRegion.RowSpan - 2, j - 1, j + mergedRegion.ColSpan - 2));
                        else if (!processedRegions.Contains(mergedRegion.FirstCellIndex))
                        {
                            int firstMergedRow = RangeImpl.GetRowFromCellIndex(mergedRegion.FirstCellIndex);
                            int firstMergedCol = RangeImpl.GetColumnFromCellIndex(mergedRegion.FirstCellIndex);

                            // When the anchor lies inside the range, the loop will reach it later
                            // and add the region there, so only merges starting above or to the
                            // left are handled here. Such a region keeps its full extent and may
                            // reach outside the requested range.
                            if (firstMergedRow < firstRow || firstMergedCol < firstColumn)
                            {
                                processedRegions.Add(mergedRegion.FirstCellIndex);
                                // The spans are taken from the anchor cell's entry in the map. The
                                // indexer throws KeyNotFoundException if that entry is absent.
                                mergedRegion = _mergedRegions[mergedRegion.FirstCellIndex];
                                mergedRegions.Add(new MergeCellsRecord.MergedRegion(firstMergedRow - 1, firstMergedRow + mergedRegion.RowSpan - 2, firstMergedCol - 1, firstMergedCol + mergedRegion.ColSpan - 2));
                            }
                        }
                    }
                }
            }

            processedRegions.Clear();
        }

        /// <summary>
        /// Builds the pen from the line format alone: the normalized fore color, a width equal to
        /// Weight, and a dash style from GetDashStyle, so the medium variants get standard dashes
        /// rather than custom patterns.
        /// </summary>
        private PdfPen CreatePen(IShapeLineFormat lineFormat)
        {
            PdfColor color = new PdfColor(NormalizeColor(lineFormat.ForeColor));
            PdfPen pen = new PdfPen(color, (float)lineFormat.Weight);
            pen.DashStyle = GetDashStyle(lineFormat);
            return pen;
        }
        /// <summary>
        /// Takes color and thickness from the shape's border rather than from the line format,
        /// which supplies only the dash and compound styles. A dash style not listed in the switch
        /// keeps the pen's default style.
        /// </summary>
        private PdfPen CreatePen(ShapeImpl shape, IShapeLineFormat lineFormat)
        {
            PdfPen pen = new PdfPen((PdfColor)NormalizeColor(shape.GetBorderColor()), (float)shape.GetBorderThickness());
            switch (lineFormat.DashStyle)
            {
                case ExcelShapeDashLineStyle.Dotted:
                case ExcelShapeDashLineStyle.Dotted_Round:
                    pen.DashStyle = PdfDashStyle.Dot;
                    break;
                case ExcelShapeDashLineStyle.Medium_Dashed:
                    // Custom pattern of a 12-unit dash followed by a 4.5-unit gap, giving medium
                    // dashes a longer stroke than the plain Dash style.
                    pen.DashStyle = PdfDashStyle.Custom;
                    pen.DashPattern = new float[] { 12, 4.5f };
                    break;
                case ExcelShapeDashLineStyle.Dashed:
                    pen.DashStyle = PdfDashStyle.Dash;
                    break;
                case ExcelShapeDashLineStyle.Dash_Dot:
                    pen.DashStyle = PdfDashStyle.DashDot;
                    break;
                case ExcelShapeDashLineStyle.Dash_Dot_Dot:
                    pen.DashStyle = PdfDashStyle.Custom;
                    // The 12 / 4.5 dash is followed by two 1.3-unit dots, each with a 4.5-unit
                    // gap.
                    pen.DashPattern = new float[] { 12, 4.5f, 1.3f, 4.5f, 1.3f, 4.5f };
                    break;
                case ExcelShapeDashLineStyle.Solid:
                    pen.DashStyle = PdfDashStyle.Solid;
                    break;
                case ExcelShapeDashLineStyle.Medium_Dash_Dot:
                    pen.DashStyle = PdfDashStyle.Custom;
                    pen.DashPattern = new float[] { 12, 4.5f, 1.3f, 4.5f };
                    break;
            }

            // CompoundArray entries are fractions of the pen width taken in pairs, each pair
            // marking where one parallel stroke starts and ends. Styles without a case are drawn
            // as a single stroke.
            switch (lineFormat.Style)
            {
                case ExcelShapeLineStyle.Line_Thin_Thin:
                    // Bands 0–1/3 and 2/3–1 give two equal strokes separated by a gap of the same
                    // width.
                    pen.CompoundArray = new float[] { 0, (float)1 / 3, (float)2 / 3, 1 };
                    break;
                case ExcelShapeLineStyle.Line_Thin_Thick:
                    // Bands 0–0.16666 and 0.3–1 give a thin stroke, a gap, then a stroke about 70%
                    // of the width.
                    pen.CompoundArray = new float[] { 0, 0.16666f, 0.3f, 1 };
                    break;
                case ExcelShapeLineStyle.Line_Thick_Thin:
                    pen.CompoundArray = new float[] { 0, 0.6f, 0.73333f, 1 };
                    break;
                case ExcelShapeLineStyle.Line_Thick_Between_Thin:
                    // Bands 0–1/6, 2/6–4/6 and 5/6–1 give a thick middle stroke with a thin stroke
                    // on each side.
                    pen.CompoundArray = new float[] { 0, (float)(1.0 / 6), (float)(2.0 / 6), (float)(4.0 / 6), (float)(5.0 / 6), 1 };
                    break;
                default:
                    break;
            }
            return pen;
        }
        /// <summary>
        /// Mirrors the PDF overload with color and thickness from the shape border, but for the
        /// SkiaSharp-helper Pen. Medium_Dashed folds into plain Dash, and Dash_Dot_Dot uses the
        /// built-in DashDotDot. The compound bands match those of the PDF pen.
        /// </summary>
        private Drawing.SkiaSharpHelper.Pen CreateGDIPen(ShapeImpl shape, IShapeLineFormat lineFormat)
        {
            Drawing.SkiaSharpHelper.Pen pen = new Drawing.SkiaSharpHelper.Pen(NormalizeColor(shape.GetBorderColor()), (float)shape.GetBorderThickness());
            switch (lineFormat.DashStyle)
            {
                case ExcelShapeDashLineStyle.Dotted:
                case ExcelShapeDashLineStyle.Dotted_Round:
                    pen.DashStyle = DashStyle.Dot;
                    break;
                case ExcelShapeDashLineStyle.Dashed:
                case ExcelShapeDashLineStyle.Medium_Dashed:
                    pen.DashStyle = DashStyle.Dash;
                    break;
                case ExcelShapeDashLineStyle.Dash_Dot:
                    pen.DashStyle = DashStyle.DashDot;
                    break;
                case ExcelShapeDashLineStyle.Dash_Dot_Dot:
                    pen.DashStyle = DashStyle.DashDotDot;
                    break;
                case ExcelShapeDashLineStyle.Solid:
                    pen.DashStyle = DashStyle.Solid;
                    break;
                case ExcelShapeDashLineStyle.Medium_Dash_Dot:
                    // For Medium_Dash_Dot only a dash pattern of 1 on and 0.5 off is assigned, and
                    // DashStyle is left as the pen created it.
                    pen.DashPattern = new float[] { 1, 0.5f };
                    break;
            }

            switch (lineFormat.Style)
            {
                case ExcelShapeLineStyle.Line_Thin_Thin:
                    pen.CompoundArray = new float[] { 0, (float)1 / 3, (float)2 / 3, 1 };
                    break;
                case ExcelShapeLineStyle.Line_Thin_Thick:
                    pen.CompoundArray = new float[] { 0, 0.16666f, 0.3f, 1 };
                    break;
                case ExcelShapeLineStyle.Line_Thick_Thin:
                    pen.CompoundArray = new float[] { 0, 0.6f, 0.73333f, 1 };
                    break;
                case ExcelShapeLineStyle.Line_Thick_Between_Thin:
                    pen.CompoundArray = new float[] { 0, (float)(1.0 / 6), (float)(2.0 / 6), (float)(4.0 / 6), (float)(5.0 / 6), 1 };
                    break;
                default:
                    break;
            }
            return pen;
        }
        /// <summary>
        /// For an auto shape whose type is one of the listed line, connector or flow-chart
        /// connector types, returns the shape's WidthDouble. Every other shape, including non-auto
        /// shapes, gets the line format's Weight.
        /// </summary>
        private float GetDefaultWidth(ShapeImpl shape, IShapeLineFormat line)
        {
            if (shape is AutoShapeImpl)
            {
                AutoShapeType autoShapeType = (shape as AutoShapeImpl).ShapeExt.AutoShapeType;
                if (autoShapeType == AutoShapeType.FlowChartConnector || autoShapeType == AutoShapeType.FlowChartOffPageConnector
                    || autoShapeType == AutoShapeType.Line || autoShapeType == AutoShapeType.StraightConnector
                    || autoShapeType == AutoShapeType.ElbowConnector || autoShapeType == AutoShapeType.CurvedConnector
                    || autoShapeType == AutoShapeType.BentConnector2 || autoShapeType == AutoShapeType.BentConnector4
                    || autoShapeType == AutoShapeType.BentConnector5 || autoShapeType == AutoShapeType.CurvedConnector2
                    || autoShapeType == AutoShapeType.CurvedConnector4 || autoShapeType == AutoShapeType.CurvedConnector5)
                {
                    return (float)shape.WidthDouble;
                }
            }
            return (float)line.Weight;
        }
        /// <summary>
        /// Starts from Solid, so any dash style without a case is drawn solid. The medium variants
        /// fold into their base style, and Medium_Dash_Dot becomes DashDot.
        /// </summary>
        private PdfDashStyle GetDashStyle(IShapeLineFormat lineFormat)
        {
            PdfDashStyle style = PdfDashStyle.Solid;
            switch (lineFormat.DashStyle)
            {
                case ExcelShapeDashLineStyle.Dash_Dot:
                case ExcelShapeDashLineStyle.Medium_Dash_Dot:
                    style = PdfDashStyle.DashDot;
                    break;
                case ExcelShapeDashLineStyle.Dotted:
                case ExcelShapeDashLineStyle.Dotted_Round:
                    style = PdfDashStyle.Dot;
                    break;
                case ExcelShapeDashLineStyle.Dash_Dot_Dot:
                    style = PdfDashStyle.DashDotDot;
                    break;
                case ExcelShapeDashLineStyle.Dashed:
                case ExcelShapeDashLineStyle.Medium_Dashed:
                    style = PdfDashStyle.Dash;
                    break;
                case ExcelShapeDashLineStyle.Solid:
                    style = PdfDashStyle.Solid;
                    break;
            }
            return style;
        }
        /// <summary>
        /// Stores the chosen width in the shared _borderWidth field and returns it. Dotted and
        /// dashed styles give 1, the medium styles give 2, and Solid gives 0.5. A dash style not
        /// listed returns whatever _borderWidth already held, for example 2 after a previous
        /// Medium_Dashed call.
        /// </summary>
        private float GetShapeLineWidth(IShapeLineFormat lineFormat)
        {
            switch (lineFormat.DashStyle)
            {
                case ExcelShapeDashLineStyle.Dotted:
                case ExcelShapeDashLineStyle.Dotted_Round:
                case ExcelShapeDashLineStyle.Dashed:
                case ExcelShapeDashLineStyle.Dash_Dot:
                case ExcelShapeDashLineStyle.Dash_Dot_Dot:
                    _borderWidth = 1;
                    break;
                case ExcelShapeDashLineStyle.Medium_Dashed:
                case ExcelShapeDashLineStyle.Medium_Dash_Dot:
                    _borderWidth = 2;
                    break;
                case ExcelShapeDashLineStyle.Solid:
                    _borderWidth = 0.5f;
                    break;
            }
            return _borderWidth;
        }
        /// <summary>
        /// Draws headers and footers in the given section.
        /// </summary>
        /// <param name="pdfSection">Section, where the header and footer need to be drawn.</param>
        /// <param name="sheetImpl">Worksheet corresponding to the given section.</param>
        /// <param name="chart">Chart corresponding to the given section, used when no worksheet is given.</param>
        private List<HeaderFooter> DrawHeadersAndFooters(PdfSection pdfSection, WorksheetImpl sheetImpl, ChartImpl chart)
        {
            string sheetName;
            RectangleF headerFooterSectionBounds = new RectangleF();
            Dictionary<string, string> headerFooterOption;
            List<HeaderFooter> headerFooters = new List<HeaderFooter>();
            HeaderFooter headerFooter = null;
            PageSetupBaseImpl pageSetupBase;
            // A null sheetImpl means chart is used, so one of the two must be non-null.
            if (sheetImpl != null)
            {
                pageSetupBase = sheetImpl.PageSetupBase;
                sheetName = sheetImpl.Name;

            }
            else
            {
                pageSetupBase = chart.PageSetupBase;
                if (chart.FindParent(typeof(WorksheetImpl)) != null) // If there is an worksheet parent for the chart then include worksheet name for exporting. If the chart is Dialog type then no need to include worksheet name for exporting.
                {
                    sheetName = string.Empty;
                    WorksheetImpl workSheet = chart.FindParent(typeof(WorksheetImpl)) as WorksheetImpl;
                    if (workSheet != null)
                        sheetName = workSheet.Name;
                }
                else
                    sheetName = chart.Name;
            }
            // The workbook is set only once, from whichever of the sheet or chart arrives first.
            // Later calls keep the first value.
            if (_workBookImpl == null && sheetImpl != null)
                _workBookImpl = sheetImpl.Workbook;
            else if (_workBookImpl == null)
                _workBookImpl = chart.Workbook;
            
            // The predefined header/footer data is filled only while it is empty, so it is built
            // only on the first call.
            if (_predefinedHeaderFooter.Count == 0 && sheetImpl != null)
                IntializeHeaderFooter(sheetImpl);
            else if (_predefinedHeaderFooter.Count == 0 && chart != null)
                IntializeHeaderFooter(chart);

                //Draw header if exists.
                if (!string.IsNullOrEmpty(pageSetupBase.FullHeaderString))
                {
                    // The template spans the full page width and starts with zero height.
                    headerFooter = new HeaderFooter();
                    headerFooterSectionBounds = new RectangleF(0, 0, pdfSection.PageSettings.Width, 0);
                    headerFooter.TemplateSize = headerFooterSectionBounds;
                    headerFooter.HeaderFooterName = "Header";
                }
                
                    // The section map is built even when no header exists. The keys L, C and R are
                    // added only for the sections that have text.
                    headerFooterOption = new Dictionary<string, string>();
                    if (!string.IsNullOrEmpty(pageSetupBase.LeftHeader))
                        headerFooterOption.Add("L", pageSetupBase.LeftHeader);

                    if (!string.IsNullOrEmpty(pageSetupBase.CenterHeader))
                        headerFooterOption.Add("C", pageSetupBase.CenterHeader);

                    if (!string.IsNullOrEmpty(pageSetupBase.RightHeader))
                        headerFooterOption.Add("R", pageSetupBase.RightHeader);

                    //Draw header content to all headers.
                    if (!string.IsNullOrEmpty(pageSetupBase.FullHeaderString) && headerFooter != null) 
                    {
                        // Content width is the page width minus the left and right margins. For
                        // example, a width of 595 with margins of 50 and 50 gives 495.
                        headerFooter.HeaderFooterSections = GetHeaderFooterOptions(headerFooterOption, pdfSection, pageSetupBase, pdfSection.PageSettings.Width - (pdfSection.PageSettings.Margins.Left + pdfSection.PageSettings.Margins.Right), "Header", sheetName);
                        headerFooters.Add(headerFooter);
                        // Header permission follows _allowHeaderFooterOnce after a header is
                        // produced. The footer does the same with _allowFooter.
                        _allowHeader = _allowHeaderFooterOnce;
                    }

                //Draw footer if exists.
                if (!string.IsNullOrEmpty(pageSetupBase.FullFooterString))
                {
                    // The footer is built like the header, but its section map is created inside
                    // the check, so no footer map exists when the footer text is empty.
                    headerFooter = new HeaderFooter();
                    headerFooterSectionBounds = new RectangleF(0, 0, pdfSection.PageSettings.Width, 0);
                    headerFooter.TemplateSize = headerFooterSectionBounds;
                    headerFooter.HeaderFooterName = "Footer";
                    headerFooterOption = new Dictionary<string, string>();

                    if (!string.IsNullOrEmpty(pageSetupBase.LeftFooter))
                        headerFooterOption.Add("L", pageSetupBase.LeftFooter);

                    if (!string.IsNullOrEmpty(pageSetupBase.CenterFooter))
                        headerFooterOption.Add("C", pageSetupBase.CenterFooter);

                    if (!string.IsNullOrEmpty(pageSetupBase.RightFooter))
                        headerFooterOption.Add("R", pageSetupBase.RightFooter);

                    //Draw footer content to all footers.
                    if (headerFooter != null && !string.IsNullOrEmpty(pageSetupBase.FullFooterString))
                    {
                        headerFooter.HeaderFooterSections = GetHeaderFooterOptions(headerFooterOption, pdfSection, pageSetupBase, pdfSection.PageSettings.Width - (pdfSection.PageSettings.Margins.Left + pdfSection.PageSettings.Margins.Right), "Footer", sheetName);
                        headerFooters.Add(headerFooter);
                        _allowFooter = _allowHeaderFooterOnce;
                    }
                }
                // Holds zero, one or two descriptors. When both are present, the header comes
                // before the footer.
                return headerFooters;
        }
        #endregion
    }

}
