/*
 * Turns worksheet and chart content into PDF drawing inputs. Header and footer pictures are chosen
 * by position, sized, cropped and converted to SkiaSharp bitmaps, and GetPdfImage turns any bitmap
 * into a PdfImage, reusing earlier results by image bytes unless hasImageThreshold is set. Page
 * setup methods add a PdfPage, choose its graphics and fill lookup tables for header/footer codes,
 * fonts and removable characters. GetAdjacentCells and GetAdjacentRectangle work as a pair to
 * widen a cell's drawing rectangle across blank neighbours when its text is wider than the column,
 * writing shared fields such as _leftWidth, _rightWidth and _borderRange on the way. The remaining
 * helpers compute a zoomed sheet size, tile positions for a background image and border widths,
 * several of them storing results in instance fields as well as returning them.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using Syncfusion.Drawing;
using Syncfusion.Pdf;
using Syncfusion.Pdf.Graphics;
using Syncfusion.XlsIO;
using Syncfusion.XlsIO.Implementation;
using Syncfusion.XlsIO.Implementation.Charts;
using Syncfusion.XlsIO.Implementation.Shapes;
using Syncfusion.XlsIO.Interfaces;

namespace Syncfusion.XlsIORenderer
{
    internal partial class ExcelToPdfConverter : IDisposable
    {
        /// <summary>
        /// Gets the scaled width and height of the header footer image.s
        /// </summary>
        /// <param name="preservedStyles"></param>
        /// <returns></returns>
        private float[] GetHFScaledWidthHeight(string preservedStyles)
        {
            // Splits an inline style such as "width:72pt;height:1in" into segments and fills a
            // two-slot array, index 0 for width and index 1 for height; a slot whose property is
            // absent stays 0.
            string[] style = preservedStyles.Split(';');
            float[] img_size = new float[2];
            string values = "";
            foreach (string s in style)
            {
                if (s.Contains("width"))
                {
                    // The property name is replaced with a space rather than removed, because the
                    // unit parser accepts surrounding whitespace. Example: with _scaledCellWidth
                    // 1.5, "width:72pt" gives 72 * 1.5 = 108.
                    values = s.Replace("width:", " ");
                    img_size[0] = (GetValueFromStyle(values) * _scaledCellWidth);
                }
                else if (s.Contains("height"))
                {
                    // Height is scaled by _scaledCellHeight, so the two axes can scale by
                    // different factors.
                    values=s.Replace("height:", " ");
                    img_size[1] =(GetValueFromStyle(values)*_scaledCellHeight);
                }
            }
            return img_size;
        }

        /// <summary>
        /// Get the value based on unit
        /// </summary>
        /// <param name="style"></param>
        /// <returns></returns>
        private float GetValueFromStyle(string style)
        {
            // Units are detected by substring in the order pt, in, mm, cm, pc, and anything else
            // is read as pixels after stripping "px"; the result is always in points. The unit
            // text becomes a space because float.Parse with its default number style allows
            // leading and trailing whitespace. A value with no unit, such as "40", is also taken
            // as pixels, and any non-numeric text left over makes float.Parse throw
            // FormatException.
            if (style.Contains("pt"))
            {
                style = style.Replace("pt", " ");
                // Points need no conversion: "72pt" returns 72.
                return float.Parse(style, CultureInfo.InvariantCulture);
            }
            else if(style.Contains("in"))
            {
                style = style.Replace("in", " ");
                // Example: "1in" parses to 1 and converts to 72 points.
                return Pdf_UnitConverter.ConvertUnits(float.Parse(style, CultureInfo.InvariantCulture), PdfGraphicsUnit.Inch, PdfGraphicsUnit.Point);
            }
            else if (style.Contains("mm"))
            {
                style = style.Replace("mm", " ");
                return Pdf_UnitConverter.ConvertUnits(float.Parse(style, CultureInfo.InvariantCulture), PdfGraphicsUnit.Millimeter, PdfGraphicsUnit.Point);
            }
            else if (style.Contains("cm"))
            {
                style = style.Replace("cm", " ");
                return Pdf_UnitConverter.ConvertUnits(float.Parse(style, CultureInfo.InvariantCulture), PdfGraphicsUnit.Centimeter, PdfGraphicsUnit.Point);
            }
            else if (style.Contains("pc"))
            {
                style = style.Replace("pc", " ");
                return Pdf_UnitConverter.ConvertUnits(float.Parse(style, CultureInfo.InvariantCulture), PdfGraphicsUnit.Pica, PdfGraphicsUnit.Point);
            }
            // Fallback for pixel and unitless values.
            style = style.Replace("px", " ");
            return Pdf_UnitConverter.ConvertUnits(float.Parse(style, CultureInfo.InvariantCulture), PdfGraphicsUnit.Pixel, PdfGraphicsUnit.Point);
        }


        /// <summary>
        /// Extracts header or footer image as stream.
        /// </summary>
        /// <returns></returns>
        private Drawing.SkiaSharpHelper.Image GetHeaderFooterImages(IPageSetupBase pageSetupBase, ref float width, ref float height, PdfTemplate pageTemplate, string align, string name, PdfSection pdfSection)
        {
            // At most one of six branches matches, chosen by align ("Left", "Center", "Right") and
            // name ("Header" or "Footer") together with a non-null picture for that slot. With no
            // match, img stays null and the method returns null without touching width or height.
            // The matched branch also records a two-letter key used below to find the stored
            // shape.
            Drawing.SkiaSharpHelper.Image img = null;
            string headerFooterType = string.Empty;
            if (align == "Left" && pageSetupBase.LeftHeaderImage != null && name == "Header")
            {
                // When the caller already supplies both dimensions they are kept. If either is 0,
                // width is reset and both are passed by reference to GetScaledPictureWidthHeight
                // so they are derived from the picture itself.
                if (width != 0 && height != 0)
                {
                    img = GetDrawingImage(pageSetupBase.LeftHeaderImage);
                }
                else
                {
                    width = 0;
                    GetScaledPictureWidthHeight(GetDrawingImage(pageSetupBase.LeftHeaderImage), ref width, ref height);
                    img = GetDrawingImage(pageSetupBase.LeftHeaderImage);
                }
                // This key selects the slot in the HeaderFooterShapes collection read after the
                // branches.
                headerFooterType = "LH";
            }
            else if (align == "Center" && pageSetupBase.CenterHeaderImage != null && name == "Header")
            {
                if (width != 0 && height != 0)
                {
                    img = GetDrawingImage(pageSetupBase.CenterHeaderImage);
                }
                else
                {
                    width = 0;
                    GetScaledPictureWidthHeight(GetDrawingImage(pageSetupBase.CenterHeaderImage), ref width, ref height);
                    img = GetDrawingImage(pageSetupBase.CenterHeaderImage);
                }
                headerFooterType = "CH";
            }
            else if (align == "Right" && pageSetupBase.RightHeaderImage != null && name == "Header")
            {
                if (width != 0 && height != 0)
                {
                    img = GetDrawingImage(pageSetupBase.RightHeaderImage);
                }
                else
                {
                    width = 0;
                    GetScaledPictureWidthHeight(GetDrawingImage(pageSetupBase.RightHeaderImage), ref width, ref height);
                    img = GetDrawingImage(pageSetupBase.RightHeaderImage);
                }
                headerFooterType = "RH";
            }
            else if (align == "Left" && pageSetupBase.LeftFooterImage != null && name == "Footer")
            {
                if (width != 0 && height != 0)
                {
                    img = GetDrawingImage(pageSetupBase.LeftFooterImage);
                }
                else
                {
                    width = 0;
                    GetScaledPictureWidthHeight(GetDrawingImage(pageSetupBase.LeftFooterImage), ref width, ref height);
                    img = GetDrawingImage(pageSetupBase.LeftFooterImage);
                }
                headerFooterType = "LF";
            }
            else if (align == "Center" && pageSetupBase.CenterFooterImage != null && name == "Footer")
            {
                if (width != 0 && height != 0)
                {
                    img = GetDrawingImage(pageSetupBase.CenterFooterImage);
                }
                else
                {
                    width = 0;
                    GetScaledPictureWidthHeight(GetDrawingImage(pageSetupBase.CenterFooterImage), ref width, ref height);
                    img = GetDrawingImage(pageSetupBase.CenterFooterImage);                    
                }
                headerFooterType = "CF";
            }
            else if (align == "Right" && pageSetupBase.RightFooterImage != null && name == "Footer")
            {
                if (width != 0 && height != 0)
                {
                    img = GetDrawingImage(pageSetupBase.RightFooterImage);
                }
                else
                {
                    width = 0;
                    GetScaledPictureWidthHeight(GetDrawingImage(pageSetupBase.RightFooterImage), ref width, ref height);
                    img = GetDrawingImage(pageSetupBase.RightFooterImage);
                }
                headerFooterType = "RF";
            }
            if (img != null)
            {
                // Header/footer shapes belong to a chart when the page setup has a ChartImpl
                // parent, and otherwise to the worksheet of the page setup; the same key selects
                // the bitmap shape in either collection.
                BitmapShapeImpl header_footer_shape = (pageSetupBase as PageSetupBaseImpl).FindParent(typeof(ChartImpl)) != null ? ((pageSetupBase as PageSetupBaseImpl).FindParent(typeof(ChartImpl)) as ChartImpl).HeaderFooterShapes[headerFooterType] as BitmapShapeImpl : (pageSetupBase as PageSetupImpl).Worksheet.HeaderFooterShapes[headerFooterType] as BitmapShapeImpl;
                // Each stored crop offset is scaled so that 65536 maps to 100; for example, an
                // offset of 16384 becomes 25.
                double cropLeft = (header_footer_shape.CropLeftOffset * 100.0d) / 65536.0d, cropTop = (header_footer_shape.CropTopOffset * 100.0d) / 65536.0d, cropRight = (header_footer_shape.CropRightOffset * 100.0d) / 65536.0d, cropBottom = (header_footer_shape.CropBottomOffset * 100.0d) / 65536.0d;
                // Cropping is skipped when all four offsets are zero, so uncropped pictures are
                // returned as converted.
                if (header_footer_shape.CropLeftOffset != 0 || header_footer_shape.CropTopOffset != 0 || header_footer_shape.CropRightOffset != 0 || header_footer_shape.CropBottomOffset != 0)
                    img = CropHFImage(img, cropLeft, cropTop, cropRight, cropBottom, header_footer_shape.HasTransparency);
            }
            return img;
        }

        /// <summary>
        /// Gets a value which is to converts the meta image to bitmap image.
        /// </summary>
        /// <param name="imageBytes"></param>
        /// <returns></returns>
        internal MemoryStream ConvertMetaImageToPngImage(byte[] imageBytes)
        {
            // Wraps the metafile bytes in a stream, lets MetafileRenderer render them to raster
            // bytes, and disposes the input stream before returning.
            MemoryStream stream = new MemoryStream(imageBytes);
            byte[]? buffer = MetafileRenderer.ConvertToImageBytes(stream);
            stream.Dispose();
            // A null result from the renderer is passed on as null, and GetPdfImage then returns
            // null as well.
            if (buffer == null)
                return null;
            return new MemoryStream(buffer);
        }

        /// <summary>
        /// Converts the image from <see cref="Drawing.Image"/> to <see cref="Drawing.SkiaSharpHelper.Image"/>.
        /// </summary>
        /// <returns> The converted skiasharp image.</returns>
        internal Drawing.SkiaSharpHelper.Bitmap GetDrawingImage(Drawing.Image image)
        {
            // Only PNG, JPEG, BMP, GIF, icon, EMF and WMF images are converted; a null image or
            // any other format yields null, which callers treat as no picture.
            if (image == null || (image.Format != Drawing.ImageFormat.Png && image.Format != Drawing.ImageFormat.Jpeg && image.Format != Drawing.ImageFormat.Bmp && image.Format != Drawing.ImageFormat.Gif
                    && image.Format != Drawing.ImageFormat.Icon && image.Format != Drawing.ImageFormat.Emf && image.Format != Drawing.ImageFormat.Wmf))
            {
                return null;
            }
            Drawing.SkiaSharpHelper.Bitmap skiaSharpImage = (Syncfusion.Drawing.SkiaSharpHelper.Bitmap)Drawing.SkiaSharpHelper.Image.FromImage(image);
            if (skiaSharpImage != null && image != null)
            {
                // The source RawFormat is copied onto the new bitmap for PNG, JPEG, icon and EMF,
                // and when Format is WMF; it is not copied for BMP or GIF. GetPdfImage branches on
                // this RawFormat to choose between metafile conversion, direct icon loading and
                // re-encoding.
                if (image.RawFormat == Drawing.ImageFormat.Png || image.RawFormat == Drawing.ImageFormat.Jpeg || image.RawFormat == Drawing.ImageFormat.Icon || image.RawFormat == Drawing.ImageFormat.Emf || image.Format == Drawing.ImageFormat.Wmf)
                    skiaSharpImage.RawFormat = image.RawFormat;
            }
            return skiaSharpImage;
        }
        /// <summary>
        /// Gets <see cref="PdfImage"/> from the <see cref="Drawing.SkiaSharpHelper.Image"/>.
        /// </summary>
        /// <param name="image">A value indicating an instance of <see cref="Drawing.SkiaSharpHelper.Image"/>.</param>
        /// <param name="chartStream"></param>
        internal PdfImage GetPdfImage(Drawing.SkiaSharpHelper.Image image,Stream chartStream)
        {
            string imageKey = null;

            // Caching is active only while hasImageThreshold is false. When it is set, no key is
            // computed, nothing is looked up and nothing is stored, so every call builds a new
            // PdfImage.
            if (!this.hasImageThreshold)
            {
                // Step 1: Try to reuse cached image first
                if (image.ImageData != null && image.ImageData.Length > 0)
                {
                    // ComputeImageKey returns the Base64 text of the full image bytes, so
                    // identical bytes always give the same key and the key's length grows with the
                    // image size. An image with null or empty ImageData gets no key and is never
                    // cached.
                    imageKey = ComputeImageKey(image.ImageData);
                }

                // A hit returns the earlier PdfImage instance, and chartStream is not read at all
                // in that case.
                if (imageKey != null && _imageCache.TryGetValue(imageKey, out var cachedImage))
                {
                    return cachedImage;
                }
            }

            // Step 2: Create PdfImage from new stream
            MemoryStream stream = new MemoryStream();
            // A RawFormat of 0 counts as unset, and the image is then encoded as PNG.
            ImageFormat format = image.RawFormat == 0 ? ImageFormat.Png : image.RawFormat;

            PdfImage pdfImage;
            // EMF and WMF data are rasterised to PNG bytes first, and the PdfImage is built from
            // that result.
            if (image.RawFormat == ImageFormat.Emf || image.RawFormat == ImageFormat.Wmf)
            {
                // Convert metafile to PNG
                MemoryStream metafileStream = ConvertMetaImageToPngImage(image.ImageData);
                // When metafile conversion fails, the method returns null and nothing is cached
                // for this key.
                if (metafileStream == null)
                {
                    return null;
                }

                pdfImage = _pdfGraphics.GetImage(metafileStream);
            }
            else if (image.RawFormat == ImageFormat.Icon)
            {
                // For icons, the raw bytes go straight to GetImage with identical-image
                // optimisation switched on for the graphics object; the flag is not reset here.
                _pdfGraphics.OptimizeIdenticalImages = true;
                pdfImage = _pdfGraphics.GetImage(new MemoryStream(image.ImageData));
            }
            else if (chartStream == null)
            {
                // Other bitmaps without a chart stream are re-encoded into the local stream in the
                // chosen format, and the position is rewound so GetImage reads from the start.
                image.Save(stream, format);
                stream.Position = 0;
                pdfImage = _pdfGraphics.GetImage(stream, _pdfDocument);
            }
            else
            {
                // A supplied chart stream takes precedence over the bitmap data; it is rewound so
                // reading starts at byte 0 whatever its current position.
                chartStream.Position = 0;
                pdfImage = _pdfGraphics.GetImage(chartStream, _pdfDocument);
            }

            // Step 3: Cache it for reuse
            if (imageKey != null)
            {
                // The result is stored under the key from the bitmap's bytes even when it was
                // built from chartStream, so a later call with the same bytes reuses it.
                _imageCache[imageKey] = pdfImage;
            }

            // Only the local stream is closed here; the metafile and icon streams are handed to
            // GetImage.
            stream.Close();
            return pdfImage;
        }

        /// <summary>
        /// Unified hashing method: generates a stable key from image bytes.
        /// </summary>
        private string ComputeImageKey(byte[] imageData)
        {
            // Base64 is deterministic and good for dictionary keys
            return System.Convert.ToBase64String(imageData);
        }

        /// <summary>
        /// Calculates the sheet size for the given zoom value.
        /// </summary>
        internal SizeF CalculateZoomValue(PdfSection pdfSection, int zoomValue)
        {
            // Zoom values above 100 skip every branch, so the method returns the _sheetWidth and
            // _sheetHeight already held in the fields; otherwise both fields are overwritten
            // before returning. The base size enlarges the page by the zoom shortfall: width is
            // W*(100-z)/100 + W, and height is the same plus the header and footer margins.
            if (zoomValue <= 100)
            {
                // Example: page height 800, header and footer margins 20 each, zoom 75: 800*25/100
                // + (800 + 40) = 1040.
                _sheetHeight = pdfSection.PageSettings.Height * (100 - zoomValue) / 100f +
                               (pdfSection.PageSettings.Height + _headerMargin + _footerMargin);
                _sheetWidth = pdfSection.PageSettings.Width * (100 - zoomValue) / 100f + pdfSection.PageSettings.Width;
                // From 51 to 100, the base is shrunk again by the same percentage. Continuing the
                // example, 1040 - 1040*25/100 = 780, to which the 70-79 band then adds the page's
                // top and bottom margins.
                if (zoomValue > 50)
                {
                    _sheetHeight -= _sheetHeight * (100 - zoomValue) / 100f;
                    _sheetWidth -= _sheetWidth * (100 - zoomValue) / 100f;
                    if (zoomValue == 100)
                    {
                        // At zoom 100 the shrink step subtracts nothing, the width is doubled, and
                        // twice each side margin is added. Example: width 600 with left and right
                        // margins of 50 gives 1200 + 200 = 1400.
                        _sheetHeight += _footerMargin + _headerMargin + (2 * _topMargin + 2 * _bottomMargin);
                        _sheetWidth = (_sheetWidth + _sheetWidth) + (2 * _rightMargin + 2 * _leftMargin);
                    }
                    else if (zoomValue >= 90)
                    {
                        _sheetHeight += pdfSection.PageSettings.Margins.Bottom + pdfSection.PageSettings.Margins.Top;
                        _sheetWidth -= (_rightMargin + _leftMargin);
                    }
                    else if (zoomValue >= 80)
                    {
                        _sheetHeight += _footerMargin + _headerMargin;
                        _sheetWidth += (2 * _rightMargin) + (2 * _leftMargin);
                    }
                    else if (zoomValue >= 70)
                    {
                        _sheetHeight += pdfSection.PageSettings.Margins.Bottom + pdfSection.PageSettings.Margins.Top;
                        _sheetWidth += pdfSection.PageSettings.Margins.Right + pdfSection.PageSettings.Margins.Left;
                    }
                    else if (zoomValue >= 60)
                    {
                        // The 60-69 and 51-59 bands grow height by a quarter and by a half
                        // respectively, and both grow width by a half plus three times each side
                        // margin.
                        _sheetHeight = _sheetHeight + _sheetHeight / 4 +
                                       (_footerMargin + _headerMargin + _topMargin + (2 * _bottomMargin));
                        _sheetWidth = (_sheetWidth + _sheetWidth / 2) + ((3 * _rightMargin) + 3 * _leftMargin);
                    }
                    else
                    {
                        _sheetHeight = _sheetHeight + _sheetHeight / 2 +
                                       (_footerMargin + _headerMargin + _topMargin + (_bottomMargin));
                        _sheetWidth = (_sheetWidth + _sheetWidth / 2) + ((3 * _rightMargin) + 3 * _leftMargin);
                    }
                }
                else
                {
                    // From 50 down, the base is not shrunk. Height gets one extra adjustment only
                    // in the listed bands, so zoom values below 10 keep the base height.
                    if (zoomValue >= 40)
                        _sheetHeight += (_footerMargin + _headerMargin);
                    else if (zoomValue >= 30)
                    {
                        // The 30-39 band enlarges height by the zoom shortfall again, then removes
                        // all four vertical margins.
                        _sheetHeight += _sheetHeight * (100 - zoomValue) / 100f;
                        _sheetHeight -= (_footerMargin + _headerMargin + _topMargin + _bottomMargin);
                    }
                    else if (zoomValue >= 20)
                    {
                        _sheetHeight += _sheetHeight * (100 - zoomValue) / 100f;
                        _sheetHeight += (_footerMargin + _headerMargin);
                    }
                    else if (zoomValue >= 10)
                    {
                        _sheetHeight += _sheetHeight * (100 - zoomValue) / 100f;
                        _sheetHeight += _footerMargin + _headerMargin + _topMargin + _bottomMargin;
                    }
                    // Every zoom of 50 or less adds the left and right margins to the width once.
                    _sheetWidth += (_rightMargin + _leftMargin);
                }
            }
            return new SizeF(_sheetWidth, _sheetHeight);
        }

        /// <summary>
        /// Initializes PdfPage and PdfGraphics.
        /// </summary>
        private void InitializePdfPage()
        {
            // Each call appends a new page to _pdfSection. _isNewPage turns true from the second
            // page onward and is not reset here.
            _currentPage = _pdfSection.Pages.Add();
            if (_pdfSection.Pages.Count > 1)
                _isNewPage = true;
            // Drawing goes to the page template's graphics only when auto-tagging is off and a
            // template exists; otherwise it goes to the page's own graphics, so tagged output
            // always draws on the page.
            if (!ExcelToPdfSettings.AutoTag && _pdfPageTemplate != null)
                _pdfGraphics = _pdfPageTemplate.Graphics;
            else
                _pdfGraphics = _currentPage.Graphics;

            // Direct PDF mode is forced on whichever graphics object was chosen.
            InitializeDirectPDF(_pdfGraphics);

            // With auto-tagging on and no chart, the page graphics state is saved right after the
            // page is created and kept in stateList.
            if (!isContainsChart && ExcelToPdfSettings.AutoTag)
            {
                PdfGraphicsState state = _currentPage.Graphics.Save();
                stateList.Add(state);
            }
        }
       
        /// <summary>
        /// Optimize the memory if IsDirect PDF is using the cache support
        /// so that the memory consumption of this process can be optimized.
        /// </summary>
        /// <param name="pdfGraphics"></param>
        private void InitializeDirectPDF(PdfGraphics pdfGraphics)
        {
            // Sets the flag only when it is off, so repeated calls on the same graphics have no
            // further effect.
            if (!pdfGraphics.IsDirectPDF)
                pdfGraphics.IsDirectPDF = true;
        }

        /// <summary>
        /// Initializes Header/Footer text.
        /// </summary>
        /// <param name="sheet"></param>
        private void IntializeHeaderFooter(IWorksheet sheet)
        {
            // Maps header/footer codes to text for this sheet: &A to the sheet name, and &D and &T
            // to the current date and time in the current culture's short formats, captured once
            // at this call.
            _predefinedHeaderFooter.Add("&A", sheet.Name);
            _predefinedHeaderFooter.Add("&D", DateTime.Now.ToShortDateString());
            _predefinedHeaderFooter.Add("&T", DateTime.Now.ToShortTimeString());
            // The folder (&Z) and the file name without extension (&F) come from the workbook's
            // full file name and are added only when a workbook object is present.
            if (_workBookImpl != null)
            {
                _predefinedHeaderFooter.Add("&Z", Path.GetDirectoryName(_workBookImpl.FullFileName));
                _predefinedHeaderFooter.Add("&F", Path.GetFileNameWithoutExtension(_workBookImpl.FullFileName));
            }
        }

        /// <summary>
        /// Initializes Header/Footer text.
        /// </summary>
        /// <param name="chart"></param>
        private void IntializeHeaderFooter(IChart chart)
        {
            // Builds the same table as the worksheet overload, except that &A takes the chart's
            // name.
            _predefinedHeaderFooter.Add("&A", chart.Name);
            _predefinedHeaderFooter.Add("&D", DateTime.Now.ToShortDateString());
            _predefinedHeaderFooter.Add("&T", DateTime.Now.ToShortTimeString());
            if (_workBookImpl != null)
            {
                _predefinedHeaderFooter.Add("&Z", Path.GetDirectoryName(_workBookImpl.FullFileName));
                _predefinedHeaderFooter.Add("&F", Path.GetFileNameWithoutExtension(_workBookImpl.FullFileName));
            }
        }

        /// <summary>
        /// Intializes fonts in Southeast Asia which support auto fit.
        /// </summary>
        private void IntializeFonts()
        {
            // Fills two font-name lists; several names appear in both, so a font can be in the
            // auto-fit list and the exclusion list at once.
            _fontList.Add("Verdana");
            _fontList.Add("Times New Roman");
            _fontList.Add("Microsoft Sans Serif");
            _fontList.Add("Tahoma");
            _fontList.Add("Arial");
            _fontList.Add("SimSun");
            _fontList.Add("MingLiU");
            _fontList.Add("Calibri");

            _excludefontList.Add("Arial");
            _excludefontList.Add("Arial Unicode MS");
            _excludefontList.Add("Microsoft Sans Serif");
            _excludefontList.Add("Segoe UI");
            _excludefontList.Add("Tahoma");
            _excludefontList.Add("Times New Roman");
        }

        /// <summary>
        /// To Add Removable Characters
        /// </summary>
        private void IntializeRemovableCharacters()
        {
            // Registers line feed (10) and carriage return (13) as the characters to remove.
            _removableCharaters.Add((char)10);
            _removableCharaters.Add((char)13);
        }

        /// <summary>
        /// Gets changed cell and end column for left and right wrap depends upon horizontal alignment of the excel cell.
        /// </summary>
        /// <param name="firstColumn"></param>
        /// <param name="adjacentCell"></param>
        /// <param name="originalWidth"></param>
        /// <param name="lastColumnChanged"></param>
        /// <param name="cell"></param>
        /// <param name="rect"></param>
        /// <returns></returns>
        private RectangleF GetAdjacentCells(IRange cell, RectangleF rect, int firstColumn, MigrantRangeImpl adjacentCell, float originalWidth, ref bool lastColumnChanged)
        {
            // The result starts as the unchanged rect. It is replaced only when the cell's text
            // can overflow into blank neighbours and is wider than its own column; every other
            // path returns rect as given.
            RectangleF cropRect = rect;
            RangeImpl rangeImpl = cell as RangeImpl;
            var cellType = (rangeImpl.Worksheet as WorksheetImpl).GetCellType(cell.Row, cell.Column, true);
            // Formula cells are recalculated first so that the type read next reflects the
            // computed result, which decides whether the cell counts as numeric below.
            if (cellType == (WorksheetImpl.TRangeValueType.Formula | WorksheetImpl.TRangeValueType.Number) ||
                cellType == (WorksheetImpl.TRangeValueType.Formula | WorksheetImpl.TRangeValueType.String) ||
                cellType == WorksheetImpl.TRangeValueType.Formula)
            {
                RangeImpl.UpdateCellValue(cell.Worksheet, cell.Column, cell.Row, true);
                cellType = (rangeImpl.Worksheet as WorksheetImpl).GetCellType(cell.Row, cell.Column, true);
            }
            // Clears the range's updateCellValue flag after the type check.
            rangeImpl.updateCellValue = false;
            // Overflow applies only to non-blank, non-numeric cells, including formulas yielding
            // numbers, that do not wrap, do not shrink to fit, and do not use justify or fill
            // alignment.
            if (!cell.IsBlank && cellType != WorksheetImpl.TRangeValueType.Number &&
                cellType != (WorksheetImpl.TRangeValueType.Formula | WorksheetImpl.TRangeValueType.Number) && !cell.WrapText &&
                cell.VerticalAlignment != ExcelVAlign.VAlignJustify &&
                cell.HorizontalAlignment != ExcelHAlign.HAlignFill &&
                cell.HorizontalAlignment != ExcelHAlign.HAlignJustify && !cell.CellStyle.ShrinkToFit)
            {
                float adjacentX;
                float newWidth;
                float rectHeight = rect.Height;
                int rowIndex = cell.Row;
                int lastColumnIndex = cell.Column;
                // Column 0 is treated as column 1 for width lookups.
                if (lastColumnIndex == 0)
                    lastColumnIndex = 1;
                int cellColumn = lastColumnIndex;
                WorksheetImpl sheetImpl = cell.Worksheet as WorksheetImpl;
                int lastPossibleColumn = sheetImpl.ParentWorkbook.MaxColumnCount;
                float currentWidth = Pdf_UnitConverter.ConvertFromPixels(ColumnWidthGetter.GetSize(lastColumnIndex),
                    PdfGraphicsUnit.Point);

                // For left alignment, the usable width is reduced by a border offset plus half of
                // each side border's width. Example: a thin left border and no right border give 1
                // + 0.45 + 0.25 = 1.7 points.
                if (cell.HorizontalAlignment == ExcelHAlign.HAlignLeft)
                {
                    float offSet = (cell.Borders[ExcelBordersIndex.EdgeLeft].LineStyle ==
                                    ExcelLineStyle.Double) ? 2.0f : 1.0f;
                    float left = GetBorderWidth(cell.Borders[ExcelBordersIndex.EdgeLeft]) * 0.5f;
                    float right = GetBorderWidth(cell.Borders[ExcelBordersIndex.EdgeRight]) * 0.5f;

                    currentWidth -= offSet + left + right;
                }

                // Merged cells keep their own rectangle.
                if (!IsMerged(cell))
                {
                    ExcelHAlign alignment = cell.CellStyle.HorizontalAlignment;
                    int delta = 1;
                    bool hasUnicode = false;
                    string strValue = cell.DisplayText;
                    if (strValue != null)
                    {
                        hasUnicode = CheckUnicode(strValue);
                    }
                    // delta is the spill direction: +1 (rightward) by default, and -1 for
                    // right-aligned text without RTL or left-aligned text with RTL. With RTL on,
                    // general-aligned text that has neither Unicode nor Arabic or Hebrew
                    // characters does not spill at all.
                    if (!_excelToPdfSettings.EnableRTL)
                    {
                        if (alignment == ExcelHAlign.HAlignRight)
                            delta = -1;
                    }
                    else if (alignment == ExcelHAlign.HAlignLeft)
                        delta = -1;
                    else if (!hasUnicode && !CheckForArabicOrHebrew(strValue) && alignment == ExcelHAlign.HAlignGeneral)
                        return cropRect;

                    adjacentCell.ResetRowColumn(rowIndex, cellColumn + delta);
                    bool isBlank = adjacentCell.IsBlank;
                    // Centered text checks both neighbours and proceeds if either of them is
                    // blank; other alignments check only the neighbour in the spill direction.
                    if (alignment == ExcelHAlign.HAlignCenter)
                    {
                        adjacentCell.ResetRowColumn(rowIndex, cellColumn + 1);
                        isBlank = adjacentCell.IsBlank;
                        adjacentCell.ResetRowColumn(rowIndex, cellColumn - 1);
                        isBlank |= adjacentCell.IsBlank;
                    }
                    if (isBlank)
                    {
                        // The measured text width is converted from pixels to points before it is
                        // compared with the column width.
                        SizeF size = sheetImpl.MeasureCell(cell, false, false);
                        float width = Pdf_UnitConverter.ConvertFromPixels(size.Width, PdfGraphicsUnit.Point);
                        if (width > currentWidth)
                        {
                            // Non-centered text must fit its whole measured width by spilling to
                            // one side.
                            if (alignment != ExcelHAlign.HAlignCenter)
                            {
                                adjacentX = GetAdjacentRectangle(cell, firstColumn, adjacentCell,
                                    out lastColumnChanged, rowIndex, cellColumn, delta,
                                    lastPossibleColumn, width, currentWidth, sheetImpl, out newWidth);
                            }
                            else
                            {
                                // Centered text needs half of the excess on each side. Example: a
                                // column of 50 and text of 90 give a required width of 70 for each
                                // walk. The rightward walk runs first and its extra width is kept
                                // in _rightWidth; then delta becomes -1 for the leftward walk,
                                // giving _leftWidth. The final width is 50 plus both extras, and
                                // the returned x comes from the leftward walk.
                                adjacentX = GetAdjacentRectangle(cell, firstColumn, adjacentCell,
                                    out lastColumnChanged, rowIndex, cellColumn, delta,
                                    lastPossibleColumn, currentWidth + ((width - currentWidth) / 2),
                                    currentWidth, sheetImpl, out newWidth);
                                _rightWidth = newWidth - currentWidth;
                                delta = -1;
                                adjacentX = GetAdjacentRectangle(cell, firstColumn, adjacentCell,
                                    out lastColumnChanged, rowIndex, cellColumn, delta,
                                    lastPossibleColumn, currentWidth + ((width - currentWidth) / 2),
                                    currentWidth, sheetImpl, out newWidth);
                                _leftWidth = newWidth - currentWidth;
                                newWidth = currentWidth + _leftWidth + _rightWidth;
                            }

                            // Under RTL, the x offset is mirrored across originalWidth and moved
                            // left by the new width, so the rectangle keeps its width while its
                            // position is flipped.
                            if (_excelToPdfSettings.EnableRTL)
                            {
                                adjacentX = originalWidth - adjacentX;
                                adjacentX -= newWidth;
                            }
                            // A non-zero page start offset shifts the rectangle onto the page.
                            if (_startPageXPosition != 0)
                            {
                                adjacentX += _startPageXPosition;
                            }

                            // Only the horizontal extent changes; Y and height come from the
                            // original rect.
                            cropRect = new RectangleF(adjacentX, rect.Y, newWidth, rectHeight);

                            int index = rangeImpl.ExtendedFormatIndex;
                            ExtendedFormatImpl extendedFormat = rangeImpl.Workbook.InnerExtFormats[index];

                            // _borderRange, from the cell up to the column before adjacentCell's
                            // final position, is recorded only when the format's alignment follows
                            // the reading direction: left without RTL, or right with RTL.
                            if ((GetHorizontalAlignmentFromExtendedFormat(extendedFormat, rangeImpl) == PdfTextAlignment.Left &&
                                !_excelToPdfSettings.EnableRTL) ||
                                (GetHorizontalAlignmentFromExtendedFormat(extendedFormat, rangeImpl) ==
                                 PdfTextAlignment.Right && _excelToPdfSettings.EnableRTL))
                                _borderRange =
                                    cell[cell.Row, cell.Column, cell.Row, adjacentCell.Column - 1];
                        }
                    }
                }
            }
            return cropRect;
        }

        /// <summary>
        /// Calculates the amount of width adjustment to the given rectangle and determines last and first column modifications.
        /// </summary>
        /// <param name="cell"></param>
        /// <param name="firstColumn"></param>
        /// <param name="adjacentCell"></param>
        /// <param name="lastColumnChanged"></param>
        /// <param name="rowIndex"></param>
        /// <param name="lastColumnIndex"></param>
        /// <param name="deltaIndex"></param>
        /// <param name="lastPossibleColumn"></param>
        /// <param name="requiredWidth"></param>
        /// <param name="currentWidth"></param>
        /// <param name="sheetImpl"></param>
        /// <param name="newWidth"></param>
        /// <returns></returns>
        private float GetAdjacentRectangle(IRange cell, int firstColumn, MigrantRangeImpl adjacentCell, out bool lastColumnChanged, int rowIndex, int lastColumnIndex, int deltaIndex, int lastPossibleColumn, float requiredWidth, float currentWidth, WorksheetImpl sheetImpl, out float newWidth)
        {
            // Walks from the cell in direction deltaIndex, absorbing blank unmerged columns until
            // the accumulated width reaches requiredWidth or a sheet edge is reached (column 0 or
            // the workbook's column limit). It returns the span's x offset relative to firstColumn
            // and reports the span's width through newWidth.
            float adjacentX;
            lastColumnChanged = false;

            adjacentCell.ResetRowColumn(rowIndex, lastColumnIndex + deltaIndex);
            // Example: cell in column 3, deltaIndex +1, currentWidth 40, requiredWidth 100,
            // columns 30 points wide. Column 4 brings the total to 70, column 5 brings it to 100,
            // and the loop stops with lastColumnIndex 5. A non-blank or merged neighbour stops the
            // walk at once.
            while (adjacentCell.IsBlank && !IsMerged(adjacentCell) && lastColumnIndex < lastPossibleColumn && lastColumnIndex > 0 &&
                   requiredWidth > currentWidth)
            {
                int columnIndex = adjacentCell.Column;
                if (columnIndex == 0)
                    columnIndex = 1;
                currentWidth += Pdf_UnitConverter.ConvertFromPixels(ColumnWidthGetter.GetSize(columnIndex),
                    PdfGraphicsUnit.Point);
                lastColumnIndex = lastColumnIndex + deltaIndex;
                // adjacentCell ends on the next column beyond the span, which GetAdjacentCells
                // uses to close _borderRange.
                adjacentCell.ResetRowColumn(rowIndex, lastColumnIndex + deltaIndex);
            }
            //Calculate first column
            int spanStartColumn = Math.Min(lastColumnIndex, cell.Column);
            // The span covers both the cell and the walk's end, taking the smaller column as its
            // start and the larger as its end; a start of column 0 is clamped to 1.
            if (spanStartColumn == 0)
                spanStartColumn = 1;
            int spanEndColumn = Math.Max(lastColumnIndex, cell.Column);
            // lastColumnChanged reports that the spill reaches beyond the used range's last
            // column.
            if (spanEndColumn > sheetImpl.UsedRange.LastColumn)
                lastColumnChanged = true;
            // Spilling left past the first printed column gives a negative x offset: minus the
            // width of columns spanStartColumn to firstColumn - 1. For example, with firstColumn 3 and
            // a span starting at column 1, the offset is minus the width of columns 1 and 2. In
            // every other case the offset is the width of the columns from firstColumn up to the
            // column before the span.
            if (deltaIndex == -1 && spanStartColumn < firstColumn)
            {
                adjacentX = -Pdf_UnitConverter.ConvertFromPixels(
                    ColumnWidthGetter.GetTotal(spanStartColumn, spanStartColumn + firstColumn - spanStartColumn - 1),
                    PdfGraphicsUnit.Point);
            }
            else
            {
                adjacentX = Pdf_UnitConverter.ConvertFromPixels(ColumnWidthGetter.GetTotal(firstColumn, spanStartColumn - 1),
                    PdfGraphicsUnit.Point);
            }

            //Calculate width
            newWidth = Pdf_UnitConverter.ConvertFromPixels(ColumnWidthGetter.GetTotal(spanStartColumn, spanEndColumn),
                PdfGraphicsUnit.Point);
            // newWidth is the full width of every column in the span, recalculated from column
            // sizes, so any border allowance the caller subtracted from currentWidth is not
            // carried into it.
            return adjacentX;
        }

        /// <summary>
        /// Gets the height of the background image.
        /// </summary>
        /// <param name="pdfPage">The pdf page object which the image is to be drawn.</param>
        /// <param name="startX">The x co - ordinate of the image to be drawn</param>
        /// <param name="startY">The y co-ordinate of the image to be drawn.</param>
        /// <param name="imageWidth">The backgroundimage width.</param>
        /// <param name="imageHeight">The backgroundimage height</param>
        /// <param name="imageCoordinates">The dictionary which holds the x-y co-ordinate points.</param>
        /// <returns></returns>
        protected Dictionary<PointF, SizeF> GetBackgroundHeightCoordinates(float startX, float startY, float imageWidth, float imageHeight, Dictionary<PointF, SizeF> imageCoordinates, PdfPage pdfPage)
        {
            // Adds one tile position per call and recurses downward by imageHeight until startY
            // passes the page height. A tile starting exactly on the bottom edge is still added
            // because the test uses >=. The recursion ends only because startY grows on each call,
            // so imageHeight must be positive.
            if (pdfPage.Size.Height >= startY)
            {
                // Keys are tile origins, so a position already present from an earlier walk is not
                // added again.
                if (!imageCoordinates.ContainsKey(new PointF(startX, startY)))
                    imageCoordinates.Add(new PointF(startX, startY), new SizeF(imageWidth, imageHeight));
                GetBackgroundHeightCoordinates(startX, imageHeight + startY, imageWidth, imageHeight, imageCoordinates, pdfPage);
            }
            return imageCoordinates;
        }
        /// <summary>
        /// Gets the width of the background image.
        /// </summary>
        /// <param name="pdfPage">The pdf page object which the image is to be drawn.</param>
        /// <param name="startX">The x co- ordinate of the image to be drawn</param>
        /// <param name="startY">The y co-ordinate of the image to be drawn.</param>
        /// <param name="imageWidth">The backgroundimage width.</param>
        /// <param name="imageHeight">>The backgroundimage height</param>
        /// <param name="imageCoordinates">The dictionary which holds the x-y co-ordinate points.</param>
        /// <returns></returns>
        protected Dictionary<PointF, SizeF> GetBackgroundWidthCoordinates(float startX, float startY, float imageWidth, float imageHeight, Dictionary<PointF, SizeF> imageCoordinates,PdfPage pdfPage)
        {
            // Walks across the page by imageWidth and, at each x, fills that column with
            // GetBackgroundHeightCoordinates; the same dictionary instance is filled and returned.
            // Example: a 100 by 100 page and a 40 by 40 image give x and y positions 0, 40 and 80,
            // nine tiles in all, because 120 exceeds the page and ends each walk.
            if (pdfPage.Size.Width >= startX)
            {
                if (!imageCoordinates.ContainsKey(new PointF(startX, startY)))
                    imageCoordinates.Add(new PointF(startX, startY), new SizeF(imageWidth, imageHeight));
                imageCoordinates = GetBackgroundHeightCoordinates(startX, startY, imageWidth, imageHeight, imageCoordinates, pdfPage);
                GetBackgroundWidthCoordinates(startX + imageWidth, startY, imageWidth, imageHeight, imageCoordinates, pdfPage);
            }
            return imageCoordinates;
        }

        /// <summary>
        /// Gets border width from border line style.
        /// </summary>
        /// <param name="border"></param>
        /// <returns></returns>
        private float GetBorderWidth(IBorder border)
        {
            // The value is written to the _borderWidth field as well as returned. A line style
            // with no case leaves the field unchanged, so the width from the previous call is
            // returned.
            switch (border.LineStyle)
            {
                case ExcelLineStyle.Double:
                case ExcelLineStyle.Slanted_dash_dot:
                    _borderWidth = 1.0f;
                    break;

                case ExcelLineStyle.Thin:
                case ExcelLineStyle.Dashed:
                case ExcelLineStyle.Dotted:
                case ExcelLineStyle.Dash_dot:
                case ExcelLineStyle.Dash_dot_dot:
                    _borderWidth = 0.9f;
                    break;

                case ExcelLineStyle.Medium_dashed:
                case ExcelLineStyle.Medium_dash_dot:
                case ExcelLineStyle.Medium_dash_dot_dot:
                    _borderWidth = 2.0f;
                    break;

                case ExcelLineStyle.Medium:
                    _borderWidth = 1.8f;
                    break;

                case ExcelLineStyle.Thick:
                    _borderWidth = 3.0f;
                    break;

                case ExcelLineStyle.Hair:
                    _borderWidth = 0.2f;
                    break;
                // None maps to 0.5, so a missing border still counts in the GetAdjacentCells width
                // allowance.
                case ExcelLineStyle.None:
                    _borderWidth = 0.5f;
                    break;
            }

            return _borderWidth;
        }
    }
}
