using System;
using System.Collections.Generic;
using Syncfusion.Pdf;
using Syncfusion.Pdf.Graphics;
using Syncfusion.XlsIO;
using Syncfusion.XlsIO.Interfaces;
using Syncfusion.Drawing;
#if NETCORE
#endif
using Syncfusion.XlsIO.Implementation;
using Syncfusion.Pdf.Interactive;
using Syncfusion.XlsIO.Implementation.Shapes;
using Syncfusion.XlsIO.Implementation.Charts;
using System.IO;
using System.Linq;
using Resources = Syncfusion.XlsIO.Implementation.ExcelResources;
using System.Text.RegularExpressions;
using Image = Syncfusion.Drawing.SkiaSharpHelper.Image;

namespace Syncfusion.XlsIORenderer
{
    /// <summary>
    /// Convert workbook to PDF dcuument.
    /// </summary>
    internal partial class ExcelToPdfConverter : IDisposable
    {
        #region Internal Methods

        #region Header/Footer
        /// <summary>
        /// Spliting the pageSetup text
        /// </summary>
        private string[] GetSplitted(string pageSetup)
        {
            bool isSplit = false;
            string result = string.Empty;
            string[] splittedText;
            while(!isSplit){
            pageSetup = pageSetup.Replace("$", Dollar);
            if (pageSetup.Contains("_x005F_x000D_") || pageSetup.Contains("_x005F_x005F_"))
            {
                pageSetup = pageSetup.Replace("_x000D_", "\n");
                pageSetup = pageSetup.Replace("_x005F\n", "_x000D_");
                pageSetup = pageSetup.Replace("_x005F_x005F", "_x005F");
            }
            else
            {
                pageSetup = pageSetup.Replace("_x000D_", "\n");
            }
            char[] splitArray = pageSetup.ToCharArray();
            List<char> splitList = new List<char>();
            splitList.AddRange(splitArray);
            int i = 0;
            while (i < splitList.Count)
            {
                if (splitList[i] == '&')
                {
                    splitList.Insert(i, '$');
                    if (splitList.Count > i + 2)
                    {
                        if (splitList[i + 2] == 'K')
                        {
                            if (i + 9 <= splitList.Count)
                            {
                                splitList.Insert(i + 9, '$');
                                i = i + 9;
                            }
                            else
                            {
                                splitList.RemoveRange(i, splitList.IndexOf('&', i + 2) >= 0 ? splitList.IndexOf('&', i + 2) - i : splitList.Count - i);
                            }
                        }
                        else if (splitList[i + 2] != '"')
                        {
                            if (!char.IsDigit(splitList[i + 2]))
                            {
                                splitList.Insert(i + 3, '$');
                                i = i + 4;
                            }
                            else
                            {
                                if (splitList.Count > i + 3 && char.IsDigit(splitList[i + 3]))
                                {
                                    splitList.Insert(i + 4, '$');
                                    i = i + 5;
                                }
                                else
                                {
                                    splitList.Insert(i + 3, '$');
                                    i = i + 4;
                                }
                            }
                        }
                        else
                        {
                            if (splitList[i + 2] == '"')
                            {
                                int nextIndex = GetNextIndex('\"', i + 2, splitList);
                                splitList.Insert(nextIndex, '$');
                                i++;
                            }
                            i = i + 2;
                        }
                    }
                    else
                    {
                        i = i + 2;
                    }
                }
                else
                {
                    i++;
                }
            }
            splitArray = new char[splitList.Count];
            splitArray = splitList.ToArray<char>();
            splitList.Clear();
            splitList = null;
            result = new string(splitArray);
            splitArray = null;
            isSplit = true;
           }
            splittedText = result.Split(new char[] { '$' }, StringSplitOptions.RemoveEmptyEntries);
            if (result.Contains(Dollar))
                splittedText = ReplaceDollar(splittedText);
            result = null;
            return splittedText;
        }

        private string[] ReplaceDollar(string[] arr)
        {
            for (int i = 0; i < arr.Length; i++)
            {
                if (arr[i].Contains(Dollar))
                {
                    arr[i] = arr[i].Replace(Dollar, "$");
                }
            }
            return arr;
        }
        #endregion

