/*
 * Draws one picture or image-filled shape from a worksheet onto a PDF page, clipped to the cell
 * range being rendered. It turns the range's row and column extents into points and decides
 * whether the shape falls in that range. It then places the shape's bounds relative to the page,
 * mirroring them on right-to-left sheets. Next it prepares the image: metafiles, and TIFFs with
 * style properties, become PNG, and metafile results are cached per shape name. It applies
 * recolor, duotone, transparency and crop effects. The result is drawn with rotation, optional
 * clipping, an outline, figure tags and a hyperlink area, inside a saved graphics state.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Syncfusion.Pdf;
using Syncfusion.Pdf.Graphics;
using Syncfusion.XlsIO;
using Syncfusion.XlsIO.Implementation;
using Syncfusion.XlsIO.Implementation.Shapes;
using Syncfusion.Drawing;
using Syncfusion.Drawing.SkiaSharpHelper;
using Image = Syncfusion.Drawing.SkiaSharpHelper.Image;
using Bitmap = Syncfusion.Drawing.SkiaSharpHelper.Bitmap;
using Color = Syncfusion.Drawing.Color;
using RectangleF = Syncfusion.Drawing.RectangleF;

namespace Syncfusion.XlsIORenderer
{
	internal partial class ExcelToPdfConverter : IDisposable
	{
		#region  Shapes
		
		#region Methods

		private void DrawImage(IShape shape, Image image, PdfGraphics graphics, int firstRow, int firstColumn, int lastRow, int lastColumn, float startX, float startY, bool isAutoShapeWithTextureOrPictureFill, PdfPath path, Stream chartStream)
		{
			
			// Left and top come from the column and row totals just before the first column and
			// row, and right and bottom from the totals through the last ones. Each is converted
			// from pixels to points, so the four values frame the rendered range.
			float left = Pdf_UnitConverter.ConvertFromPixels(ColumnWidthGetter.GetTotal(firstColumn - 1), PdfGraphicsUnit.Point);
			float top = Pdf_UnitConverter.ConvertFromPixels(RowHeightGetter.GetTotal(firstRow - 1), PdfGraphicsUnit.Point);

			float right = Pdf_UnitConverter.ConvertFromPixels(ColumnWidthGetter.GetTotal(lastColumn), PdfGraphicsUnit.Point);
			float bottom = Pdf_UnitConverter.ConvertFromPixels(RowHeightGetter.GetTotal(lastRow), PdfGraphicsUnit.Point);

			// The page start offset is subtracted here, except when tagging is on and the range
			// starts at the origin. In that case the shift waits until CanDrawShape has confirmed
			// the shape is drawn.
			if (!ExcelToPdfSettings.AutoTag || (left != 0 || top != 0))
            {
				left -= startX;
				top -= startY;
			}
			
			// prevLeftPosition and prevTopPosition hold the offset used for right-to-left
			// placement. They start at the shifted range origin and may be overwritten there.
			float prevLeftPosition, previousLeft, firstRowTop = top, 
				prevTopPosition = firstRowTop;
			prevLeftPosition = previousLeft = left;
			
			left = previousLeft;
			top = firstRowTop;

			float shapeLeft, shapeTop, shapeWidth, shapeHeight;

            // Grouped shapes take their geometry from the group frame, which is converted from
            // EMU to pixels. Other shapes use their own double-precision bounds, which are already in
            // pixels.
            if ((shape as Syncfusion.XlsIO.Implementation.Shapes.ShapeImpl).GroupFrame != null)
            {
                shapeLeft = (float)ApplicationImpl.ConvertToPixels((shape as Syncfusion.XlsIO.Implementation.Shapes.ShapeImpl).GroupFrame.OffsetX, MeasureUnits.EMU);
                shapeTop = (float)ApplicationImpl.ConvertToPixels((shape as Syncfusion.XlsIO.Implementation.Shapes.ShapeImpl).GroupFrame.OffsetY, MeasureUnits.EMU);
                shapeWidth = (float)ApplicationImpl.ConvertToPixels((shape as Syncfusion.XlsIO.Implementation.Shapes.ShapeImpl).GroupFrame.OffsetCX, MeasureUnits.EMU);
                shapeHeight = (float)ApplicationImpl.ConvertToPixels((shape as Syncfusion.XlsIO.Implementation.Shapes.ShapeImpl).GroupFrame.OffsetCY, MeasureUnits.EMU);
            }
            else
            {
                shapeLeft = (float)(shape as Syncfusion.XlsIO.Implementation.Shapes.ShapeImpl).LeftDouble;
                shapeTop = (float)(shape as Syncfusion.XlsIO.Implementation.Shapes.ShapeImpl).TopDouble;
                shapeWidth = (float)(shape as Syncfusion.XlsIO.Implementation.Shapes.ShapeImpl).WidthDouble;
                shapeHeight = (float)(shape as Syncfusion.XlsIO.Implementation.Shapes.ShapeImpl).HeightDouble;

            }
            // CanDrawShape sets hyperlink. A shape with a hyperlink passes the horizontal test
            // below even when it lies past the page template width.
            bool hyperlink;			
			bool isUpdateImage = false;
			
			bool canDraw = CanDrawShape(firstRow, lastRow, firstColumn, lastColumn, shape as ShapeImpl, out hyperlink);
			
			// This applies the page offset that was deferred earlier, only for tagged output of a
			// drawable shape whose range starts at the origin.
			if (ExcelToPdfSettings.AutoTag && left == 0 && top == 0 && canDraw)
			{
				left -= startX;
				top -= startY;
			}
			if (ExcelToPdfSettings.AutoTag && canDraw)
			{
				// Any earlier "Figure" entry is replaced, so the dictionary holds only the current
				// figure. The figure hangs under the "Sec" element and uses the shape name as its
				// alternate text, and SetTag attaches it to the graphics before drawing.
				PdfStructureElement imageElement = new PdfStructureElement(PdfTagType.Figure);
				imageElement.Parent = _parentElement["Sec"];
				if (_parentElement.ContainsKey("Figure"))
				{
					_parentElement.Remove("Figure");
				}
				imageElement.AlternateText = shape.Name;
				_parentElement.Add("Figure", imageElement);
				SetTag(imageElement, graphics);
			}
			

			// When no image was passed in, a picture shape's own picture is loaded. Its raw format
			// is copied only for the five listed formats, so the format checks further down see
			// the picture's real format.
			if (canDraw && image == null && shape is IPictureShape)
			{		
				image = GetDrawingImage((shape as IPictureShape).Picture);				
				if (image != null && ((shape as IPictureShape).Picture.RawFormat == ImageFormat.Png || (shape as IPictureShape).Picture.RawFormat == ImageFormat.Jpeg || (shape as IPictureShape).Picture.RawFormat == ImageFormat.Tiff || (shape as IPictureShape).Picture.RawFormat == ImageFormat.Emf || (shape as IPictureShape).Picture.RawFormat == ImageFormat.Wmf))
				{
					image.RawFormat = (shape as IPictureShape).Picture.RawFormat;
				}
			}
			// With partial-trust mode on, WMF images are not drawn at all.
			if (image != null && image.RawFormat.Equals(ImageFormat.Wmf) && ApplicationImpl.EnablePartialTrustCodeStatic)
				return;
			
			// Drawing needs an image and canDraw. It also needs one of these: the shape starts
			// left of the template width, the range covers the shape's first or last column, or
			// the shape has a hyperlink.
			if (image != null && canDraw && ((shapeLeft < (_pdfPageTemplate.Width) || firstColumn <= (shape as ShapeImpl).LeftColumn || lastColumn >= (shape as ShapeImpl).RightColumn) || hyperlink))
			{
				// The shape rectangle is scaled by the cell factors and converted to points. It
				// must overlap the range rectangle, or its top-left corner must lie inside the
				// current page size. For example, a shape whose top lies below the range's bottom
				// still passes if that corner fits on the page.
				if ((Pdf_UnitConverter.ConvertFromPixels(shapeTop * _scaledCellHeight, PdfGraphicsUnit.Point) <= bottom && Pdf_UnitConverter.ConvertFromPixels((shapeTop + shapeHeight) * _scaledCellHeight, PdfGraphicsUnit.Point) >= top 
							&& Pdf_UnitConverter.ConvertFromPixels(shapeLeft * _scaledCellWidth, PdfGraphicsUnit.Point) <= right && Pdf_UnitConverter.ConvertFromPixels((shapeLeft + shapeWidth) * _scaledCellWidth, PdfGraphicsUnit.Point) >= left)
						|| (Pdf_UnitConverter.ConvertFromPixels(shapeTop * _scaledCellHeight, PdfGraphicsUnit.Point) <= _currentPage.Size.Height && Pdf_UnitConverter.ConvertFromPixels(shapeLeft * _scaledCellWidth, PdfGraphicsUnit.Point) <= _currentPage.Size.Width))
				{
					RectangleF bounds;
					// This branch runs only when both scale factors exactly equal this pair and
					// the shape is not a chart. Width and height then use fixed multipliers, while
					// the position still uses the scale factors. Any other pair takes the general
					// branch.
					if(_scaledCellWidth == 1.0762852f && _scaledCellHeight == 0.9697602f && !(shape is Syncfusion.XlsIO.Implementation.Shapes.ChartShapeImpl))
						bounds = new RectangleF(Pdf_UnitConverter.ConvertFromPixels(shapeLeft * ScaledCellWidth, PdfGraphicsUnit.Point), Pdf_UnitConverter.ConvertFromPixels(shapeTop * ScaledCellHeight, PdfGraphicsUnit.Point), Pdf_UnitConverter.ConvertFromPixels((shapeWidth * 1.0752892f), PdfGraphicsUnit.Point), Pdf_UnitConverter.ConvertFromPixels((shapeHeight * 0.9802906f), PdfGraphicsUnit.Point));
					else
						bounds = new RectangleF(Pdf_UnitConverter.ConvertFromPixels(shapeLeft * ScaledCellWidth, PdfGraphicsUnit.Point), Pdf_UnitConverter.ConvertFromPixels(shapeTop * ScaledCellHeight, PdfGraphicsUnit.Point), Pdf_UnitConverter.ConvertFromPixels(shapeWidth * ScaledCellWidth, PdfGraphicsUnit.Point), Pdf_UnitConverter.ConvertFromPixels(shapeHeight * ScaledCellHeight, PdfGraphicsUnit.Point));

					// Right-to-left placement applies only when the rendered rows span all of the
					// shape's rows. The horizontal offset is the template width minus the shape's
					// right edge and startX. For example, with width 500, left 100, width 50 and
					// startX 0, the offset is 350. If the next test holds, bounds.Left is taken
					// off it, giving 250, and the shape ends at left 350, its mirror position.
					if (_workSheet.IsRightToLeft && firstRow <= (shape as ShapeImpl).TopRow && lastRow >= (shape as ShapeImpl).BottomRow)
					{
						prevLeftPosition = _pdfPageTemplate.Width - (bounds.Width + bounds.Left + startX);

						if (bounds.Y < prevLeftPosition || shapeTop > shapeLeft)
						{
							prevLeftPosition -= bounds.Left;
							prevTopPosition = startY;
						}
						if (bounds.Y > top && _pdfDocument.Pages.Count > 1)
						{
							bounds.Y = bounds.Y - (prevLeftPosition + prevLeftPosition / 2 - bounds.Height);
							prevTopPosition = startY;
						}
						bounds.Offset(prevLeftPosition, prevTopPosition);
					}
					else
					{
						
						// For left-to-right sheets, bounds become page-relative by subtracting the
						// range origin. A positive top loses startY again unless this is a
						// print-title page and left is zero. On a new page with a positive left,
						// startY is added back.
						if (top>0)
                        {
							if(!IsPrintTitleRowPage || left>0)
								top -= startY;
                        }
						if (left > 0 && _isNewPage)
						{
							top += startY;
						}		
						bounds.Offset(-left, -top);
					}

					ImageAttributes imageAttributes=null;
					MemoryStream stream;

					// Metafiles are drawn through a PNG stream cached under the shape name and
					// reused on later calls. Threshold, grayscale, duotone or crop settings force
					// direct rasterisation so the effects below work on pixels. Otherwise
					// DrawEMFImage produces the data. A null result from either route ends the
					// method without drawing.
					if (image.RawFormat == ImageFormat.Emf || image.RawFormat == ImageFormat.Wmf)
					{
						if (!StreamDictionary.TryGetValue(shape.Name, out stream))
						{
							if ((shape as Syncfusion.XlsIO.Implementation.Shapes.BitmapShapeImpl).Threshold > 0 || (shape as Syncfusion.XlsIO.Implementation.Shapes.BitmapShapeImpl).GrayScale || (shape as Syncfusion.XlsIO.Implementation.Shapes.BitmapShapeImpl).DuoTone.Count > 0 || (shape as Syncfusion.XlsIO.Implementation.Shapes.BitmapShapeImpl).CropLeftOffset != 0 || (shape as Syncfusion.XlsIO.Implementation.Shapes.BitmapShapeImpl).CropTopOffset != 0 || (shape as Syncfusion.XlsIO.Implementation.Shapes.BitmapShapeImpl).CropRightOffset != 0 || (shape as Syncfusion.XlsIO.Implementation.Shapes.BitmapShapeImpl).CropBottomOffset != 0)
							{
								MemoryStream imageStream = ConvertMetaImageToPngImage(image.ImageData);
								if (imageStream != null)
								{
									_streamDictionary[shape.Name] = imageStream;
									image = Image.FromStream(imageStream);
									image.RawFormat = (ImageFormat.Png);
								}
								else
								{
									return;
								}
							}
							else
							{
								byte[] data = image.ImageData;
								data = DrawEMFImage(data, bounds, shape, graphics, image, isAutoShapeWithTextureOrPictureFill, path);
								if (data == null)
								{
									return;
								}
								MemoryStream convertedStream = new MemoryStream(data);
								_streamDictionary[shape.Name] = convertedStream;
								if (convertedStream != null)
								{
									convertedStream.Position = 0;
									image = Image.FromStream(convertedStream);
									image.RawFormat = (ImageFormat.Png);
								}
							}
						}
						else if (stream != null)
						{
							stream.Position = 0;
							image = Image.FromStream(stream);
							image.RawFormat = ImageFormat.Png;
						}
					}
					else if (image.RawFormat == ImageFormat.Tiff && shape is IPictureShape && ((shape as IPictureShape).Picture != null))
					{
						// A TIFF is converted to PNG only when GetImageHasStyleProperties reports
						// styling. Otherwise isUpdateImage is set, which skips the effects and
						// encoding steps, so the TIFF reaches the fallback drawing path below.
						Syncfusion.Drawing.Image imageObj = (shape as IPictureShape).Picture;
						if (GetImageHasStyleProperties(shape as BitmapShapeImpl, bounds, imageObj.Width, imageObj.Height))
						{
							image = (Bitmap)Image.FromStream(TiffImageConverter.ConvertToPng(new MemoryStream(image.ImageData)));
							image.RawFormat = ImageFormat.Png;
						}
						else
							isUpdateImage = true;

					}
                    imageAttributes = null;


                    if (shape is Syncfusion.XlsIO.Implementation.Shapes.BitmapShapeImpl && !isUpdateImage)
					{
						Syncfusion.XlsIO.Implementation.Shapes.BitmapShapeImpl imageShape = shape as Syncfusion.XlsIO.Implementation.Shapes.BitmapShapeImpl;
							 

						double opacity;
						// Black-and-white page setup replaces each pixel with the integer mean of
						// its red, green and blue values and keeps alpha. For example, (200, 100,
						// 51) becomes 351 / 3 = 117, so the pixel is (117, 117, 117).
						if ((_workSheet as WorksheetImpl).PageSetup.BlackAndWhite)
						{
							Bitmap bitImage = new Bitmap(image);
							for (int y = 0; (y <= (image.Height - 1)); y++)
							{
								for (int x = 0; (x <= (image.Width - 1)); x++)
								{
									Color orgColor = bitImage.GetPixel(x, y);
									int alpha = orgColor.A;
									int red = orgColor.R;
									int green = orgColor.G;
									int blue = orgColor.B;
									int avg = (red + green + blue) / 3;
									bitImage.SetPixel(x, y, Color.FromArgb(alpha, avg, avg, avg));
								}
							}
							image = bitImage;
						}

						if (imageShape.GrayScale || imageShape.Threshold > 0)
						{
							image = ApplyRecolor(imageShape, image);
						}
						// A two-entry color change whose target color has zero alpha makes the
						// color at pixel (1, 1) transparent and re-encodes the image as PNG. This
						// needs an image of at least two by two pixels. Any other target becomes
						// image attributes that are applied in the redraw below.
						if (imageShape.ColorChange != null && imageShape.ColorChange.Count == 2)
						{
							if (imageShape.ColorChange[1].GetRGB(_workBook).A == 0)
							{
								Bitmap bitmapImage = new Bitmap(image);
								Color color = bitmapImage.GetPixel(1, 1);
								bitmapImage.MakeTransparent(color);
								MemoryStream memoryStream = new MemoryStream();
								bitmapImage.Save(memoryStream, ImageFormat.Png);
								image = Image.FromStream(memoryStream);								
							}
							else
							{
								imageAttributes = new ImageAttributes();								
								imageAttributes = ColorChange(imageShape,imageAttributes);
							}
						}
						if (imageShape.DuoTone!=null && imageShape.DuoTone.Count == 2)
						{
							image = ApplyDuoTone(image, imageShape.DuoTone);
						}
						// Amount is the opacity in thousandths of a percent: 50000 draws at half.
						opacity = imageShape.Amount / 100000.0;
						// Negative amounts are clamped to zero. Attributes already built by the
						// color change step are reused rather than replaced.
						if ((imageShape.Amount / 100000) < 1)
						{
							if (opacity < 0)
							{
								opacity = 0;
							}
							if (imageAttributes == null)
								imageAttributes = new ImageAttributes(); 
							ApplyImageTransparency(imageAttributes, (float)opacity);
						}

						// Image attributes only take effect when an image is drawn, so the image
						// is redrawn through them onto a new bitmap of the same size.
						if (imageAttributes != null)
						{						 
							Bitmap bitmap = new Bitmap(image.Width, image.Height);
							Graphics graphic = Graphics.FromImage(bitmap);
							graphic.DrawImage(image, new Syncfusion.Drawing.Rectangle(0, 0, bitmap.Width, bitmap.Height), 0, 0, image.Width, image.Height, Syncfusion.Drawing.GraphicsUnit.Pixel, imageAttributes);
							image = bitmap;
							graphic.Dispose();
						}
					}

				
					MemoryStream memorystream = new MemoryStream();
					if((shape as Syncfusion.XlsIO.Implementation.Shapes.BitmapShapeImpl)!=null && !isUpdateImage)
                    {
						Syncfusion.XlsIO.Implementation.Shapes.BitmapShapeImpl imageShape = shape as Syncfusion.XlsIO.Implementation.Shapes.BitmapShapeImpl;
						// The crop offsets are divided by 1000 before being passed to CropHFImage.
						double cropLeft = imageShape.CropLeftOffset / 1000.0;
						double cropTop = imageShape.CropTopOffset / 1000.0;
						double cropRight = imageShape.CropRightOffset / 1000.0;
						double cropBottom = imageShape.CropBottomOffset / 1000.0;
						bool isPng = image.RawFormat.Equals(ImageFormat.Png);
						// Cropping happens only when the bounds, in points, are smaller than the
						// image, in pixels, in both directions. For example, bounds of 80 by 60
						// with an image of 200 by 150 are cropped, while bounds 300 wide are not.
						if ((bounds.Height < image.Size.Height && bounds.Width < image.Width))
						{
							if (imageShape.CropLeftOffset > 0 || imageShape.CropTopOffset > 0 || imageShape.CropRightOffset > 0 || imageShape.CropBottomOffset > 0)
							{
								image = CropHFImage(image, cropLeft, cropTop, cropRight, cropBottom, imageShape.HasTransparency);
							}
						}
						// Transparent or PNG images are encoded as PNG. Others are encoded as TIFF
						// only when quality export is on and no pixel is transparent. In every
						// other case the stream stays empty and the fallback path below draws the
						// image.
						if (imageShape.HasTransparency || isPng)
						{
							image.Save(memorystream, ImageFormat.Png);
						}
						else if (_excelToPdfSettings.ExportQualityImage)
                        {
							if(!image.RawFormat.Equals(ImageFormat.Png) && !ContainsTransparent(new Bitmap(image)))
								image.Save(memorystream, ImageFormat.Tiff);
						}
					}
					// The saved state lets the rotation transform and the clip be undone after
					// drawing.
					PdfGraphicsState graphicsState = graphics.Save();
					// Only ungrouped bitmap shapes are rotated here. At 90 degrees
					// UpdateShapeBounds recomputes the bounds. At other angles, offsets that land
					// on the page replace the bounds from EMU values. Unequal extents set all four
					// values. Equal extents set position and image-based size when the angle is
					// between 180 and 360, and otherwise only the size.
					if (shape.ShapeRotation != 0 && shape is Syncfusion.XlsIO.Implementation.Shapes.BitmapShapeImpl && ((shape as Syncfusion.XlsIO.Implementation.Shapes.ShapeImpl).GroupFrame == null))
					{
						Syncfusion.XlsIO.Implementation.Shapes.BitmapShapeImpl imageShape = shape as Syncfusion.XlsIO.Implementation.Shapes.BitmapShapeImpl;
						if (shape.ShapeRotation == 90)
						{
							bounds = (shape as Syncfusion.XlsIO.Implementation.Shapes.ShapeImpl).UpdateShapeBounds(bounds, shape.ShapeRotation);
						}
                        else if (imageShape.OffsetX !=0 || imageShape.OffsetY != 0 || imageShape.ExtentsX !=0 || imageShape.ExtentsY !=0 )
                        {
							if (EmuToPoint((int)imageShape.OffsetX) <= _currentPage.Size.Width && EmuToPoint((int)imageShape.OffsetY) <= _currentPage.Size.Height
								&& EmuToPoint((int)imageShape.ExtentsX) != EmuToPoint((int)imageShape.ExtentsY))
							{
								bounds.X = EmuToPoint((int)imageShape.OffsetX);
								bounds.Y = EmuToPoint((int)imageShape.OffsetY);
								bounds.Width = EmuToPoint((int)imageShape.ExtentsX);
								bounds.Height = EmuToPoint((int)imageShape.ExtentsY);
							}
							else if (EmuToPoint((int)imageShape.OffsetX) <= _currentPage.Size.Width && EmuToPoint((int)imageShape.OffsetY) <= _currentPage.Size.Height &&
								(imageShape.ShapeRotation >= 180 && imageShape.ShapeRotation <= 360 ))
							{
								bounds.X = EmuToPoint((int)imageShape.OffsetX);
								bounds.Y = EmuToPoint((int)imageShape.OffsetY);
								bounds.Width = GetImageWidthInPoint(image, (int)imageShape.ExtentsX);
								bounds.Height = GetImageHeightInPoint(image, (int)imageShape.ExtentsY);
							}
							else if (EmuToPoint((int)imageShape.OffsetX) <= _currentPage.Size.Width && EmuToPoint((int)imageShape.OffsetY) <= _currentPage.Size.Height )
							{
								bounds.Width = GetImageWidthInPoint(image, (int)imageShape.ExtentsX);
								bounds.Height = GetImageHeightInPoint(image, (int)imageShape.ExtentsY);
							}
						}
					}
						
					// Resetting before Rotate keeps earlier transforms from compounding. Tagged
					// output keeps its transform.
					if(!ExcelToPdfSettings.AutoTag)
							graphics.ResetTransform();

					// Clipping to the auto-shape's path keeps a texture or picture fill inside the
					// shape's outline.
					if (isAutoShapeWithTextureOrPictureFill && path != null)
					{
						graphics.SetClip(path);
					}
					if (shape is Syncfusion.XlsIO.Implementation.Shapes.BitmapShapeImpl)
						Rotate(graphics, (shape as Syncfusion.XlsIO.Implementation.Shapes.BitmapShapeImpl), bounds);
					if (memorystream.Length != 0)
					{
						PdfImage bitmapImage;
						// A transparent TIFF is drawn from its original image data rather than the
						// encoded stream. When tagging is off, a PdfBitmap is disposed right after
						// it is drawn.
						if ((shape as Syncfusion.XlsIO.Implementation.Shapes.BitmapShapeImpl) != null && (shape as Syncfusion.XlsIO.Implementation.Shapes.BitmapShapeImpl).HasTransparency)
						{
							if(image.RawFormat == ImageFormat.Tiff)
                            {
								graphics.OptimizeIdenticalImages = true;
								bitmapImage = graphics.GetImage(new MemoryStream(image.ImageData));
							}
							else
                            {
								bitmapImage = graphics.GetImage(memorystream, _pdfDocument);
							}
							graphics.DrawImage(bitmapImage, bounds);
							if (!ExcelToPdfSettings.AutoTag && bitmapImage is PdfBitmap)
							{
								((PdfBitmap)bitmapImage).Dispose();
								bitmapImage = null;
							}
						}
						else
						{							
							// A bitmap with a hidden line has its bounds shrunk by the fixed pen
							// width of 0.75. For example, (10, 10, 100, 50) becomes (9.625, 9.625,
							// 99.25, 49.25).
							if (shape is Syncfusion.XlsIO.Implementation.Shapes.BitmapShapeImpl && shape.Line.Visible == false && bounds.Height > 0 && bounds.Width > 0)
							{
								PdfPen pen = CreatePen(shape.Line);
								if ((_workSheet as WorksheetImpl).PageSetup.BlackAndWhite)
									pen.Color = Color.Black;
								pen.Width = 0.75F;
								bounds = new RectangleF(bounds.X - pen.Width / 2, bounds.Y - pen.Width / 2, bounds.Width - (pen.Width), bounds.Height - (pen.Width));
							}
							if (image.RawFormat == ImageFormat.Tiff)
							{
								graphics.OptimizeIdenticalImages = true;
								graphics.DrawImage(graphics.GetImage(new MemoryStream(image.ImageData)), bounds);
							}
                            else
								graphics.DrawImage(graphics.GetImage(memorystream, _pdfDocument), bounds);
						}
					}
					
					else
					{
						// If a non-metafile image would be drawn at one tenth of its pixel size or
						// smaller, it is first resized to the target size. For example, 4000 by
						// 3000 into 300 by 200 pixels gives min(0.075, 0.067) = 0.067, so the
						// image is resized to 300 by 200. For a TIFF, the ratio uses the picture's
						// own dimensions.
						if (!(image is Syncfusion.Drawing.SkiaSharpHelper.Metafile) && shape.ShapeType != ExcelShapeType.Unknown)
						{
							
								double pixelWidth = _pdfUnitConverter.ConvertToPixels(bounds.Width, PdfGraphicsUnit.Point);
								double pixelHeight = _pdfUnitConverter.ConvertToPixels(bounds.Height, PdfGraphicsUnit.Point);
								double BmPscalingRatio;	
								if(image.RawFormat == ImageFormat.Tiff)
                            {
									Syncfusion.Drawing.Image tif = (shape as Syncfusion.XlsIO.IPictureShape).Picture;										
									BmPscalingRatio = Math.Min(pixelWidth / tif.Width, pixelHeight / tif.Height);																					
								}else
									BmPscalingRatio = Math.Min(pixelWidth / image.Width, pixelHeight / image.Height);
									if (BmPscalingRatio <= 0.1)
									{											
										image = GetResizedImage(image, (int)pixelWidth, (int)pixelHeight);
									}
						}
						Syncfusion.XlsIO.Implementation.Shapes.BitmapShapeImpl bitmapShape = (shape as Syncfusion.XlsIO.IPictureShape) as Syncfusion.XlsIO.Implementation.Shapes.BitmapShapeImpl;
                        // The hasImageThreshold field is updated for each image just before
                        // GetPdfImage converts it.
                        hasImageThreshold = bitmapShape != null ? bitmapShape.Threshold > 0 : false;

                        PdfImage imageToDraw = GetPdfImage(image, null);
						if (imageToDraw != null)
						{
							graphics.DrawImage(imageToDraw, bounds);
						}
					}
					// A visible outline is drawn half a pen width outside the image on every side.
					// For example, pen width 1 around (10, 10, 100, 50) draws (9.5, 9.5, 101, 51).
					if (shape is Syncfusion.XlsIO.Implementation.Shapes.BitmapShapeImpl && shape.Line.Visible)
					{
						PdfPen pen = CreatePen(shape.Line);
						if ((_workSheet as WorksheetImpl).PageSetup.BlackAndWhite)
							pen.Color = Color.Black;
						graphics.DrawRectangle(pen, bounds.X - pen.Width / 2, bounds.Y - pen.Width / 2, bounds.Width + pen.Width, bounds.Height + pen.Width);
					}
					// ReSetTag clears the figure tag set before drawing, on tagged output with a
					// page.
					if (ExcelToPdfSettings.AutoTag && graphics.Page != null)
					{
						graphics.ReSetTag();
					}
					// The hyperlink area uses the final bounds, after rotation and outline
					// adjustments.
					SetShapeHyperlink(shape as ShapeImpl, bounds);
					// When tagging is off, the state saved before rotation and clipping is
					// restored and the transform is reset.
					if(!ExcelToPdfSettings.AutoTag)
						graphics.Restore(graphicsState);
					memorystream.Close();
					memorystream = null;
					if(!ExcelToPdfSettings.AutoTag)
						graphics.ResetTransform();
				}
			}
        }
		#endregion

		#endregion
	}
}
