/*
 * Works out where rotated text starts inside a cell when the cell is right-aligned or
 * center-aligned, and supplies the sizing helpers used to place pages, pictures, merged cells and
 * header or footer sections in the PDF. The two placement methods take the cell rectangle, the
 * rotation angle, the measured string length and the sizes of the first and last characters. They
 * pick a base point on a cell edge for the vertical alignment, then move it by the sine and cosine
 * of the angle. Both read and may overwrite the shared field _cellDisplayText: at ±90 degrees they
 * replace it with its rewrapped pieces, and the right-aligned path can also replace it with
 * GetDisplayText's result when the slanted text needs more room than the cell width. GetScaledPage
 * stores its result in _scaledPageWidth and _scaledPageHeight instead of returning it, and
 * GetScaledPicture keeps the aspect ratio and redraws through GetResizedImage.
 */
#region NameSpaces
using Syncfusion.Drawing;
using Syncfusion.Drawing.SkiaSharpHelper;
using Image = Syncfusion.Drawing.SkiaSharpHelper.Image;
using Syncfusion.Pdf;
using Syncfusion.Pdf.Graphics;
using Syncfusion.XlsIO;
using Syncfusion.XlsIO.Implementation;
using Syncfusion.XlsIO.Implementation.PivotAnalysis;
using Syncfusion.XlsIO.Implementation.XmlSerialization;
using Syncfusion.XlsIO.Parser;
using Syncfusion.XlsIO.Parser.Biff_Records;
using System;
using System.Collections.Generic;
using System.Text;
#endregion