        private void GetStartEndBorderIndex(ExcelBordersIndex borderIndex, out ExcelBordersIndex start, out ExcelBordersIndex end)
        {
            start = (ExcelBordersIndex)(-1);
            end = (ExcelBordersIndex)(-1);
            switch (borderIndex)
            {
                case ExcelBordersIndex.EdgeTop:
                case ExcelBordersIndex.EdgeBottom:
                    start = ExcelBordersIndex.EdgeLeft;
                    end = ExcelBordersIndex.EdgeRight;
                    break;
                case ExcelBordersIndex.EdgeLeft:
                case ExcelBordersIndex.EdgeRight:
                    start = ExcelBordersIndex.EdgeTop;
                    end = ExcelBordersIndex.EdgeBottom;
                    break;
                case ExcelBordersIndex.DiagonalUp:
                    start = ExcelBordersIndex.EdgeTop;
                    end = ExcelBordersIndex.EdgeLeft;
                    break;
                case ExcelBordersIndex.DiagonalDown:
                    start = ExcelBordersIndex.EdgeTop;
                    end = ExcelBordersIndex.EdgeRight;
                    break;
                default:
                    break;
            }
        }

        private void GetTemplateHeight(IPageSetupBase pageSetup, string name, string align, out int imageHeight, out int imageWidth)
        {
            imageHeight = 0;
            imageWidth = 0;
            WorksheetBaseImpl worksheet = (pageSetup as PageSetupBaseImpl).FindParent(typeof(WorksheetImpl)) as WorksheetBaseImpl
            ?? (pageSetup as PageSetupBaseImpl).FindParent(typeof(ChartImpl)) as WorksheetBaseImpl;
            if (name == "Header")
            {
                if (pageSetup.LeftHeaderImage != null && pageSetup.LeftHeader.Contains("&G") && align == "Left")
                {
                    string styleString = (worksheet.HeaderFooterShapes["LH"] as ShapeImpl).PreserveStyleString;
                    if (styleString != null)
                    {
                        float[] dimension = GetHFScaledWidthHeight(styleString);
                        imageWidth = (int)dimension[0];
                        imageHeight = (int)dimension[1];
                    }
                    else
                    {
                        GetImageWidthHeightInPoint(this.GetDrawingImage(pageSetup.LeftHeaderImage), ref imageHeight, ref imageWidth);
                    }
                }
                if (pageSetup.CenterHeaderImage != null && pageSetup.CenterHeader.Contains("&G") && align == "Center")
                {
                    string styleString = (worksheet.HeaderFooterShapes["CH"] as ShapeImpl).PreserveStyleString;
                    if (styleString != null)
                    {
                        float[] dimension = GetHFScaledWidthHeight(styleString);
                        imageHeight = (int)dimension[1];
                        imageWidth = (int)dimension[0];
                    }
                    else
                    {
                        GetImageWidthHeightInPoint(this.GetDrawingImage(pageSetup.CenterHeaderImage), ref imageHeight, ref imageWidth);
                    }
                }
                if (pageSetup.RightHeaderImage != null && pageSetup.RightHeader.Contains("&G") && align == "Right")
                {
                    string styleString = (worksheet.HeaderFooterShapes["RH"] as ShapeImpl).PreserveStyleString;
                    if (styleString != null)
                    {
                        float[] dimension = GetHFScaledWidthHeight(styleString);
                        imageWidth = (int)dimension[0];
                        imageHeight = (int)dimension[1];
                        return;
                    }
                    GetImageWidthHeightInPoint(this.GetDrawingImage(pageSetup.RightHeaderImage), ref imageHeight, ref imageWidth);
                }
            }
            else if (name == "Footer")
            {
                if (pageSetup.LeftFooterImage != null && pageSetup.LeftFooter.Contains("&G") && align == "Left")
                {
                    string styleString = (worksheet.HeaderFooterShapes["LF"] as ShapeImpl).PreserveStyleString;
                    if (styleString != null)
                    {
                        float[] dimension = GetHFScaledWidthHeight(styleString);
                        imageWidth = (int)dimension[0];
                        imageHeight = (int)dimension[1];
                    }
                    else
                    {
                        GetImageWidthHeightInPoint(this.GetDrawingImage(pageSetup.LeftFooterImage), ref imageHeight, ref imageWidth);
                    }
                }
                if (pageSetup.CenterFooterImage != null && pageSetup.CenterFooter.Contains("&G") && align == "Center")
                {
                    string styleString = (worksheet.HeaderFooterShapes["CF"] as ShapeImpl).PreserveStyleString;
                    if (styleString != null)
                    {
                        float[] dimension = GetHFScaledWidthHeight(styleString);
                        imageHeight = (int)dimension[1];
                        imageWidth = (int)dimension[0];
                    }
                    else
                    {
                        GetImageWidthHeightInPoint(this.GetDrawingImage(pageSetup.CenterFooterImage), ref imageHeight, ref imageWidth);
                    }
                }
                if (pageSetup.RightFooterImage != null && pageSetup.RightFooter.Contains("&G") && align == "Right")
                {
                    string styleString = (worksheet.HeaderFooterShapes["RF"] as ShapeImpl).PreserveStyleString;
                    if (styleString != null)
                    {
                        float[] dimension = GetHFScaledWidthHeight(styleString);
                        imageWidth = (int)dimension[0];
                        imageHeight = (int)dimension[1];
                        return;
                    }
                    GetImageWidthHeightInPoint(this.GetDrawingImage(pageSetup.RightFooterImage), ref imageHeight, ref imageWidth);
                }
            }
        }

