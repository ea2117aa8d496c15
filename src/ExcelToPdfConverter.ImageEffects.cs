/*
 * Draws pictures and charts from a worksheet onto PDF pages and applies the picture effects they
 * carry. Metafile pictures are turned into PDF templates and placed with the shape's rotation,
 * flips, border and hyperlink. Pixel effects work on bitmaps: grey or black-and-white recolouring,
 * colour remapping, transparency and duotone. Rotation and flips become a matrix that is assigned
 * to graphics.Transform, and a flip is counted across the shape and every enclosing group so that
 * two flips cancel out. Charts are rendered to image streams once per chart and reused from
 * _chartImageCollection.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using Syncfusion.XlsIO;
using Syncfusion.Pdf;
using Syncfusion.Drawing;
using System.IO;
using System.Text.RegularExpressions;
using System.Runtime.InteropServices;
using Syncfusion.Pdf.Graphics;
using Syncfusion.XlsIO.Implementation;
using Syncfusion.Pdf.Interactive;
using Syncfusion.XlsIO.Implementation.Shapes;
using Syncfusion.XlsIO.Implementation.XmlSerialization;
using Syncfusion.Drawing.SkiaSharpHelper;
using Rectangle = Syncfusion.Drawing.Rectangle;
using Image = Syncfusion.Drawing.SkiaSharpHelper.Image;

namespace Syncfusion.XlsIORenderer
{
    /// <summary>
    /// Exporting class from excel to PDF.
    /// </summary>
    internal partial class ExcelToPdfConverter : IDisposable
    {       
        #region Methods

        /// <summary>
        /// Draw EMF metafile.
        /// </summary>
        /// <param name="imageBytes">Metafile data</param>
        /// <param name="pictureRect">Area to draw</param>
        /// <param name="shape">Shape instance</param>
        /// <param name="graphics">Graphic device</param>
        /// <param name="image">Image instance</param>
        /// <param name="isAutoShapeWithTextureOrPictureFill">Whether the shape is an auto shape with texture or picture fill</param>
        /// <param name="path">Clip path</param>
        private byte[] DrawEMFImage(byte[] imageBytes, RectangleF pictureRect, IShape shape, PdfGraphics graphics, Syncfusion.Drawing.SkiaSharpHelper.Image image, bool isAutoShapeWithTextureOrPictureFill, PdfPath path)
        {
            Stream metafileStream = new MemoryStream(imageBytes);
            byte[] metafileBytes;
            // The renderer either gives a template to draw here or leaves it null. In the null
            // case it may fill metafileBytes, and those bytes are returned to the caller instead.
            PdfTemplate template = new MetafileRenderer().ConvertToPdfTemplate(metafileStream, out metafileBytes);
            if (template != null)
            {                 
                // The state is saved on every call but restored only when AutoTag is off, which
                // matches the ResetTransform calls further down.
                PdfGraphicsState state = graphics.Save();
                ShapeImpl shapeImpl = shape as ShapeImpl;
                // Bounds are adjusted only for a rotated picture whose shape has no GroupFrame. A
                // shape in a group keeps the pictureRect it was given.
                if (shape.ShapeRotation != 0 && shape is BitmapShapeImpl && (shape as ShapeImpl).GroupFrame == null)
                {
                    BitmapShapeImpl bitmapShapeImpl = shape as BitmapShapeImpl;
                    if (shape.ShapeRotation == 90)
                    {
                        // At 90 degrees the bounds come from UpdateShapeBounds instead of from the
                        // stored offsets and extents.
                        pictureRect = shapeImpl.UpdateShapeBounds(pictureRect, shape.ShapeRotation);
                    }
                    else if (bitmapShapeImpl.OffsetX != 0 || bitmapShapeImpl.OffsetY != 0
                        || bitmapShapeImpl.ExtentsX != 0 || bitmapShapeImpl.ExtentsY != 0)
                    {
                        // EMU offsets and extents are used as points only when the offset lies on
                        // the current page and the two extents differ once converted. For example,
                        // ExtentsX 1270000 and ExtentsY 635000 give 100 and 50 points, so this
                        // branch runs.
                        if (EmuToPoint((int)bitmapShapeImpl.OffsetX) <= _currentPage.Size.Width
                            && EmuToPoint((int)bitmapShapeImpl.OffsetY) <= _currentPage.Size.Height
                            && EmuToPoint((int)bitmapShapeImpl.ExtentsX) != EmuToPoint((int)bitmapShapeImpl.ExtentsY))
                        {
                            pictureRect.X = EmuToPoint((int)bitmapShapeImpl.OffsetX);
                            pictureRect.Y = EmuToPoint((int)bitmapShapeImpl.OffsetY);
                            pictureRect.Width = EmuToPoint((int)bitmapShapeImpl.ExtentsX);
                            pictureRect.Height = EmuToPoint((int)bitmapShapeImpl.ExtentsY);
                        }
                        else if (EmuToPoint((int)bitmapShapeImpl.OffsetX) <= _currentPage.Size.Width
                        && EmuToPoint((int)bitmapShapeImpl.OffsetY) <= _currentPage.Size.Height
                        && bitmapShapeImpl.ShapeRotation >= 180 && bitmapShapeImpl.ShapeRotation <= 360)
                        {
                            // For rotations from 180 to 360, the position comes from the offsets
                            // but the size comes from the image's own pixel size. The extents
                            // passed in are not used for the size.
                            pictureRect.X = EmuToPoint((int)bitmapShapeImpl.OffsetX);
                            pictureRect.Y = EmuToPoint((int)bitmapShapeImpl.OffsetY);
                            pictureRect.Width = GetImageWidthInPoint(image, (int)bitmapShapeImpl.ExtentsX);
                            pictureRect.Height = GetImageHeightInPoint(image, (int)bitmapShapeImpl.ExtentsY);
                        }
                        else if (EmuToPoint((int)bitmapShapeImpl.OffsetX) <= _currentPage.Size.Width
                          && EmuToPoint((int)bitmapShapeImpl.OffsetY) <= _currentPage.Size.Height)
                        {
                            // The last case keeps the position already in pictureRect and resizes
                            // it only, from the image's pixel dimensions.
                            pictureRect.Width = GetImageWidthInPoint(image, (int)bitmapShapeImpl.ExtentsX);
                            pictureRect.Height = GetImageHeightInPoint(image, (int)bitmapShapeImpl.ExtentsY);
                        }
                    }
                }
                if (!ExcelToPdfSettings.AutoTag)
                {
                    // With AutoTag off, any transform already on graphics is cleared so that
                    // Rotate below starts from identity.
                    graphics.ResetTransform();
                }
                if (isAutoShapeWithTextureOrPictureFill && path != null)
                {
                    // The clip applies only for an auto shape with a texture or picture fill that
                    // supplies a path. It stays in effect until the state is restored.
                    graphics.SetClip(path);
                }
                if (shape is BitmapShapeImpl)
                {
                    // Rotate is called before the border and the template are drawn, so both of
                    // them pick up the rotation and flips.
                    Rotate(graphics, shape as BitmapShapeImpl, pictureRect);
                }
                if (shape is BitmapShapeImpl && shape.Line.Visible)
                {
                    PdfPen pen = CreatePen(shape.Line);
                    if (_workSheet.PageSetup.BlackAndWhite)
                    {
                        pen.Color = Syncfusion.Drawing.Color.Black;
                    }
                    // The rectangle grows by half the pen width on each side, so the stroke sits
                    // outside the picture. For example, a 2-point pen starts at X-1 and spans
                    // Width+2.
                    graphics.DrawRectangle(pen, pictureRect.X - pen.Width / 2, pictureRect.Y - pen.Width / 2, pictureRect.Width + pen.Width, pictureRect.Height + pen.Width);
                }
                graphics.DrawPdfTemplate(template, pictureRect.Location, new SizeF(pictureRect.Width, pictureRect.Height));
                //Arranges the element automatically on the page and reset the auto tagging.
                if (ExcelToPdfSettings.AutoTag && graphics.Page != null)
                    graphics.ReSetTag();
                // The link annotation uses the unrotated pictureRect, so it does not follow the
                // rotation applied to graphics.
                SetShapeHyperlink(shapeImpl, pictureRect);
                if (!ExcelToPdfSettings.AutoTag)
                {
                    graphics.Restore(state);
                }
                metafileStream.Close();
                metafileStream = null;
                if (!ExcelToPdfSettings.AutoTag)
                {
                    graphics.ResetTransform();
                }
                // Null tells the caller that the template was drawn.
                return null;
            }
            else
            {
                if (metafileBytes != null && metafileBytes.Length > 0)
                {
                    return metafileBytes;
                }
            }
            return null;
        }
        /// <summary>
        /// Returns true when a picture needs one of the raster effects in this class. These are:
        /// black-and-white page setup, grayscale, a threshold, a two-colour ColorChange or DuoTone,
        /// an Amount below 100000 (50000 gives a quotient under 1), transparency, or cropping.
        /// Cropping counts only when pictureRect is smaller than width and height in both
        /// dimensions and at least one crop offset is positive.
        /// </summary>
        private bool GetImageHasStyleProperties(BitmapShapeImpl bitmapShape, RectangleF pictureRect, float width, float height)
        {
            if (_workSheet.PageSetup.BlackAndWhite || bitmapShape.GrayScale || bitmapShape.Threshold > 0 ||
                (bitmapShape.ColorChange != null && bitmapShape.ColorChange.Count == 2) ||
                (bitmapShape.DuoTone != null && bitmapShape.DuoTone.Count == 2) ||
                bitmapShape.Amount / 100000 < 1 || (pictureRect.Height < height && pictureRect.Width < width &&
                (bitmapShape.CropLeftOffset > 0 || bitmapShape.CropTopOffset > 0 || bitmapShape.CropRightOffset > 0
                || bitmapShape.CropBottomOffset > 0)) || bitmapShape.HasTransparency)
            {
                return true;
            }
            return false;
        }
        /// <summary>
        /// Matrix33 scales alpha in the 5x5 colour matrix, so an opacity of 0.5 halves each pixel's
        /// alpha. The other entries keep the values the new ColorMatrix starts with.
        /// </summary>
        private void ApplyImageTransparency(ImageAttributes imgAttribute, float opacity)
        {
            ColorMatrix colorMatrix = new ColorMatrix();

            colorMatrix.Matrix33 = opacity;

            imgAttribute.SetColorMatrix(colorMatrix, ColorMatrixFlag.Default,
                ColorAdjustType.Bitmap);
        }

        /// <summary>
        /// Rewrites the pixels of the bitmap it obtains in place. The result is the same object as
        /// the image passed in, not a copy, and each pixel keeps its alpha. GrayScale takes
        /// precedence; otherwise Threshold drives a pure black-or-white result.
        /// </summary>
        private Bitmap ApplyRecolor(BitmapShapeImpl picture, Image image)
        {
            Bitmap bitmap = null;
            #region Apply Grayscale/ BlackWhite effect
            // Both branches end up as a cast of image to Bitmap, chosen by whether the pixel
            // format name contains "rgb" in any case.
            if (!image.PixelFormat.ToString().ToLower().Contains("rgb"))
            {
                //Convert bitmap to Indexed image
                bitmap = CreateNonIndexedImage(image);
            }
            else
            {
                bitmap = image as Syncfusion.Drawing.SkiaSharpHelper.Bitmap;
            }
            for (int i = 0; i < bitmap.Width; i++)
            {
                for (int j = 0; j < bitmap.Height; j++)
                {
                    Color pixelColor = bitmap.GetPixel(i, j);

                    if (picture.GrayScale)
                    {
                        // Luma weighting: pure red (255,0,0) becomes 255*0.299 = 76.2, truncated
                        // to grey 76.
                        byte grayScale = (byte)((pixelColor.R * 0.299) + (pixelColor.G * 0.587) + (pixelColor.B * 0.114));
                        bitmap.SetPixel(i, j, Color.FromArgb(pixelColor.A, grayScale, grayScale, grayScale));
                    }
                    else
                    {
                        // Luma is divided by 2.5 before being compared with Threshold/1000. With
                        // Threshold 50000 the cut-off is 50, so white (255/2.5 = 102) maps to 255
                        // and a luma of 100 (40) maps to 0.
                        int bwPixel = ((pixelColor.R * 0.299 + pixelColor.G * 0.587 + pixelColor.B * 0.114) / 2.5) >= (picture.Threshold / 1000) ? 255 : 0;//2.5 times more brighted to avoid black
                        bitmap.SetPixel(i, j, Color.FromArgb(pixelColor.A, bwPixel, bwPixel, bwPixel));

                    }
                }
            }
            #endregion
            return bitmap;
        }

        /// <summary>
        /// To set the colors that are listed in the collection to transparent.
        /// </summary>
        /// <param name="pictureImpl">picture data</param>
        /// <param name="imageAttributes">image attributes for transparency</param>
        /// <returns>image attributes</returns>
        private ImageAttributes ColorChange(BitmapShapeImpl pictureImpl, ImageAttributes imageAttributes)
        {
            // Reads colors[0] and colors[1], so the list needs at least two entries.
            // GetImageHasStyleProperties only reports a ColorChange whose Count is exactly 2.
            List<ColorObject> colors = pictureImpl.ColorChange;

            ColorObject fromColor = colors[0];

            ColorObject toColor = colors[1];

            // The remap table has a single entry, so only the exact fromColor is replaced.
            ColorMap[] colorMap = new ColorMap[1];

            colorMap[0] = new ColorMap();

            colorMap[0].OldColor = fromColor.GetRGB(_workBook);

            // Without IsUseAlpha, the replacement is rebuilt from its RGB parts only, which gives
            // it full alpha (255).
            if (pictureImpl.IsUseAlpha)
                colorMap[0].NewColor = toColor.GetRGB(_workBook);
            else
                colorMap[0].NewColor = Color.FromArgb(toColor.GetRGB(_workBook).R, toColor.GetRGB(_workBook).G, toColor.GetRGB(_workBook).B);

            // The table is set on the ImageAttributes passed in, and that same instance is
            // returned.
            imageAttributes.SetRemapTable(colorMap);
            return imageAttributes;
        }
        /// <summary>
        /// Any list whose Count is not 2 returns the input image untouched. Otherwise a new bitmap
        /// is returned. When the input was a Bitmap, that input is disposed at the end and must not
        /// be used again by the caller.
        /// </summary>
        private Image ApplyDuoTone(Image image, List<ColorObject> duotone)
        {
            if (duotone.Count != 2)
                return image;

            //Changing the light array with first color and dark array with second color of the DuoTone.
            //Light array is the light colors and dark array is the dark colors.
            ColorObject lightColor = new ColorObject(ColorExtension.Empty);

            ColorObject darkColor = new ColorObject(ColorExtension.Empty);

            Bitmap sourceBitmap = null;
            if (image is Bitmap)
            {
                sourceBitmap = image as Bitmap;
            }
            else if(image is Syncfusion.Drawing.SkiaSharpHelper.Metafile)
            {
                // A metafile is first rasterised into a bitmap of the same size and pixel format,
                // so the byte loop below can read it.
                sourceBitmap = new Bitmap(image.Width, image.Height, image.PixelFormat);
                using (Graphics graphcis = Graphics.FromImage(sourceBitmap))
                    graphcis.DrawImage(image, new Rectangle(0, 0, sourceBitmap.Width, sourceBitmap.Height));
            }
            //Create a new destination bitmap.
            Bitmap destBitmap = new Bitmap(sourceBitmap.Width, sourceBitmap.Height, sourceBitmap.PixelFormat);

            //Assign the light and dark colors of the DuoTone.
            lightColor = duotone[1];

            // duotone[0] sets the dark end (intensity 0) and duotone[1] sets the light end
            // (intensity 255).
            darkColor = duotone[0];

            //Remove alpha of 2 colors in case if there is alpha.
            Color darkToneColor = Color.FromArgb(255 - darkColor.GetRGB(_workBook).A, darkColor.GetRGB(_workBook));

            // The tone alpha is inverted here, but it never reaches the output: every pixel
            // written below takes the source pixel's alpha.
            Color lightToneColor = Color.FromArgb(255 - lightColor.GetRGB(_workBook).A, lightColor.GetRGB(_workBook));

            Rectangle rect = new Rectangle(0, 0, sourceBitmap.Width, sourceBitmap.Height);

            //Lock bitmaps in memory.
            BitmapData sourceData = sourceBitmap.LockBits(rect, ImageLockMode.ReadOnly, PixelFormat.Format32bppArgb);

            // Both bitmaps are locked as 32bpp ARGB with the same rectangle, so their strides and
            // buffer sizes match. Indexing pixels with the destination's byte count relies on
            // this.
            BitmapData destData = destBitmap.LockBits(rect, ImageLockMode.WriteOnly, PixelFormat.Format32bppArgb);

            int bytes = Math.Abs(sourceData.Stride) * sourceBitmap.Height;

            byte[] pixels = new byte[bytes];

            // Copy the RGB values to the byte array.

            Marshal.Copy(sourceData.Scan0, pixels, 0, bytes);

            bytes = Math.Abs(destData.Stride) * destBitmap.Height;

            byte[] newPixels = new byte[bytes];

            Marshal.Copy(destData.Scan0, newPixels, 0, bytes);

            // Each 4-byte group is read in memory order B, G, R, A, which is why the Color is
            // built from i+3, i+2, i+1, i.
            for (int i = 0; i < bytes; i += 4)
            {
                Color sourcePixelColor = Color.FromArgb(pixels[i + 3], pixels[i + 2], pixels[i + 1], pixels[i]);

                // Intensity is the square root of a weighted sum of squares, not a plain weighted
                // sum. Pure red gives sqrt(0.299*255*255) ≈ 139.4, a factor of about 0.547.
                float intensity = (float)Math.Sqrt(0.299 * sourcePixelColor.R * sourcePixelColor.R + 0.587 * sourcePixelColor.G * sourcePixelColor.G + 0.114 * sourcePixelColor.B * sourcePixelColor.B);

                float factor = intensity / 255f;

                Color newOpacityModifiedColor = Color.Empty;
                // Intensity 0 takes darkToneColor, built from duotone[0], and intensity 255 takes
                // lightToneColor, built from duotone[1]. In both cases the pixel keeps its own
                // alpha, and anything between is blended. White (255,255,255) gives
                // sqrt(0.299+0.587+0.114)*255 = 255; mid grey 128 gives 128, a factor of about
                // 0.5.
                if (intensity == 255 || intensity == 0)
                {
                    if (intensity == 255)
                    {
                        newOpacityModifiedColor = Color.FromArgb(sourcePixelColor.A, lightToneColor);
                    }
                    else
                    {
                        newOpacityModifiedColor = Color.FromArgb(sourcePixelColor.A, darkToneColor);
                    }
                }
                else
                {
                    newOpacityModifiedColor = ExecuteLinearInterpolation(darkToneColor, lightToneColor, sourcePixelColor, factor);
                }
                // Bytes are written back in the same B, G, R, A order they were read in.
                newPixels[i + 0] = newOpacityModifiedColor.B;
                newPixels[i + 1] = newOpacityModifiedColor.G;
                newPixels[i + 2] = newOpacityModifiedColor.R;
                newPixels[i + 3] = newOpacityModifiedColor.A;
            }

            // Copy the RGB values back to the bitmap.

            Marshal.Copy(newPixels, 0, destData.Scan0, bytes);

            // Unlock bitmap from memory.

            sourceBitmap.UnlockBits(sourceData);

            destBitmap.UnlockBits(destData);

            // The source bitmap is released even when it was the caller's own image. The metafile
            // path creates its own bitmap.
            sourceBitmap.Dispose();
            return destBitmap;

        }
        /// <summary>
        /// Blends RGB linearly from firstColor at factor 0 to secondColor at factor 1 and truncates
        /// to int. Alpha comes from inputPixelColor. For example, factor 0.25 from R 200 to R 0
        /// gives 0.75*200 = 150.
        /// </summary>
        private Color ExecuteLinearInterpolation(Color firstColor, Color secondColor, Color inputPixelColor, float factor)
        {
            int red = (int)((1 - factor) * firstColor.R + factor * secondColor.R);

            int green = (int)((1 - factor) * firstColor.G + factor * secondColor.G);

            int blue = (int)((1 - factor) * firstColor.B + factor * secondColor.B);

            return Color.FromArgb(inputPixelColor.A, red, green, blue);
        }

        /// <summary>
        /// Gets the source image as a bitmap.
        /// </summary>
        /// <param name="sourceImage">source image</param>
        /// <returns>Bitmap of the source image</returns>
        private Bitmap CreateNonIndexedImage(Image sourceImage)
        {
            // The as cast gives null for any image that is not a Bitmap.
            return sourceImage as Bitmap;
        }

        /// <summary>
        ///  Returns EMU value to Point.
        /// </summary>
        private float EmuToPoint(int emu)
        {
            // 12700 EMU make one point, so 127000 EMU gives 10 points and 914400 EMU (one inch)
            // gives 72.
            return System.Convert.ToSingle(emu / 12700.0);
        }

        private int GetImageWidthInPoint(Image image, int imageWidth)
        {
            // The imageWidth argument is ignored and overwritten. The width is rebuilt from the
            // image's pixel count, rescaled by the screen's pixels per inch over the image's
            // horizontal resolution, rounded, converted to points, multiplied by _scaledCellWidth,
            // and truncated. When the resolution equals the pixels-per-inch value, the rounded
            // count is just image.Width.
            imageWidth = (int)(Pdf_UnitConverter.ConvertUnits((float)System.Math.Round(
              (image.Width * ApplicationImpl.ConvertToPixels(1, MeasureUnits.Inch)) / image.HorizontalResolution),
              PdfGraphicsUnit.Pixel, PdfGraphicsUnit.Point) * _scaledCellWidth);
            return imageWidth;
        }
        private int GetImageHeightInPoint(Image image, int imageHeight)
        {
            // Same as the width calculation, using VerticalResolution and _scaledCellHeight.
            imageHeight = (int)(Pdf_UnitConverter.ConvertUnits((float)System.Math.Round(
            (image.Height * ApplicationImpl.ConvertToPixels(1, MeasureUnits.Inch)) / image.VerticalResolution),
            PdfGraphicsUnit.Pixel, PdfGraphicsUnit.Point) * _scaledCellHeight);
            return imageHeight;
        }

        /// <summary>
        /// Rotating the shapes.
        /// </summary>
        /// <param name="graphics">Graphic device</param>
        /// <param name="shapeImpl">Shape instance</param>
        /// <param name="rectangleF">Shape bounds</param>
        private void Rotate(PdfGraphics graphics, ShapeImpl shapeImpl, RectangleF rectangleF)
        {
            // Only angles above 360 are reduced, so 450 becomes 90 while 360 itself stays 360.
            float angle = shapeImpl.ShapeRotation;
            if (angle > 360)
                angle %= 360;

            bool flipV = false;
            bool flipH = false;

            // Each shape type stores its flips in a different place, and any other type is treated
            // as unflipped.
            if (shapeImpl is AutoShapeImpl)
            {
                flipV = ((shapeImpl as AutoShapeImpl)).ShapeExt.FlipVertical;
                flipH = ((shapeImpl as AutoShapeImpl)).ShapeExt.FlipHorizontal;
            }
            else if (shapeImpl is TextBoxShapeImpl)
            {
                flipV = (shapeImpl as TextBoxShapeImpl).FlipVertical;
                flipH = (shapeImpl as TextBoxShapeImpl).FlipHorizontal;
            }
            else if (shapeImpl is BitmapShapeImpl)
            {
                flipV = (shapeImpl as BitmapShapeImpl).FlipVertical;
                flipH = (shapeImpl as BitmapShapeImpl).FlipHorizontal;
            }
            if (shapeImpl.Group != null)
            {
                // Inside a group, the effective angle comes from GetShapeRotation instead of the
                // shape's own ShapeRotation.
                angle = shapeImpl.GetShapeRotation();
                if (IsGroupFlipH(shapeImpl.Group) || IsGroupFlipV(shapeImpl.Group))
                {
                    // Flips are counted across the shape and every ancestor group. Only an odd
                    // total flips the shape: a flipped shape in one flipped group counts 2 and is
                    // drawn unflipped.
                    int flipVCount = GetFlipVCount(shapeImpl.Group, flipV == true ? 1 : 0);
                    int flipHCount = GetFlipHCount(shapeImpl.Group, flipH == true ? 1 : 0);
                    graphics.Transform = GetTransformMatrix(rectangleF, angle, flipVCount % 2 == 0 ? false : true, flipHCount % 2 == 0 ? false : true);
                }
                else if (angle != 0 || flipV || flipH)
                {
                    graphics.Transform = GetTransformMatrix(rectangleF, angle, flipV, flipH);
                }
            }
            else if (angle != 0 || flipV || flipH)
            {
                graphics.Transform = GetTransformMatrix(rectangleF, angle, flipV, flipH);
            }
            // A Scene3d element overrides the earlier transform whenever its lat angle is
            // non-zero. The vertical flip is then dropped, and the horizontal flip comes from lon.
            if ((shapeImpl is AutoShapeImpl) && (shapeImpl as AutoShapeImpl).ShapeExt.PreservedElements.ContainsKey("Scene3d"))
            {
                flipH = false;
                flipV = false;
                angle = GetLatFromScene3D(shapeImpl as AutoShapeImpl, out flipH);
                if (angle != 0)
                    graphics.Transform = GetTransformMatrix(rectangleF, angle, flipV, flipH);
            }
        }

        /// <summary>
        /// Gets whether the shape and the group containing shape are flipped horizontally.
        /// </summary>
        /// <param name="group">Group shape instance</param>
        /// <returns>Filp horizontal or not </returns>
        private bool IsGroupFlipH(GroupShapeImpl group)
        {
            // Walks up the parent chain through Group and stops at the first group that is flipped
            // horizontally. A null group gives false.
            while (group != null)
            {
                if (group.FlipHorizontal)
                    return true;
                group = group.Group;
            }
            return false;
        }

        /// <summary>
        /// Gets whether the shape and the group containing shape are flipped vertically.
        /// </summary>
        /// <param name="group">Group shape instance</param>
        /// <returns>Filp vertical or not </returns>
        private bool IsGroupFlipV(GroupShapeImpl group)
        {
            while (group != null)
            {
                if (group.FlipVertical)
                    return true;
                group = group.Group;
            }
            return false;
        }

        /// <summary>
        /// Gets the flip h count which is reocord in shape implementation.
        /// </summary>
        /// <param name="group">Group shape instance</param>
        /// <param name="count">Filp h count</param>
        /// <returns>Flip h count</returns>
        private int GetFlipHCount(GroupShapeImpl group, int count)
        {
            // Adds one to the count passed in for each ancestor group flipped horizontally. The
            // caller seeds it with 1 when the shape itself is flipped.
            while (group != null)
            {
                if (group.FlipHorizontal)
                    count++;
                group = group.Group;
            }
            return count;
        }

        /// <summary>
        /// Gets the flip v count which is reocord in shape implementation.
        /// </summary>
        /// <param name="group">Group shape instance</param>
        /// <param name="count">Filp v count</param>
        /// <returns>Flip v count</returns>
        private int GetFlipVCount(GroupShapeImpl group, int count)
        {
            // Vertical counterpart of GetFlipHCount, with the same seeding rule.
            while (group != null)
            {
                if (group.FlipVertical)
                    count++;
                group = group.Group;
            }
            return count;
        }

        /// <summary>
        /// Reads the rot element of the preserved Scene3d XML, where angles are stored in 60000ths
        /// of a degree. A lat of 5400000 yields 90.
        /// </summary>
        private float GetLatFromScene3D(AutoShapeImpl shapeImpl, out bool flip)
        {
            float angle = 0;
            int lon = 0;
            XmlReader reader = UtilityMethods.CreateReader(shapeImpl.ShapeExt.PreservedElements["Scene3d"], "rot");
            if (reader.MoveToAttribute("lat"))
                angle = (int)(System.Convert.ToInt64(reader.Value) / 60000);
            if (reader.MoveToAttribute("lon"))
                lon = (int)(System.Convert.ToInt64(reader.Value) / 60000);
            // A flip is reported unless lon is exactly 180 degrees. A missing lon attribute leaves
            // it at 0, which reports a flip.
            if (lon == 180)
                flip = false;
            else
                flip = true;
            return angle;
        }

        /// <summary>
        /// Only auto shapes and text boxes supply flips here; any other shape counts as unflipped.
        /// The transform is replaced only in the cases below, and otherwise graphics is left as it
        /// is.
        /// </summary>
        private void ApplyRotation(ShapeImpl shape, RectangleF bounds, float rotationAngle, PdfGraphics graphics)
        {
            int flipHCount;
            bool flipV = false;
            bool flipH = false;
            // flipV and flipH hold the shape's own vertical and horizontal flips.
            if (shape is AutoShapeImpl)
            {
                flipV = (shape as AutoShapeImpl).ShapeExt.FlipVertical;
                flipH = (shape as AutoShapeImpl).ShapeExt.FlipHorizontal;
            }
            else if (shape is TextBoxShapeImpl)
            {
                flipV = (shape as TextBoxShapeImpl).FlipVertical;
                flipH = (shape as TextBoxShapeImpl).FlipHorizontal;
            }
            if (shape.Group != null && (IsGroupFlipH(shape.Group) || IsGroupFlipV(shape.Group)))
            {
                int flipVCount = GetFlipVCount(shape.Group, flipV == true ? 1 : 0);
                flipHCount = GetFlipHCount(shape.Group, flipH == true ? 1 : 0);
                // When a group is flipped, the angle passed in is replaced by the shape's
                // effective rotation.
                rotationAngle = shape.GetShapeRotation();
                // An odd vertical count gives a matrix with both flips set, which is a point
                // reflection through the centre. An odd horizontal count alone gives rotation
                // only, with no flip. Even counts leave the transform unchanged.
                if (flipVCount % 2 != 0)
                    graphics.Transform = GetTransformMatrix(bounds, rotationAngle, true, true);
                else if (flipHCount % 2 != 0)
                    graphics.Transform = GetTransformMatrix(bounds, rotationAngle, false, false);
            }
            else if (flipV)
                graphics.Transform = GetTransformMatrix(bounds, rotationAngle, true, true);
            else if (flipH)
                graphics.Transform = GetTransformMatrix(bounds, rotationAngle, false, false);
        }

        private void RotateText(RectangleF bounds, TextDirection textDirectionType)
        {
            // Only the two whole-text rotations move the graphics. Any other direction leaves
            // _pdfGraphics unchanged.
            switch (textDirectionType)
            {
                case TextDirection.RotateAllText90:
                    // The translation is applied before the 90 degree turn, so the rotated text
                    // lands back over bounds. For example, X=10, Y=20, Height=30 translates by
                    // (60, 10).
                    _pdfGraphics.TranslateTransform(bounds.X + bounds.Y + bounds.Height, bounds.Y - bounds.X);
                    _pdfGraphics.RotateTransform(90);
                    break;
                case TextDirection.RotateAllText270:
                    _pdfGraphics.TranslateTransform(bounds.X - bounds.Y, bounds.X + bounds.Y + bounds.Width);
                    _pdfGraphics.RotateTransform(270);
                    break;
            }
        }
        /// <summary>
        /// Flips are appended before the rotation, so the shape is mirrored in place and then
        /// turned about the centre of bounds.
        /// </summary>
        private Matrix GetTransformMatrix(RectangleF bounds, float ang, bool flipV, bool flipH)
        {
            Matrix matrix = new Matrix();
            Matrix vMatrix = new Matrix(1, 0, 0, -1, 0, 0);
            Matrix hMatrix = new Matrix(-1, 0, 0, 1, 0, 0);
            PointF center = new PointF(bounds.X + bounds.Width / 2, bounds.Y + bounds.Height / 2);

            if (flipV)
            {
                matrix.Multiply(vMatrix, MatrixOrder.Append);
                // Negating y and shifting by twice the centre mirrors about the horizontal centre
                // line, y' = 2*cy - y. With Y=10 and Height=20 the centre is 20, so y 10 maps to
                // 30.
                matrix.Translate(0, center.Y * 2, MatrixOrder.Append);
            }
            if (flipH)
            {
                matrix.Multiply(hMatrix, MatrixOrder.Append);
                // The same mirroring about the vertical centre line, x' = 2*cx - x.
                matrix.Translate(center.X * 2, 0, MatrixOrder.Append);
            }
            matrix.RotateAt(ang, center, MatrixOrder.Append);

            return matrix;
        }
        private PdfTransformationMatrix GetTransformationMatrix(RectangleF bounds, float angle)
        {
            Matrix matrix = new Matrix();
            // The rotation is about the centre of bounds, the same pivot GetTransformMatrix uses.
            matrix.RotateAt(angle, new PointF(bounds.X + bounds.Width / 2, bounds.Y + bounds.Height / 2),
                MatrixOrder.Append);
            PdfTransformationMatrix transformationMatrix = new PdfTransformationMatrix();
            PdfTransformationMatrix rotatonalMatrix = new PdfTransformationMatrix();
            rotatonalMatrix.Matrix = matrix;
            // The rotation sits between two Scale(1, -1) steps, so it is expressed in a y-mirrored
            // coordinate space.
            transformationMatrix.Scale(1, -1);
            transformationMatrix.Multiply(rotatonalMatrix);
            transformationMatrix.Scale(1, -1);
            return transformationMatrix;
        }
        private void SetShapeHyperlink(ShapeImpl shape, RectangleF bounds)
        {
            if (shape.IsHyperlink)
            {
                string address = shape.Hyperlink.Address;
                // A null worksheet name means the address is not a reference to a sheet, so it
                // becomes an external URI annotation. Sheet references get no annotation here.
                if (RangeImpl.GetWorksheetName(ref address) == null)
                {
                    // The link rectangle goes through ReSize before the annotation is built.
                    bounds = ReSize(bounds);
                    PdfUriAnnotation annot = new PdfUriAnnotation(bounds, address);
                    // A zero border width keeps the link area invisible on the page.
                    annot.Border.Width = 0;
                    _currentPage.Annotations.Add(annot);
                }
            }
        }
        private void DrawChart(ChartShapeImpl chart, PdfGraphics graphics, int firstRow, int firstColumn, int lastRow, int lastColumn, float startX, float startY)
        {
            // Charts are drawn only when a renderer is attached to the application. Otherwise the
            // call does nothing.
            if (chart.AppImplementation.XlsIORenderer != null)
            {
                MemoryStream chartStream = null;
                // Each chart is rendered to an image once, and later calls reuse the stored
                // stream. The streams stay in the collection and are not disposed here.
                if (!_chartImageCollection.TryGetValue(chart, out chartStream))
                {
                    chartStream = new MemoryStream();
                    chart.SaveAsImage(chartStream);
                    _chartImageCollection.Add(chart, chartStream);
                }
                // A cached stream was read to its end by the previous draw.
                chartStream.Position = 0;
                Image image = Image.FromStream(chartStream);
                // The decoded image is drawn only when the stream holds data, but it is disposed
                // either way.
                if (chartStream.Length > 0)
                {
                    DrawImage(chart, image, graphics, firstRow, firstColumn, lastRow, lastColumn, startX, startY, false, null, chartStream);
                }
                image.Dispose();
            }

        }
        /// <summary>
        /// The four offsets are percentages of the image size. For example, on a 200x100 image,
        /// left and right offsets of 10 each remove 20 pixels, giving a 160 pixel wide result. The
        /// resolution of the source image is carried over to the new bitmap.
        /// </summary>
        public static Image CropHFImage(Image cropableImage, double leftOffset, double topOffset, double rightOffset, double bottomOffset, bool isTransparent)
        {
            var originalImageWidth = cropableImage.Width;
            var originalImageHeight = cropableImage.Height;

            //To Crop the Image.
            leftOffset = originalImageWidth * (leftOffset / 100);
            topOffset = originalImageHeight * (topOffset / 100);
            rightOffset = originalImageWidth * (rightOffset / 100);
            bottomOffset = originalImageHeight * (bottomOffset / 100);

            // Drawing the full image at the negative left and top offsets shifts the kept area to
            // the origin of the smaller bitmap.
            RectangleF destRect = new RectangleF((float)(-leftOffset), (float)(-topOffset), originalImageWidth, originalImageHeight);
            Bitmap bmp = new Bitmap((int)(originalImageWidth - leftOffset - rightOffset), (int)(originalImageHeight - topOffset - bottomOffset));
            bmp.SetResolution(cropableImage.HorizontalResolution, cropableImage.VerticalResolution);

            Graphics gra = Graphics.FromImage(bmp);
            // The canvas starts fully transparent (alpha 0), so areas with no image data stay
            // see-through.
            gra.Clear(Color.FromArgb(0, 255, 255, 255));

            // High-quality compositing and smoothing are switched on only for images marked
            // transparent.
            if (isTransparent)
            {
                gra.CompositingMode = CompositingMode.SourceOver;
                gra.CompositingQuality = CompositingQuality.HighQuality;
                gra.SmoothingMode = SmoothingMode.AntiAlias;
                gra.InterpolationMode = InterpolationMode.HighQualityBicubic;
                gra.PixelOffsetMode = PixelOffsetMode.HighQuality;
            }

            gra.DrawImage(cropableImage, destRect);
            gra.Dispose();

            MemoryStream ms = new MemoryStream();
            // The cropped bitmap is encoded to PNG and decoded again from the stream. The result
            // is that decoded Bitmap, or null if the decoded image is not a Bitmap.
            bmp.Save(ms, ImageFormat.Png);
            bmp.Dispose();
            Bitmap croppedBitmap = Image.FromStream(ms) as Bitmap;
            ms.Dispose();
            return croppedBitmap;
        }

        #endregion
    }
}