namespace Syncfusion.XlsIORenderer
{
    internal partial class ExcelToPdfConverter : IDisposable
    {
        #region Private Methods
        /// <summary>
        /// Finds the start point for drawing rotated text in a right-aligned cell. Each vertical
        /// alignment picks a base point near the cell's right edge, adjusted by the last
        /// character's size. It then moves that point left by the run and up or down by the rise of
        /// the full string, followed by small corrections from the first character's size. For any
        /// other vertical alignment the result is PointF.Empty. The method can replace
        /// _cellDisplayText, so the caller should take the field's value only after this call.
        /// </summary>
        private PointF GetHorizontalRight(int rotationAngle, float stringLength, RectangleF rect, 
           ExcelVAlign verticalAlign, SizeF lastCharSize, SizeF firstCharSize, PdfFont nativeFont, PdfStringFormat format)
        {
            int actualAngle = rotationAngle;
            float actualStringLength = stringLength;
            PointF point = PointF.Empty;
            PointF displayPoint = PointF.Empty;
            // actualAngle is the absolute value of the angle, so the sine and cosine below are
            // never negative and only the sign of rotationAngle decides which way y moves.
            // Example: -30 gives 30.
            if (actualAngle <= 0)
                actualAngle = -rotationAngle;
            if (verticalAlign == ExcelVAlign.VAlignTop)
            {
                // Base point for top alignment: from -1 to -44 and from 0 to 44 degrees it sits
                // one last-character width left of the top-right corner. From -45 down it moves
                // left by that character's height and down by its width. From 45 up it is the
                // top-right corner itself.
                point = rotationAngle < 0 ? (rotationAngle > -45) ? new PointF((rect.Right - lastCharSize.Width), rect.Top) : new PointF(rect.Right - lastCharSize.Height, rect.Top + lastCharSize.Width) : rotationAngle < 45 ? new PointF(rect.Right - lastCharSize.Width, rect.Top) : new PointF(rect.Right, rect.Top);
                float x = point.X;
                float y = point.Y;
                // verticalOffset holds the vertical rise (sine) and horizontalOffset the
                // horizontal run (cosine) of the rotated text. Example: length 100 at 30 degrees
                // gives a rise of 50 and a run of about 86.6, so x moves 86.6 left.
                double verticalOffset = actualStringLength * Math.Sin(DegreeToRadian(actualAngle));
                double horizontalOffset = actualStringLength * Math.Cos(DegreeToRadian(actualAngle));
                x = x - (float)horizontalOffset;
                // Negative angles run downward from the top edge, so the rise is added to y.
                if (rotationAngle < 0)
                {
                    // The drop is capped at the cell height less one first-character width.
                    // Example: a rise of 80 in a 50-high cell with a 6-wide first character gives
                    // a drop of 44.
                    if (verticalOffset > rect.Height)
                    {
                        verticalOffset = rect.Height;
                        verticalOffset -= firstCharSize.Width;
                    }
                    y = y + (float)verticalOffset;
                }
                else
                {
                    y = point.Y;
                    // Positive angles keep y at the top edge and only step the point in by the
                    // first character's size, because the text climbs from its start point.
                    if (rotationAngle >= 45)
                    {
                        x -= firstCharSize.Width;
                        y += firstCharSize.Width;
                    }
                    else
                    {
                        // 90 / actualAngle is integer division, so the correction jumps in steps
                        // instead of scaling smoothly. Example: a first-character height of 12 at
                        // 30 degrees gives 90/30 = 3 and x moves 4 left; at 40 degrees 90/40 = 2
                        // and x moves 6.
                        x -= (firstCharSize.Height) / (90 / actualAngle);
                        y += firstCharSize.Width;
                    }
                }
                // When y passes rect.Top + rect.Bottom, it is reset to that sum and the point
                // steps back by one first-character width on both axes.
                if (y > (rect.Bottom + rect.Top))
                {
                    y = rect.Top + rect.Bottom;
                    x -= (firstCharSize.Width);
                    y -= firstCharSize.Width;
                }
                // At ±90 degrees the text runs along the cell's height, so the wrap width becomes
                // the height less one first-character width and the text is rewrapped to that
                // width.
                if (rotationAngle == 90 || rotationAngle == -90)
                {
                    rect.Width = rect.Height - firstCharSize.Width;
                    List<string> wrappedLines = GetDisplayWrapTextList(nativeFont, format, _cellDisplayText, rect);
                    float totalHeight = 0;

                    StringBuilder wrapText = new StringBuilder();
                    // wrappedLines[0] is read without a count check, so GetDisplayWrapTextList is
                    // expected to return at least one piece here.
                    wrapText.Append(wrappedLines[0]);
                    // The first piece is taken out before the loop, so only the further lines add
                    // to totalHeight.
                    wrappedLines.RemoveAt(0);
                    if (wrappedLines.Count != 0)
                    {
                        // Each further piece other than a bare line break adds the line spacing
                        // plus the height of its first character. Break pieces are still kept in
                        // the joined text. Example: two pieces, spacing 2 and a 12-high first
                        // character give 28. str[0] needs every non-break piece to hold at least
                        // one character.
                        foreach (string str in wrappedLines)
                        {
                            if (str != "\r\n")
                            {
                                totalHeight = totalHeight + format.LineSpacing;
                                totalHeight = totalHeight + nativeFont.MeasureString(str[0].ToString(), format).Height;
                            }
                            wrapText.Append(str);
                        }
                        // Only at -90 degrees does x move left by the stacked height, so the extra
                        // lines sit to the left of the first one; at 90 the point stays where it
                        // is.
                        if (rotationAngle != 90)
                        {
                            x -= totalHeight;
                        }
                    }
                    // The pieces are joined with no separator, so only the break pieces returned
                    // by GetDisplayWrapTextList split the lines.
                    _cellDisplayText = wrapText.ToString();
                }
                else
                {
                    // For other angles, endPoint takes rect.Width as its x and the top plus the
                    // full rise as its y, and width is the straight-line distance from the current
                    // point to it. Example: point (-20, 20), rect.Y 0, rise 60 and rect.Width 100
                    // give differences of 120 and 40 and a width of about 126.5.
                    PointF endPoint = PointF.Empty;
                    endPoint.X = rect.Width;
                    endPoint.Y = rect.Y + (float)(stringLength * Math.Sin(DegreeToRadian(actualAngle)));
                    float differenceOfX = endPoint.X - x;
                    float differenceOfY = endPoint.Y - y;
                    //Get the total width we need to allocated for rendering the text
                    float width = (float)Math.Sqrt(differenceOfX * differenceOfX + differenceOfY * differenceOfY);
                    // The rectangle is widened, and _cellDisplayText replaced by GetDisplayText
                    // for the wider rectangle, only when that distance is larger than the cell
                    // width. Otherwise the text is left as it is.
                    if (width > rect.Width)
                    {
                        rect.Width = width;
                        _cellDisplayText = this.GetDisplayText(nativeFont, format, _cellDisplayText, rect, false);
                    }
                }
                displayPoint = new PointF(x, y);
            }
            else if (verticalAlign == ExcelVAlign.VAlignCenter)
            {
                // Center alignment starts from the midpoint of the right edge. midRigthOffset
                // grows linearly with the angle: a length of 90 at 60 degrees gives 90 / 180 * 60
                // = 30.
                PointF startPoint = new PointF(rect.Right, rect.Top);
                PointF endPoint = new PointF(rect.Right, rect.Bottom);
                PointF midPoint = new PointF((startPoint.X + endPoint.X) / 2, (startPoint.Y + endPoint.Y) / 2);
                float midRigthOffset = stringLength / 180 * actualAngle;
                // Positive angles start below the midpoint by that offset and negative angles
                // start above it. The last character's size then pulls the point in from the edge.
                if (rotationAngle > 0)
                {
                    point = new PointF(midPoint.X, midPoint.Y + midRigthOffset);
                    if (rotationAngle > 0 && rotationAngle <= 45)
                    {
                        // From 1 to 45 degrees, x moves in by the last character's height scaled
                        // with integer 90 / actualAngle. Above 45 it moves in by the full width. y
                        // drops by the width in both cases.
                        point.X -= (lastCharSize.Height / (90 / actualAngle));
                        point.Y += lastCharSize.Width;
                    }
                    else
                    {
                        point.X -= lastCharSize.Width;
                        point.Y += lastCharSize.Width;
                    }
                }
                else
                {
                    point = new PointF(midPoint.X, midPoint.Y - midRigthOffset);
                    // From -45 to -90 the point moves in by the last character's height, and from
                    // -1 to -44 by its width. In both cases y is lifted by the width scaled with
                    // integer 90 / actualAngle.
                    if(rotationAngle <= -45 && rotationAngle >= -90)
                    {
                        point.X -= lastCharSize.Height;
                        point.Y -= (lastCharSize.Width / (90 / actualAngle));
                    }
                    else
                    {
                        point.X -= lastCharSize.Width;
                        point.Y -= (lastCharSize.Width / (90 / actualAngle));
                    }
                }
                // This is the same rise and run as for top alignment, taken over the full string
                // length.
                double verticalOffset = actualStringLength * Math.Sin(DegreeToRadian(actualAngle));
                double horizontalOffset = actualStringLength * Math.Cos(DegreeToRadian(actualAngle));
                float x = point.X;
                float y = point.Y;
                x = x - (float)horizontalOffset;
                // Positive angles then climb by the rise, clamped at the cell top, and negative
                // angles drop by it, clamped at the cell bottom. Unlike the top and bottom
                // branches, no character width is taken off at the clamp.
                if (rotationAngle > 0)
                {
                    y = y - (float)verticalOffset;
                    if (y < rect.Top)
                        y = rect.Top;
                }
                else
                {
                    y = y + (float)verticalOffset;
                    if (y > rect.Bottom)
                        y = rect.Bottom;
                }
                // This is the same ±90 rewrap as for top alignment, using the height less one
                // first-character width.
                if (rotationAngle == 90 || rotationAngle == -90)
                {
                    rect.Width = rect.Height - firstCharSize.Width;
                    List<string> wrappedLines = GetDisplayWrapTextList(nativeFont, format, _cellDisplayText, rect);
                    float totalHeight = 0;

                    StringBuilder wrapText = new StringBuilder();
                    wrapText.Append(wrappedLines[0]);
                    wrappedLines.RemoveAt(0);
                    if (wrappedLines.Count != 0)
                    {
                        foreach (string str in wrappedLines)
                        {
                            if (str != "\r\n")
                            {
                                totalHeight = totalHeight + format.LineSpacing;
                                totalHeight = totalHeight + nativeFont.MeasureString(str[0].ToString(), format).Height;
                            }
                            wrapText.Append(str);
                        }
                        if (rotationAngle != 90)
                        {
                            x -= totalHeight;
                        }
                    }
                    _cellDisplayText = wrapText.ToString();
                }
                displayPoint = new PointF(x, y);
            }
            else if (verticalAlign == ExcelVAlign.VAlignBottom)
            {
                // Base point for bottom alignment by angle range. Below -45: in from the
                // bottom-right corner by the last character's width scaled by 90 / actualAngle,
                // and up by its width. From -45 to -23: in and up by its width. From -22 to -1: in
                // by its width and up by its height. Above 45: in and up by its width scaled by 90
                // / actualAngle. From 0 to 45: in by its width and up by its height.
                point = rotationAngle < 0 ? (rotationAngle < -45) ? new PointF((rect.Right - lastCharSize.Width /(90 /actualAngle)), (rect.Bottom - (lastCharSize.Width))) : ((rotationAngle > -23) ? (new PointF((rect.Right - lastCharSize.Width), (rect.Bottom - lastCharSize.Height))) : (new PointF(rect.Right - (lastCharSize.Width), rect.Bottom - lastCharSize.Width))) : (rotationAngle > 45) ? new PointF((rect.Right - lastCharSize.Width / (90 / actualAngle)), (rect.Bottom - lastCharSize.Width/(90/actualAngle))) : new PointF((rect.Right - lastCharSize.Width), (rect.Bottom - lastCharSize.Height));
                float x = point.X;
                float y = point.Y;
                double verticalOffset = actualStringLength * Math.Sin(DegreeToRadian(actualAngle));
                double horizontalOffset = actualStringLength * Math.Cos(DegreeToRadian(actualAngle));
                x = x - (float)horizontalOffset;
                // Negative angles are not raised by the rise here. They only get a first-character
                // correction scaled by integer 90 / actualAngle, except at -90, where only x steps
                // left by the character's width. Example: a width of 10 at -60 degrees gives 90/60
                // = 1, so x and y both move 10.
                if (rotationAngle < 0)
                {
                    if (rotationAngle > -45)
                    {
                        y -= firstCharSize.Height / (90 / actualAngle);
                        x -= firstCharSize.Width / (90 / actualAngle);
                    }
                    else if (rotationAngle > -90)
                    {
                        y -= firstCharSize.Width / (90 / actualAngle);
                        x -= firstCharSize.Width / (90 / actualAngle);
                    }
                    else
                    {
                        x -= firstCharSize.Width;
                    }
                }
                else if(rotationAngle == 90)
                {
                    if (verticalOffset > rect.Height)
                    {
                        y -= rect.Height;
                        y += firstCharSize.Height;
                    }
                    else
                    {
                        y -= (float)verticalOffset;
                    }
                }
                else
                {
                    y = y - (float)verticalOffset;
                }
                if (y > (rect.Bottom + rect.Top))
                {
                    y = rect.Top + rect.Bottom;
                    x -= firstCharSize.Width;
                    y -= firstCharSize.Width;
                }
                // Bottom alignment rewraps to the height less the first character's height, not
                // its width.
                if (rotationAngle == 90 || rotationAngle == -90)
                {
                    rect.Width = rect.Height - firstCharSize.Height;
                    List<string> wrappedLines = GetDisplayWrapTextList(nativeFont, format, _cellDisplayText, rect);
                    float totalHeight = 0;
                    StringBuilder wrapText = new StringBuilder();
                    // If no pieces come back, _cellDisplayText becomes empty and x is not shifted.
                    if (wrappedLines.Count > 0)
                    {
                        wrapText.Append(wrappedLines[0]);
                        wrappedLines.RemoveAt(0);
                    }
                    if (wrappedLines.Count != 0)
                    {
                        foreach (string str in wrappedLines)
                        {
                            if (str != "\r\n")
                            {
                                totalHeight = totalHeight + format.LineSpacing;
                                totalHeight = totalHeight + nativeFont.MeasureString(str[0].ToString(), format).Height;
                            }
                            wrapText.Append(str);
                        }
                        if (rotationAngle != 90)
                        {
                            x -= totalHeight;
                        }
                    }
                    _cellDisplayText = wrapText.ToString();
                }
                else
                {
                    // This is the same widening and refit as for top alignment, measured from this
                    // point.
                    PointF endPoint = PointF.Empty;
                    endPoint.X = rect.Width;
                    endPoint.Y = rect.Y + (float)(stringLength * Math.Sin(DegreeToRadian(actualAngle)));
                    float differenceOfX = endPoint.X - x;
                    float differenceOfY = endPoint.Y - y;
                    float width = (float)Math.Sqrt(differenceOfX * differenceOfX + differenceOfY * differenceOfY);
                    if (width > rect.Width)
                    {
                        rect.Width = width;
                        _cellDisplayText = this.GetDisplayText(nativeFont, format, _cellDisplayText, rect, false);
                    }
                }
                displayPoint = new PointF(x, y);
            }
            return displayPoint;
        }