        /// <summary>
        /// Get the image width and height in point.
        /// </summary>
        private void GetImageWidthHeightInPoint(Image image, ref int imageHeight, ref int imageWidth)
        {
            imageHeight = (int)(Pdf_UnitConverter.ConvertUnits((float)((Math.Round(image.Height * ApplicationImpl.ConvertToPixels(1, MeasureUnits.Inch) / image.VerticalResolution))), PdfGraphicsUnit.Pixel, PdfGraphicsUnit.Point) * _scaledCellHeight);

            imageWidth = (int)(Pdf_UnitConverter.ConvertUnits((float)((Math.Round(image.Width * ApplicationImpl.ConvertToPixels(1, MeasureUnits.Inch) / image.HorizontalResolution))), PdfGraphicsUnit.Pixel, PdfGraphicsUnit.Point) * _scaledCellWidth);
        }

        #region Get Text Alignment
        private PdfTextAlignment GetTextAlignmentFromShape(IShape shape)
        {
            PdfTextAlignment alignment = PdfTextAlignment.Left;
            if (shape is AutoShapeImpl)
            {
                switch (shape.TextFrame.HorizontalAlignment)
                {
                    case ExcelHorizontalAlignment.Left:
                        alignment = PdfTextAlignment.Left;
                        break;
                    case ExcelHorizontalAlignment.Center:
                        alignment = PdfTextAlignment.Center;
                        break;
                    case ExcelHorizontalAlignment.Right:
                        alignment = PdfTextAlignment.Right;
                        break;
                    default:
                        alignment = PdfTextAlignment.Justify;
                        break;
                }
                if (GetVerticalAnchorPosition((shape as AutoShapeImpl).TextFrame.TextDirection, (shape as AutoShapeImpl).TextFrame.VerticalAlignment, (shape as AutoShapeImpl).TextFrame.HorizontalAlignment) && alignment != PdfTextAlignment.Center)
                {
                    alignment = PdfTextAlignment.Center;
                }
            }
            else if (shape is TextBoxShapeImpl)
            {
                switch ((shape as TextBoxShapeImpl).HAlignment)
                {
                    case ExcelCommentHAlign.Center:
                        alignment = PdfTextAlignment.Center;
                        break;
                    case ExcelCommentHAlign.Left:
                        alignment = PdfTextAlignment.Left;
                        break;
                    case ExcelCommentHAlign.Right:
                        alignment = PdfTextAlignment.Right;
                        break;
                    case ExcelCommentHAlign.Distributed:
                        alignment = PdfTextAlignment.Left;
                        break;
                    default:
                        alignment = PdfTextAlignment.Justify;
                        break;
                }
            }
            else if (shape is CommentShapeImpl)
            {
                switch ((shape as CommentShapeImpl).HAlignment)
                {
                    case ExcelCommentHAlign.Center:
                        alignment = PdfTextAlignment.Center;
                        break;
                    case ExcelCommentHAlign.Left:
                        alignment = PdfTextAlignment.Left;
                        break;
                    case ExcelCommentHAlign.Right:
                        alignment = PdfTextAlignment.Right;
                        break;
                    case ExcelCommentHAlign.Distributed:
                        alignment = PdfTextAlignment.Left;
                        break;
                    default:
                        alignment = PdfTextAlignment.Justify;
                        break;
                }
            }
            else
            {
                alignment = PdfTextAlignment.Left;
            }
            return alignment;
        }
        #endregion