        /// <summary>
        /// Finds the start point for drawing rotated text in a center-aligned cell, for top, center
        /// and bottom vertical alignment; for any other alignment it returns PointF.Empty. Like
        /// GetHorizontalRight, it can replace _cellDisplayText with the rewrapped text at ±90
        /// degrees, but it never replaces the text to fit a width.
        /// </summary>
        private PointF GetHorizontalCenter(int rotationAngle, float stringLength, RectangleF rect, 
            ExcelVAlign verticalAlign, SizeF lastCharSize, SizeF firstCharSize, PdfFont nativeFont, PdfStringFormat format)
        {
            int actualAngle = rotationAngle;
            float actualStringLength = stringLength;
            PointF point = PointF.Empty;
            PointF displayPoint = PointF.Empty;
            if (actualAngle <= 0)
                actualAngle = -rotationAngle;
            if (verticalAlign == ExcelVAlign.VAlignTop)
            {
                // Top alignment works from the midpoint of the top edge. midRigthOffset shrinks as
                // the angle nears 90: a length of 90 at 30 degrees gives 90 / 180 * 60 = 30, and
                // at 90 degrees the offset is 0.
                PointF startPoint = new PointF(rect.Left, rect.Top);
                PointF endPoint = new PointF(rect.Right, rect.Top);
                PointF midPoint = new PointF((startPoint.X + endPoint.X) / 2, (startPoint.Y + endPoint.Y) / 2);
                float midRigthOffset = stringLength / 180 * (90 - actualAngle);
                float x = midPoint.X;
                float y = midPoint.Y;
                // Negative angles start right of the midpoint by the offset and one last-character
                // width down. They then move left by the run and down by the rise, clamped to one
                // first-character width above the bottom.
                if (rotationAngle < 0)
                {
                    point = new PointF((midPoint.X + midRigthOffset), midPoint.Y);
                    point.Y += lastCharSize.Width;
                    double verticalOffset = actualStringLength * Math.Sin(DegreeToRadian(actualAngle));
                    double horizontalOffset = actualStringLength * Math.Cos(DegreeToRadian(actualAngle));
                    x = (float)(point.X - horizontalOffset);
                    y = (float)(point.Y + verticalOffset);
                    if (y > rect.Bottom)
                    {
                        y = rect.Bottom;
                        y -= firstCharSize.Width;
                    }
                }
                else
                {
                    // Positive angles use no sine or cosine: x moves left by the offset and y
                    // moves down by one first-character width.
                    x -= midRigthOffset;
                    y += firstCharSize.Width;
                }
                if (rotationAngle == 90 || rotationAngle == -90)
                {
                    rect.Width = rect.Height - firstCharSize.Width;
                    List<string> wrappedLines = GetDisplayWrapTextList(nativeFont, format, _cellDisplayText, rect);
                    float totalHeight = 0;
                    StringBuilder wrapText = new StringBuilder();
                    wrapText.Append(wrappedLines[0]);
                    wrappedLines.RemoveAt(0);
                    if (wrappedLines.Count != 0)
                    {
                        foreach (string str in wrappedLines)
                        {
                            if (str != "\r\n")
                            {
                                totalHeight = totalHeight + format.LineSpacing;
                                totalHeight = totalHeight + nativeFont.MeasureString(str[0].ToString(), format).Height;
                            }
                            wrapText.Append(str);
                        }
                        // After rewrapping, -90 moves x left and 90 moves it right by the stacked
                        // height of the extra lines.
                        if (rotationAngle != 90)
                        {
                            x -= totalHeight;
                        }
                        else
                        {
                            x += totalHeight;
                        }
                    }
                    _cellDisplayText = wrapText.ToString();
                }
                displayPoint = new PointF(x, y);
            }
            else if (verticalAlign == ExcelVAlign.VAlignCenter)
            {
                // Center alignment starts at the center of the cell and moves by half the string,
                // so the middle of the text lands on that point. Example: a length of 100 at 90
                // degrees gives a rise of 50 and a run of about 0.
                PointF midPoint = new PointF(rect.Left + rect.Width / 2, rect.Top + (rect.Height / 2));
                float halfStringLength = stringLength / 2;
                double verticalOffset = halfStringLength * Math.Sin(DegreeToRadian(actualAngle));
                double horizontalOffset = halfStringLength * Math.Cos(DegreeToRadian(actualAngle));
                // Angles from -1 to -90 move down by the half rise and left by the half run plus
                // half a character height, then clamp to one first-character width above the
                // bottom. Any angle outside both ranges, 0 included, leaves displayPoint at
                // PointF.Empty.
                if (rotationAngle < 0 && rotationAngle >= -90)
                {
                    midPoint.Y += (float)verticalOffset;
                    float lineCount = 0;
                    // For multi-line text, lineCount estimates the number of lines as total height
                    // over one character height. Example: 36 over 12 is 3 lines, so x moves a
                    // further 18 left.
                    if(_cellDisplayText.Contains("\n"))
                    {
                        lineCount = (nativeFont.MeasureString(_cellDisplayText, format).Height) / (firstCharSize.Height);
                        midPoint.X -= ((float)horizontalOffset + (firstCharSize.Height * lineCount) / 2);
                    }
                    else
                        midPoint.X -= ((float)horizontalOffset + (firstCharSize.Height / 2));
                    displayPoint = new PointF(midPoint.X, midPoint.Y);
                    if (displayPoint.Y > rect.Bottom)
                    {
                        displayPoint.Y = rect.Bottom;
                        displayPoint.Y -= firstCharSize.Width;
                    }
                }
                else if (rotationAngle > 0 && rotationAngle <= 90)
                {
                    midPoint.Y -= (float)verticalOffset;
                    // For angles from 1 to 90, x moves left by the half run less half a character
                    // height, and y is clamped to one first-character width below the top.
                    midPoint.X -= ((float)horizontalOffset - (firstCharSize.Height / 2));
                    displayPoint = new PointF(midPoint.X, midPoint.Y);
                    if (displayPoint.Y < rect.Top)
                    {
                        displayPoint.Y = rect.Top;
                        displayPoint.Y += firstCharSize.Width;
                    }
                }
                if (rotationAngle == 90 || rotationAngle == -90)
                {
                    // When the first character is taller than the cell, the wrap width is the cell
                    // width less one character width and the point moves down by the cell height.
                    // Otherwise the wrap width is the height less one character width.
                    if (firstCharSize.Height > rect.Height)
                    {
                        rect.Width = rect.Width - firstCharSize.Width;
                        displayPoint.Y += rect.Height;
                    }
                    else
                        rect.Width = rect.Height - firstCharSize.Width;
                    List<string> wrappedLines = GetDisplayWrapTextList(nativeFont, format, _cellDisplayText, rect);
                    float totalHeight = 0;
                    StringBuilder wrapText = new StringBuilder();
                    // With no pieces, the joined text is empty, so _cellDisplayText becomes empty
                    // and the point is not shifted.
                    if (wrappedLines.Count > 0)
                    {
                        wrapText.Append(wrappedLines[0]);
                        wrappedLines.RemoveAt(0);
                    }
                    if (wrappedLines.Count != 0)
                    {
                        foreach (string str in wrappedLines)
                        {
                            if (str != "\r\n")
                            {
                                totalHeight = totalHeight + format.LineSpacing;
                                totalHeight = totalHeight + nativeFont.MeasureString(str[0].ToString(), format).Height;
                            }
                            wrapText.Append(str);
                        }
                        if (rotationAngle != 90)
                        {
                            displayPoint.X -= totalHeight;
                        }
                        else
                        {
                            displayPoint.X += totalHeight;
                        }
                    }
                    _cellDisplayText = wrapText.ToString();
                }
            }
            else if (verticalAlign == ExcelVAlign.VAlignBottom)
            {
                // Bottom alignment works from the midpoint of the bottom edge, with the same
                // offset as top alignment.
                PointF startPoint = new PointF(rect.Left, rect.Bottom);
                PointF endPoint = new PointF(rect.Right, rect.Bottom);
                PointF midPoint = new PointF((startPoint.X + endPoint.X) / 2, (startPoint.Y + endPoint.Y) / 2);
                float midRigthOffset = stringLength / 180 * (90 - actualAngle);
                float x = midPoint.X;
                float y = midPoint.Y;
                // Negative angles move left by the offset and lift by one first-character height,
                // or by a quarter of it at exactly -90. Example: a height of 12 lifts 12, or 3 at
                // -90.
                if (rotationAngle < 0)
                {
                    x -= midRigthOffset;
                    if (rotationAngle == -90)
                        y -= (firstCharSize.Height / 4);
                    else
                        y -= firstCharSize.Height;
                }
                else
                {
                    // Positive angles start right of the midpoint by the offset, lifted by one
                    // last-character height except at 90. They then move left by the run and up by
                    // the rise, clamped to one first-character width below the top.
                    point = new PointF((midPoint.X + midRigthOffset), midPoint.Y);
                    if (rotationAngle != 90)
                        point.Y -= lastCharSize.Height;
                    double verticalOffset = actualStringLength * Math.Sin(DegreeToRadian(actualAngle));
                    double horizontalOffset = actualStringLength * Math.Cos(DegreeToRadian(actualAngle));
                    x = (float)(point.X - horizontalOffset);
                    y = (float)(point.Y - verticalOffset);
                    if (y < rect.Top)
                    {
                        y = rect.Top;
                        y += firstCharSize.Width;
                    }
                }
                if (rotationAngle == 90 || rotationAngle == -90)
                {
                    rect.Width = rect.Height - firstCharSize.Height;
                    List<string> wrappedLines = GetDisplayWrapTextList(nativeFont, format, _cellDisplayText, rect);
                    float totalHeight = 0;
                    StringBuilder wrapText = new StringBuilder();
                    wrapText.Append(wrappedLines[0]);
                    wrappedLines.RemoveAt(0);
                    // When wrapping yields a single piece, totalHeight is half the measured height
                    // of the whole text, so even one line is shifted. Example: text 14 high moves
                    // x by 7, left at -90 and right at 90.
                    if (wrappedLines.Count != 0)
                    {
                        foreach (string str in wrappedLines)
                        {
                            if (str != "\r\n")
                            {
                                totalHeight = totalHeight + format.LineSpacing;
                                totalHeight = totalHeight + nativeFont.MeasureString(str[0].ToString(), format).Height;
                            }
                            wrapText.Append(str);
                        }
                    }
                    else
                    {
                        totalHeight += (nativeFont.MeasureString(_cellDisplayText, format).Height / 2);
                    }
                    if (rotationAngle != 90)
                    {
                        x -= totalHeight;
                    }
                    else
                    {
                        x += totalHeight;
                    }
                    _cellDisplayText = wrapText.ToString();
                }
                displayPoint = new PointF(x, y);
            }
            return displayPoint;
        }

        /// <summary>
        /// Returns the tallest section height. For an empty list this is GetMaxValue's starting
        /// value, int.MinValue as a float.
        /// </summary>
        private float GetMaxHeight(List<HeaderFooterSection> sections)
        {
            List<float> maxList = new List<float>();
            foreach (HeaderFooterSection section in sections)
            {
                maxList.Add(section.Height);
            }
            return GetMaxValue(maxList);
        }

        /// <summary>
        /// The width is the widest entry, while the height is the sum of all heights. Example: (50,
        /// 10) and (80, 12) give (80, 22); an empty list gives (0, 0).
        /// </summary>
        private SizeF GetMaxWidth(List<SizeF> sizes)
        {
            SizeF maxSize = new SizeF();
            float height = 0;
            foreach (SizeF size in sizes)
            {
                if (maxSize.Width < size.Width)
                    maxSize.Width = size.Width;
                height += size.Height;
            }
            maxSize.Height = height;
            return maxSize;
        }

        /// <summary>
        /// A linear scan that starts from int.MinValue, so an empty list returns -2147483648
        /// instead of throwing.
        /// </summary>
        private float GetMaxValue(List<float> maxList)
        {
            float maxValue = int.MinValue;
            for (int k = 0; k < maxList.Count; k++)
            {
                float value = maxList[k];
                if (value > maxValue)
                    maxValue = value;
            }
            return maxValue;
        }