        #region VectorMethods
        private PointF GetVector(int rotationAngle, float stringLength, RectangleF rect,
        ExcelHAlign horizontalAlign, ExcelVAlign verticalAlign, SizeF lastCharSize, SizeF firstCharSize, PdfFont nativeFont, PdfStringFormat format)
        {

            PointF result = PointF.Empty;

            switch (horizontalAlign)
            {
                case ExcelHAlign.HAlignLeft:

                    result = GetHorizontalLeft(rotationAngle, stringLength, rect, verticalAlign, firstCharSize, nativeFont, format);
                    break;
                case ExcelHAlign.HAlignRight:

                    result = GetHorizontalRight(rotationAngle, stringLength, rect, verticalAlign, lastCharSize, firstCharSize, nativeFont, format);
                    break;
                case ExcelHAlign.HAlignCenter:
                case ExcelHAlign.HAlignCenterAcrossSelection:
                    result = GetHorizontalCenter(rotationAngle, stringLength, rect, verticalAlign, lastCharSize, firstCharSize, nativeFont, format);
                    break;
                case ExcelHAlign.HAlignGeneral:
                    if (rotationAngle < 0)
                        result = GetHorizontalLeft(rotationAngle, stringLength, rect, verticalAlign, firstCharSize, nativeFont, format);
                    else
                        result = GetHorizontalRight(rotationAngle, stringLength, rect, verticalAlign, lastCharSize, firstCharSize, nativeFont, format);
                    break;
            }
            return result;
        }

        private PointF GetVector(int rotationAngle, float width, RectangleF adjacentRect,
            ExtendedFormatImpl extendedFormatImpl, SizeF lastCharSize, SizeF firstCharSize, PdfFont nativeFont, PdfStringFormat format)
        {
            if (rotationAngle > 90 || rotationAngle < -90)
                throw new ArgumentException("Unexpected rotation angle.");
            return GetVector(rotationAngle, width, adjacentRect, extendedFormatImpl.HorizontalAlignment,
                extendedFormatImpl.VerticalAlignment, lastCharSize, firstCharSize, nativeFont, format);
        }
        #endregion

        private PdfVerticalAlignment GetVerticalAlignmentFromExtendedFormat(IExtendedFormat style)
        {
            PdfVerticalAlignment alignment = PdfVerticalAlignment.Top;
            switch (style.VerticalAlignment)
            {
                case ExcelVAlign.VAlignBottom:
                    alignment = PdfVerticalAlignment.Bottom;
                    break;
                case ExcelVAlign.VAlignCenter:
                    alignment = PdfVerticalAlignment.Middle;
                    break;
                case ExcelVAlign.VAlignTop:
                    alignment = PdfVerticalAlignment.Top;
                    break;
                default:
                    alignment = PdfVerticalAlignment.Bottom;
                    break;
            }
            return alignment;
        }

        private PdfVerticalAlignment GetVerticalAlignmentFromShape(IShape shape)
        {
            PdfVerticalAlignment alignment = PdfVerticalAlignment.Middle;
            if (shape is AutoShapeImpl)
            {
                switch (shape.TextFrame.VerticalAlignment)
                {
                    case ExcelVerticalAlignment.Middle:
                    case ExcelVerticalAlignment.MiddleCentered:
                        alignment = PdfVerticalAlignment.Middle;
                        break;
                    case ExcelVerticalAlignment.Bottom:
                    case ExcelVerticalAlignment.BottomCentered:
                        alignment = PdfVerticalAlignment.Bottom;
                        break;
                    default:
                        alignment = PdfVerticalAlignment.Top;
                        break;
                }
            }
            else if (shape is TextBoxShapeImpl)
            {
                switch ((shape as TextBoxShapeImpl).VAlignment)
                {
                    case ExcelCommentVAlign.Center:
                        alignment = PdfVerticalAlignment.Middle;
                        break;
                    case ExcelCommentVAlign.Bottom:
                        alignment = PdfVerticalAlignment.Bottom;
                        break;
                    case ExcelCommentVAlign.Distributed:
                        alignment = PdfVerticalAlignment.Bottom;
                        break;
                    case ExcelCommentVAlign.Justified:
                        alignment = PdfVerticalAlignment.Bottom;
                        break;
                    default:
                        alignment = PdfVerticalAlignment.Top;
                        break;
                }
            }
            else if (shape is CommentShapeImpl)
            {
                switch ((shape as CommentShapeImpl).VAlignment)
                {
                    case ExcelCommentVAlign.Center:
                        alignment = PdfVerticalAlignment.Middle;
                        break;
                    case ExcelCommentVAlign.Bottom:
                        alignment = PdfVerticalAlignment.Bottom;
                        break;
                    case ExcelCommentVAlign.Distributed:
                        alignment = PdfVerticalAlignment.Bottom;
                        break;
                    case ExcelCommentVAlign.Justified:
                        alignment = PdfVerticalAlignment.Bottom;
                        break;
                    default:
                        alignment = PdfVerticalAlignment.Top;
                        break;
                }
            }
            else
            {
                alignment = PdfVerticalAlignment.Middle;
            }
            return alignment;
        }