        /// <summary>
        /// Integer form of the float overload, with the same int.MinValue result for an empty list.
        /// </summary>
        private int GetMaxValue(List<int> maxList)
        {
            int maxValue = int.MinValue;
            for (int k = 0; k < maxList.Count; k++)
            {
                int value = maxList[k];
                if (value > maxValue)
                    maxValue = value;
            }
            return maxValue;
        }
        
        /// <summary>
        /// Builds the merged region's rectangle in points. X and Y are the totals up to the
        /// region's first column and row, less the totals up to firstColumn - 1 and firstRow - 1,
        /// converted from pixels to points and shifted by startX and startY.
        /// </summary>
        private RectangleF GetMergedRectangle(WorksheetImpl sheet, MergeCellsRecord.MergedRegion mergedRegion, int firstRow, int firstColumn, int lastRow, int lastColumn, float startX, float startY)
        {
            float mergedY = Pdf_UnitConverter.ConvertFromPixels(RowHeightGetter.GetTotal(mergedRegion.RowFrom), PdfGraphicsUnit.Point);
            float mergedX = Pdf_UnitConverter.ConvertFromPixels(ColumnWidthGetter.GetTotal(mergedRegion.ColumnFrom), PdfGraphicsUnit.Point);
            mergedY -= Pdf_UnitConverter.ConvertFromPixels(RowHeightGetter.GetTotal(firstRow - 1), PdfGraphicsUnit.Point);
            mergedX -= Pdf_UnitConverter.ConvertFromPixels(ColumnWidthGetter.GetTotal(firstColumn - 1), PdfGraphicsUnit.Point);
            mergedY += startY;
            float actualStartX = mergedX + startX;
            // Region indexes are zero-based, as the +1 used to read the sheet shows. The format of
            // the top-left cell decides whether to clip: unless its rotation is 90 or 270, RowTo
            // is cut back to lastRow - 1, so RowTo 20 with lastRow 15 becomes 14. The new RowTo is
            // written on mergedRegion itself.
            IRange firstCell = (sheet[mergedRegion.RowFrom + 1, mergedRegion.ColumnFrom + 1]);
            int extFormatIndex = (firstCell as RangeImpl).ExtendedFormatIndex;
            ExtendedFormatImpl extFormat = (firstCell as RangeImpl).Workbook.InnerExtFormats[extFormatIndex];
            if (extFormat != null)
            {
                if (extFormat.Rotation != 90 && extFormat.Rotation != 270)
                {
                    if (lastRow - 1 < mergedRegion.RowTo)
                        mergedRegion.RowTo = lastRow - 1;
                }
            }
            // Height and width come from the one-based row and column spans of the region,
            // converted from pixels to points.
            float mergedCellHeight = Pdf_UnitConverter.ConvertFromPixels(RowHeightGetter.GetTotal(mergedRegion.RowFrom + 1, mergedRegion.RowTo + 1), PdfGraphicsUnit.Point);
            float mergedCellWidth = Pdf_UnitConverter.ConvertFromPixels(ColumnWidthGetter.GetTotal(mergedRegion.ColumnFrom + 1, mergedRegion.ColumnTo + 1), PdfGraphicsUnit.Point);
            return new RectangleF(actualStartX, mergedY, mergedCellWidth, mergedCellHeight);
        }

        /// <summary>
        /// Returns a new bitmap of exactly width by height, drawn from the original at the
        /// original's resolution with high-quality bicubic sampling. The original is not disposed.
        /// When either size is zero or negative, the original itself is returned.
        /// </summary>
        private Image GetResizedImage(Image originalImage, int width, int height)
        {
            if (width > 0 && height > 0)
            {
                Bitmap resizeImage = new Bitmap(width, height);
                resizeImage.SetResolution(originalImage.HorizontalResolution, originalImage.VerticalResolution);
                using (Graphics gfx = Graphics.FromImage(resizeImage))
                {
                    gfx.SmoothingMode = SmoothingMode.HighQuality;
                    gfx.InterpolationMode = InterpolationMode.HighQualityBicubic;
                    gfx.PixelOffsetMode = PixelOffsetMode.HighQuality;
                    gfx.CompositingQuality = CompositingQuality.HighQuality;
                    gfx.DrawImage(originalImage, new Rectangle(0, 0, width, height));
                }
                return resizeImage;
            }
            else
                return originalImage;
        }

        /// <summary>
        /// Returns the range one row above the cell, with the same columns; a first or last row of
        /// 1 stays 1. Example: B5:C7 gives B4:C6, and B1:C3 gives B1:C2.
        /// </summary>
        private IRange GetAdjacentRange(IRange cell)
        {
            return _workSheet[cell.Row == 1 ? cell.Row : cell.Row - 1, cell.Column, cell.LastRow == 1 ? cell.LastRow : cell.LastRow - 1, cell.LastColumn];
        }