        #region Document Properties

        private void SetDocumentProperties()
        {
            _pdfDocument.DocumentInformation.Author = _workBook.BuiltInDocumentProperties.Author;
            _pdfDocument.DocumentInformation.ModificationDate = DateTime.Now;
            _pdfDocument.DocumentInformation.Creator = _workBook.BuiltInDocumentProperties.ApplicationName;
            _pdfDocument.DocumentInformation.Producer = _workBook.BuiltInDocumentProperties.Company;
            _pdfDocument.DocumentInformation.Title = _workBook.BuiltInDocumentProperties.Title;
            _pdfDocument.DocumentInformation.Subject = _workBook.BuiltInDocumentProperties.Subject;
            _pdfDocument.DocumentInformation.Keywords = _workBook.BuiltInDocumentProperties.Keywords;
            _pdfDocument.DocumentInformation.CreationDate = _workBook.BuiltInDocumentProperties.CreationDate;
        }
        #endregion

        #region set the HyperLink
        private void SetHyperLink(RectangleF cellRect, IRange range)
        {
            IHyperLinks hyperLink = this._workSheet.HyperLinks;
            if (hyperLink.Count == 0)
                return;
            cellRect = ReSize(cellRect);
            if (range.Hyperlinks[0].Type == ExcelHyperLinkType.Url)
            {
                PdfLinkAnnotation uriLink = new PdfUriAnnotation(cellRect, range.Hyperlinks[0].Address);

                uriLink.Border.Width = 0;
                _currentPage.Annotations.Add(uriLink);
            }
            else if (range.Hyperlinks[0].Type == ExcelHyperLinkType.File)
            {
                PdfLinkAnnotation fileLink = new PdfFileLinkAnnotation(cellRect, range.Hyperlinks[0].Address);
                fileLink.Border.Width = 0;
                _currentPage.Annotations.Add(fileLink);
            }
        }

        private void SetHyperLink(RectangleF cellRect, IRange range, string formula)
        {
            if (formula == null)
                return;
            string formulaValue = UpdateHyperLinkFormula(formula);
            IWorksheet worksheet = range.Worksheet;
            range.Formula = formulaValue;
            bool isCalcEngineEnabled = false;
            if (worksheet.CalcEngine == null)
            {
                isCalcEngineEnabled = true;
                worksheet.EnableSheetCalculations();
            }
            formulaValue = range.CalculatedValue;
            if (isCalcEngineEnabled)
                worksheet.DisableSheetCalculations();
            if (formulaValue != "")
            {
                cellRect = ReSize(cellRect);
                PdfLinkAnnotation uriLink = new PdfUriAnnotation(cellRect, formulaValue);
                uriLink.Border.Width = 0;
                _currentPage.Annotations.Add(uriLink);
            }
            range.Formula = formula;
        }

        internal string UpdateHyperLinkFormula(string formula)
        {
            formula = formula.TrimStart('=');
            string pattern = @"HYPERLINK\([^\)]+\)";
            foreach (Match match in Regex.Matches(formula, pattern)) // view all hyperlinks
            {
                string linkLocation = "";
                string friendlyName = "";
                if (match.Success)
                {
                    Match argumentsMatch = Regex.Match(match.ToString(), @"HYPERLINK\((?<group1>""{0}.*""{1})" + _workBook.Application.ArgumentsSeparator + @"(?<group2>""{0}.*""{1})\)");
                    if (argumentsMatch.Success)
                    {
                        linkLocation = argumentsMatch.Groups["group1"].Value;
                        friendlyName = argumentsMatch.Groups["group2"].Value;

                        formula = formula.Replace(match.ToString(), "HYPERLINK(" + friendlyName + _workBook.Application.ArgumentsSeparator + linkLocation + ")");
                    }
                }
            }
            return formula;
        }

        private RectangleF ReSize(RectangleF rect)
        {
            float x = (_scaledPageWidth / _pdfPageTemplate.Width) * rect.X;
            float y = (_scaledPageHeight / _pdfPageTemplate.Height) * rect.Y;
            float width = (_scaledPageWidth / _pdfPageTemplate.Width) * rect.Width;
            float height = (_scaledPageHeight / _pdfPageTemplate.Height) * rect.Height;

            return new RectangleF(x + _centerHorizontalValue, y + _centerVerticalValue, width, height);
        }
        #endregion
        #endregion
    }
}