        /// <summary>
        /// Stores the page size that fits within maxWidth by maxHeight in _scaledPageWidth and
        /// _scaledPageHeight; callers read those fields after the call.
        /// </summary>
        private void GetScaledPage(float originalWidth, float originalHeight, float maxWidth, float maxHeight, bool fitPage)
        {
            // Without fitPage, the width is capped at the original and shrunk further if the
            // proportional height would overflow, but the stored height is maxHeight. Example: 800
            // by 600 into 1000 by 300 caps the width at 800, finds 600 > 300 and stores 400 by
            // 300.
            if (!fitPage)
            {
                if (originalWidth <= maxWidth)
                    maxWidth = originalWidth;
                if ((originalHeight * maxWidth) / originalWidth > maxHeight)
                {
                    maxWidth = (originalWidth * maxHeight) / originalHeight;
                }
                _scaledPageWidth = maxWidth;
                _scaledPageHeight = maxHeight;
            }
            else
            {
                // With fitPage, the aspect ratio is kept. A page smaller than both limits keeps
                // its size. A wide page fills the width first and a tall or square page fills the
                // height first, and each falls back to the other limit if it overflows. Example:
                // 1200 by 600 into 1000 by 800 gives 1000 by 500.
                float scaledWidth = 0;
                float scaledHeight = 0;
                float aspectRatio = originalWidth / originalHeight;
                if (maxHeight > 0 && maxWidth > 0)
                {
                    if ((originalWidth < maxWidth) && (originalHeight < maxHeight))
                    {
                        scaledWidth = originalWidth;
                        scaledHeight = originalHeight;
                    }
                    else if (aspectRatio > 1)
                    {
                        scaledWidth = maxWidth;
                        scaledHeight = scaledWidth / aspectRatio;
                        if (scaledHeight > maxHeight)
                        {
                            scaledHeight = maxHeight;
                            scaledWidth = scaledHeight * aspectRatio;
                        }
                    }
                    else
                    {
                        scaledHeight = maxHeight;
                        // With FitAllColumnsOnOnePage, a tall page takes the full maxWidth instead
                        // of its height times the aspect ratio, so its width and height are no
                        // longer in proportion.
                        scaledWidth = _excelToPdfSettings.LayoutOptions == LayoutOptions.FitAllColumnsOnOnePage ? maxWidth : scaledHeight * aspectRatio;
                        if (scaledWidth > maxWidth)
                        {
                            scaledWidth = maxWidth;
                            scaledHeight = scaledWidth / aspectRatio;
                        }
                    }
                }
                else if (maxHeight == 0 && originalWidth > maxWidth)
                {
                    scaledWidth = maxWidth;
                    scaledHeight = scaledWidth / aspectRatio;
                    scaledWidth = (int)(scaledHeight * aspectRatio);
                }
                else if (maxWidth == 0 && originalHeight >= maxHeight)
                {
                    scaledHeight = maxHeight;
                    scaledWidth = scaledHeight * aspectRatio;
                }
                else
                {
                    scaledWidth = originalWidth;
                    scaledHeight = originalHeight;
                }
                _scaledPageWidth = scaledWidth;
                _scaledPageHeight = scaledHeight;
            }
        }

        private void GetScaledHFPage(float originalWidth, float originalHeight, float maxWidth, float maxHeight, bool fitPage)
        {
            if (!fitPage)
            {
                if (originalWidth <= maxWidth)
                    maxWidth = originalWidth;
                if ((originalHeight * maxWidth) / originalWidth > maxHeight)
                {
                    maxWidth = (originalWidth * maxHeight) / originalHeight;
                }
            }
            else
            {
                float scaledWidth;
                float scaledHeight;
                float aspectRatio = originalWidth / originalHeight;
                if (maxHeight > 0 && maxWidth > 0)
                {
                    if ((originalWidth < maxWidth) && (originalHeight < maxHeight))
                    {
                        scaledWidth = originalWidth;
                        scaledHeight = originalHeight;
                    }
                    else if (aspectRatio > 1)
                    {
                        scaledWidth = maxWidth;
                        scaledHeight = (int)(scaledWidth / aspectRatio);
                        if (scaledHeight > maxHeight)
                        {
                            return;
                        }
                    }
                    else
                    {
                        scaledHeight = maxHeight;
                        scaledWidth = (int)(scaledHeight * aspectRatio);
                        if (scaledWidth > maxWidth)
                        {
                            scaledHeight = (int)(scaledWidth / aspectRatio);
                        }
                    }
                }
                else if (maxHeight == 0 && originalWidth > maxWidth)
                {
                    scaledWidth = maxWidth;
                    scaledHeight = (int)(scaledWidth / aspectRatio);
                }
                else if (maxWidth == 0 && originalHeight >= maxHeight)
                {
                    scaledHeight = maxHeight;
                    scaledWidth = (int)(scaledHeight * aspectRatio);
                }
            }
        }

        /// <summary>
        /// Scales a picture to fit the limits, which are compared directly with its pixel width and
        /// height, keeping the aspect ratio with integer truncation. Example: 400 by 200 into 300
        /// by 300 gives 300 by 150. A picture smaller than both limits is returned itself, not
        /// copied.
        /// </summary>
        private Image GetScaledPicture(Image originalImage, int maxWidth, int maxHeight)
        {
            int scaledWidth;
            int scaledHeight;
            float actualWidth = Pdf_UnitConverter.ConvertFromPixels(originalImage.Width, PdfGraphicsUnit.Point);
            float actualHeight = Pdf_UnitConverter.ConvertFromPixels(originalImage.Height, PdfGraphicsUnit.Point);
            float aspectRatio = originalImage.Width / (float)originalImage.Height;
            if (maxHeight > 0 && maxWidth > 0)
            {
                if ((originalImage.Width < maxWidth) && (originalImage.Height < maxHeight))
                {
                    return originalImage;
                }
                else if (aspectRatio > 1)
                {
                    scaledWidth = maxWidth;
                    scaledHeight = (int)(scaledWidth / aspectRatio);
                    if (scaledHeight > maxHeight)
                    {
                        scaledHeight = maxHeight;
                        scaledWidth = (int)(scaledHeight * aspectRatio);
                    }
                }
                else
                {
                    scaledHeight = maxHeight;
                    scaledWidth = (int)(scaledHeight * aspectRatio);
                    if (scaledWidth > maxWidth)
                    {
                        scaledWidth = maxWidth;
                        scaledHeight = (int)(scaledWidth / aspectRatio);
                    }
                }
            }
            else if (maxHeight == 0 && originalImage.Width > maxWidth)
            {
                scaledWidth = maxWidth;
                scaledHeight = (int)(scaledWidth / aspectRatio);
            }
            else if (maxWidth == 0 && originalImage.Height > maxHeight)
            {
                scaledHeight = maxHeight;
                scaledWidth = (int)(scaledHeight * aspectRatio);
            }
            else
            {
                return GetResizedImage(originalImage, (int)actualWidth, (int)actualHeight);
            }
            return GetResizedImage(originalImage, scaledWidth, scaledHeight);
        }

        /// <summary>
        /// Sets the ref limits to the picture's size in points in two cases: when the picture is
        /// smaller than both limits, and when no limit applies, with truncation to whole numbers
        /// only in the second case. In every other case, including when the proportional size would
        /// overflow, the limits come back as they were passed.
        /// </summary>
        private void GetScaledPictureWidthHeight(Image originalImage, ref float maxWidth, ref float maxHeight)
        {
            float actualWidth = Pdf_UnitConverter.ConvertFromPixels(originalImage.Width, PdfGraphicsUnit.Point);
            float actualHeight = Pdf_UnitConverter.ConvertFromPixels(originalImage.Height, PdfGraphicsUnit.Point);
            float aspectRatio = originalImage.Width / (float)originalImage.Height;
            if (maxHeight > 0 && maxWidth > 0)
            {
                if ((originalImage.Width < maxWidth) && (originalImage.Height < maxHeight))
                {
                    maxWidth = actualWidth;
                    maxHeight = actualHeight;
                    return;
                }
                else if (aspectRatio > 1)
                {
                    if ((int)(maxWidth / aspectRatio) > maxHeight)
                    {
                        return;
                    }
                }
                else
                {
                    if ((int)(maxHeight * aspectRatio) > maxWidth)
                    {
                        return;
                    }
                }
            }
            else if (maxHeight == 0 && originalImage.Width > maxWidth)
            {
                return;
            }
            else if (maxWidth == 0 && originalImage.Height > maxHeight)
            {
                return;
            }
            else
            {
                maxWidth = (int)(actualWidth);
                maxHeight = (int)(actualHeight);
                return;
            }
        }

        /// <summary>
        /// Returns the index just after the next double quote found after currentIndex, or 0 when
        /// there is none. Example: for the characters a, quote, b, quote and currentIndex 1, the
        /// quote at 3 gives 4.
        /// </summary>
        private int GetNextIndex(char ch, int currentIndex, List<char> charList)
        {
            for (int i = currentIndex + 1, Len = charList.Count; i < Len; i++)
            {
                if (charList[i] == '"')
                    return i + 1;
            }
            return 0;
        }

        /// <summary>
        /// Returns the width given to the section named by align in a header or footer, based on
        /// which other sections exist. Example: with Left enumerated before Right, align "Left",
        /// temps {Left: 120 wide, Right: 80 wide} and dividedWidth 100. Left sets left = 100 and
        /// currentWidth = 120. Right then gives centerWidth = 100, plus 100 because there is no
        /// Center, and nothing more because Right exists, so the result is 200. If align matches no
        /// key, the result is left, which is 0.
        /// </summary>
        private float GetSortedWidth(string align, Dictionary<string, PdfTemplate> temps, float dividedWidth)
        {
            float left = 0;
            Alignment current = Alignment.None;
            float currentWidth = 0;
            float centerCount = 0;
            float centerWidth = 0;
            float rightWidth = 0;
            foreach (var entry in temps)
            {
                // Each key must be the name of an Alignment member, because Enum.Parse throws
                // ArgumentException for any other text. Only the entry whose key equals align sets
                // left, current and currentWidth. Entries enumerated before it see Alignment.None
                // and add nothing, so the result depends on the dictionary's enumeration order.
                Alignment keyAlign = (Alignment)Enum.Parse(typeof(Alignment), entry.Key);
                if (entry.Key == align)
                {
                    left += dividedWidth;
                    current = keyAlign;
                    currentWidth = entry.Value.Width;
                }
                else
                {
                    PdfTemplate template = null;
                    // When the matched section is Left, each later entry recomputes centerWidth
                    // from left. It adds one dividedWidth if there is no Center section, and a
                    // second one if the Left template is wider than left and there is no Right
                    // section. Every later entry computes the same value, since it depends only on
                    // temps, left and currentWidth.
                    if (current == Alignment.Left)
                    {
                        centerWidth = left;
                        if (!temps.TryGetValue("Center", out template))
                        {
                            centerWidth += dividedWidth;
                            if (left < currentWidth)
                            {
                                if (!temps.TryGetValue("Right", out template))
                                {
                                    centerWidth += dividedWidth;
                                }
                            }
                        }
                    }
                    else if (current == Alignment.Center)
                    {
                        // When the matched section is Center, centerWidth is still 0, because only
                        // the Left case sets it. Example: align Center, temps {Center, Left, Right
                        // 70 wide} and dividedWidth 100 give 100 + 100 + 70 = 270.
                        rightWidth = left;
                        if (!temps.TryGetValue("Left", out template))
                        {
                            rightWidth += dividedWidth;
                        }
                        else
                        {
                            if (centerWidth < dividedWidth)
                                rightWidth += (dividedWidth - centerWidth);
                        }
                        if (!temps.TryGetValue("Right", out template))
                        {
                            rightWidth += dividedWidth;
                        }
                        else
                        {
                            rightWidth += template.Width;
                        }
                    }
                    else if (current == Alignment.Right)
                    {
                        // When the matched section is Right, rightWidth is still 0, because only
                        // the Center case sets it. Example: align Right, temps {Right, Center} and
                        // dividedWidth 100 give 100 + 100 = 200.
                        centerCount = left;
                        if (!temps.TryGetValue("Center", out template))
                        {
                            centerCount += dividedWidth;
                            if (left < currentWidth)
                            {
                                if (!temps.TryGetValue("Right", out template))
                                {
                                    centerCount += dividedWidth;
                                }
                            }
                        }
                        else
                        {
                            if (rightWidth < dividedWidth)
                                centerCount += (dividedWidth - rightWidth);
                        }
                    }
                }
            }

            // If the matched entry is enumerated last, no later entry runs, so the Left, Center or
            // Right result is still 0.
            if (current == Alignment.Left)
            {
                return centerWidth;
            }
            else if (current == Alignment.Right)
            {
                return centerCount;
            }
            else if (current == Alignment.Center)
            {
                return rightWidth;
            }
            else
                return left;
        }
        #endregion
    }
}
