/*
 * Draws Excel form controls (combo box, check box and option button) as small vector glyphs on PDF
 * graphics, and lays out the text of auto shapes, text boxes, comments and those controls. Each
 * glyph method builds PdfPath figures, writes fill and line settings onto the control's own shape
 * object, and hands both to DrawShapeFillAndLine, sometimes twice so that a second figure is
 * painted over the first. DrawShapeRTFText works out the text rectangle in the shared
 * _currentCellRect field and the string format in the _pdfTextformat field. It then gathers the
 * lines and fonts and passes them to DrawRTFText. For text-bearing shapes it uses
 * UpdateShapeBoundsToLayoutTextBody to turn the raw bounds into a margin-reduced layout box.
 */
using System;
using System.Collections.Generic;
using Syncfusion.Drawing;
using Syncfusion.Pdf.Graphics;
using Syncfusion.XlsIO;
using PdfBrush = Syncfusion.Pdf.Graphics.PdfBrush;
using PdfGraphics = Syncfusion.Pdf.Graphics.PdfGraphics;
using PdfPath = Syncfusion.Pdf.Graphics.PdfPath;
using PdfPen = Syncfusion.Pdf.Graphics.PdfPen;
using PdfSolidBrush = Syncfusion.Pdf.Graphics.PdfSolidBrush;
using PdfStringFormat = Syncfusion.Pdf.Graphics.PdfStringFormat;
using Syncfusion.XlsIO.Implementation.Shapes;
using Syncfusion.XlsIO.Implementation;

namespace Syncfusion.XlsIORenderer
{
    /// <summary>
    /// Converter class to convert XlsIO to Pdf
    /// </summary>
    partial class ExcelToPdfConverter : IDisposable
    {
        /// <summary>
        /// Draws the combo box's drop-down button and its arrow.
        /// </summary>
        /// <param name="rect"></param>
        /// <param name="comboBox"></param>
        /// <param name="pdfPath"></param>
        /// <param name="graphics"></param>
        /// <param name="buttonRect"></param>
        /// <param name="pdfBrush"></param>
        /// <param name="comboBoxPen"></param>
        /// <param name="firstRow"></param>
        /// <param name="firstColumn"></param>
        /// <param name="lastRow"></param>
        /// <param name="lastColumn"></param>
        /// <param name="startX"></param>
        /// <param name="startY"></param>
#pragma warning disable
        private void DrawComboBox(RectangleF rect, ComboBoxShapeImpl comboBox, PdfPath pdfPath, PdfBrush pdfBrush, out PdfPen comboBoxPen, PdfGraphics graphics, out RectangleF buttonRect, int firstRow, int firstColumn,
                                     int lastRow, int lastColumn, float startX, float startY)
        {
            // Two separate paths are used so the button rectangle and the arrow can be drawn with
            // different pens and fill colors in two calls.
            PdfPath buttonPath = new PdfPath();
            PdfPath arrowPath = new PdfPath();
            // pdfBrush is a by-value parameter, so replacing it here does not change the caller's
            // brush; only the pen built from it is handed back through comboBoxPen.
            pdfBrush = new PdfSolidBrush(Color.FromArgb(0xAC, 0xAC, 0xAC));
            comboBoxPen = new PdfPen(pdfBrush, 0.4f);
            // These assignments write the combo box's own fill settings, which
            // DrawShapeFillAndLine receives along with the path; the light fore color applies to
            // the button only, because it is switched to black before the arrow is drawn.
            comboBox.Fill.Visible = true;
            comboBox.Fill.ForeColor = Color.FromArgb(0XE0, 0XE0, 0XE0);
            PointF arrowTip, arrowBaseLeft, arrowBaseRight;
            float buttonWidth;
            float buttonX, buttonY = rect.Y;
            // A wider-than-tall control gets a square button on its right edge: for rect X=0,
            // W=100, H=20 the button is 20x20 at X=80. A control that is square or taller than
            // wide gets a button covering the whole rect.
            if (rect.Height < rect.Width)
            {
                buttonX = rect.X + rect.Width - rect.Height;
                buttonWidth = rect.Height;
                buttonRect = new RectangleF(buttonX, buttonY, rect.Height, rect.Height);
            }
            else
            {
                buttonX = rect.X;
                buttonWidth = rect.Width;
                buttonRect = new RectangleF(buttonX, buttonY, rect.Width, rect.Height);
            }
            buttonPath.AddRectangle(buttonRect);
            // The button is drawn before the arrow so the arrow lands on top of the filled button.
            DrawShapeFillAndLine(buttonPath, comboBox, comboBoxPen, graphics, buttonRect, firstRow, firstColumn, lastRow, lastColumn, startX, startY);
            // The tip sits at the horizontal center, and the base sits a quarter of the button
            // width in from each side. For a 20x20 button the offset is (20 - 5 + 0.1) / 2 = 7.55,
            // so the base runs from X+5 to X+15 at Y+7.55 and the tip is at (X+10, Y+12.45): a
            // downward-pointing triangle.
            arrowTip = new PointF(buttonRect.X + buttonWidth / 2, buttonRect.Y + buttonRect.Height - (buttonRect.Height - buttonWidth / 4 + 0.1f) / 2);
            arrowBaseLeft = new PointF(buttonRect.X + buttonWidth / 4, buttonRect.Y + (buttonRect.Height - buttonWidth / 4 + 0.1f) / 2);
            arrowBaseRight = new PointF(buttonRect.X + 3 * buttonWidth / 4, buttonRect.Y + (buttonRect.Height - buttonWidth / 4 + 0.1f) / 2);
            PointF[] arrowPoints = new PointF[3] { arrowTip, arrowBaseLeft, arrowBaseRight };
            arrowPath.AddPolygon(arrowPoints);
            // The arrow's pen is built from a Color.Empty brush with width 0.2, and the fill fore
            // color is set to black before the second draw call.
            pdfBrush = new PdfSolidBrush(Color.Empty);
            comboBoxPen = new PdfPen(pdfBrush, 0.2f);
            comboBox.Fill.ForeColor = ColorExtension.Black;
            DrawShapeFillAndLine(arrowPath, comboBox, comboBoxPen, graphics, buttonRect, firstRow, firstColumn, lastRow, lastColumn, startX, startY);
        }

        /// <summary>
        /// Draws the check box glyph, with its tick when checked.
        /// </summary>
        /// <param name="rect"></param>
        /// <param name="checkBox"></param>
        /// <param name="pdfPath"></param>
        /// <param name="graphics"></param>
        /// <param name="pdfBrush"></param>
        /// <param name="checkBoxPen"></param>
        /// <param name="firstRow"></param>
        /// <param name="firstColumn"></param>
        /// <param name="lastRow"></param>
        /// <param name="lastColumn"></param>
        /// <param name="startX"></param>
        /// <param name="startY"></param>
        private void DrawCheckBox(RectangleF rect, CheckBoxShapeImpl checkBox, PdfPath pdfPath, PdfBrush pdfBrush, out PdfPen checkBoxPen, PdfGraphics graphics, int firstRow, int firstColumn,
                                      int lastRow, int lastColumn, float startX, float startY)
        {
            // Unlike DrawComboBox, the pen here is built from the caller's pdfBrush rather than a
            // brush made in this method.
            PdfPath boxPath = new PdfPath();
            checkBoxPen = new PdfPen(pdfBrush, 0.4f);
            checkBox.Fill.Visible = true;
            checkBox.Fill.ForeColor = ColorExtension.White;
            checkBox.Line.Visible = true;
            // The box is a fixed 6x6 square, 2.7 in from the left edge and vertically centered.
            // For rect Y=0, H=20, y1 = 10 - 3 = 7, so the box spans Y 7 to 13 whatever the
            // control's size.
            float x1 = rect.X + 2.7f;
            float y1 = rect.Y + rect.Height / 2 - 3f;
            RectangleF boxRect = new RectangleF(x1, y1, 6f, 6f);
            boxPath.AddRectangle(boxRect);
            // The first call paints the empty white box; the second call below repaints the same
            // path, which by then may also carry the tick.
            DrawShapeFillAndLine(boxPath, checkBox, checkBoxPen, graphics, boxRect, firstRow, firstColumn, lastRow, lastColumn, startX, startY);
            if (checkBox.CheckState == ExcelCheckState.Checked)
            {
                // The tick's origin is nudged by 0.4 and 0.3 inside the box. Both segments are
                // added to boxPath, which still holds the rectangle, so the second draw call
                // renders box and tick together.
                x1 += 0.4f;
                y1 += 0.3f;
                // The first segment starts ScriptFactor to the right of the shifted origin and
                // descends to (x1+2.2, y1+4); the second rises from there to (x1+4, y1+1.4),
                // forming the check mark.
                boxPath.AddLine(x1 + ScriptFactor, y1 + 3f, x1 + 2.2f, y1 + 4f);
                boxPath.AddLine(x1 + 2.2f, y1 + 4f, x1 + 4f, y1 + 1.4f);
            }
            // A mixed state adds no tick; the box is instead repainted with a dark gray fill by
            // the second draw call.
            if (checkBox.CheckState == ExcelCheckState.Mixed)
            {
                checkBox.Fill.ForeColor = ColorExtension.DarkGray;
            }
            // For an unchecked box this call repeats the first one with the same white fill and
            // rectangle.
            DrawShapeFillAndLine(boxPath, checkBox, checkBoxPen, graphics, boxRect, firstRow, firstColumn, lastRow, lastColumn, startX, startY);
        }

        /// <summary>
        /// Draws the option button circle, with its dot when checked.
        /// </summary>
        /// <param name="rect"></param>
        /// <param name="optionButton"></param>
        /// <param name="pdfPath"></param>
        /// <param name="graphics"></param>
        /// <param name="pdfBrush"></param>
        /// <param name="circlePen"></param>
        /// <param name="dotPen"></param>
        /// <param name="firstRow"></param>
        /// <param name="firstColumn"></param>
        /// <param name="lastRow"></param>
        /// <param name="lastColumn"></param>
        /// <param name="startX"></param>
        /// <param name="startY"></param>
        private void DrawOptionButton(RectangleF rect, OptionButtonShapeImpl optionButton, PdfPath pdfPath, PdfBrush pdfBrush, out PdfPen circlePen,
                                         out PdfPen dotPen, PdfGraphics graphics, int firstRow, int firstColumn, int lastRow, int lastColumn, float startX, float startY)
        {
            PdfPath circlePath = new PdfPath();
            PdfPath dotPath = new PdfPath();
            // Both pens share the caller's brush and a 0.4 width; they are returned separately so
            // the caller receives the pen used for each part.
            circlePen = new PdfPen(pdfBrush, 0.4f);
            dotPen = new PdfPen(pdfBrush, 0.4f);
            optionButton.Fill.Visible = true;
            optionButton.Fill.ForeColor = ColorExtension.White;
            optionButton.Line.Visible = true;
            // The 5.8 circle starts 3 in from the left and is vertically centered (Y + H/2 - 2.9).
            // The dot rect is inset 1.1 on every side, and 1.1 + 3.6 + 1.1 = 5.8, so the dot is
            // concentric with the circle.
            float x1 = rect.X + 3f;
            float y1 = rect.Y + rect.Height / 2 - 2.9f;
            RectangleF circleRect = new RectangleF(x1, y1, 5.8f, 5.8f);
            RectangleF dotRect = new RectangleF(x1 + 1.1f, y1 + 1.1f, 3.6f, 3.6f);
            circlePath.AddEllipse(circleRect);
            // The circle is drawn with the white fill before any state check, so an unchecked
            // button still shows its empty circle.
            DrawShapeFillAndLine(circlePath, optionButton, circlePen, graphics, circleRect, firstRow, firstColumn, lastRow, lastColumn, startX, startY);
            if (optionButton.CheckState == ExcelCheckState.Checked)
            {
                // Only a checked button gets the dot figure, and the fill switches to black before
                // the dot path is drawn.
                dotPath.AddEllipse(dotRect);
                optionButton.Fill.ForeColor = ColorExtension.Black;
            }
            // When the button is unchecked, dotPath has no figures. After a checked button the
            // shape keeps a black fill.
            DrawShapeFillAndLine(dotPath, optionButton, dotPen, graphics, dotRect, firstRow, firstColumn, lastRow, lastColumn, startX, startY);
        }

        /// <summary>
        /// Hepger method to check if the shape is of type line.
        /// </summary>
        /// <param name="shape">Instance of shape object.</param>
        /// <returns>True if shape is line.</returns>
        private bool IsLine(ShapeImpl shape)
        {
            // Returns false for every shape, whatever its type.
            return false;
        }

        /// <summary>
        /// Helper method to Draw the customized shape text.
        /// </summary>
        /// <param name="richText">It represents the text value.</param>
        /// <param name="shape">It represents the shape.</param>
        /// <param name="rect">It represents bounds of the shape.</param>
        /// <param name="graphics">Pdf Grahics instance.</param>
        private void DrawShapeRTFText(IRichTextString richText, ShapeImpl shape, RectangleF rect, PdfGraphics graphics)
        {
            // Defaults used when no shape property overrides them: wrap on, no vertical or
            // horizontal overflow. isShapeToBeSkip is only read at the final draw check.
            bool wrapText = true, overflowShape = false;
            bool leftRightOverflowShape = false, isShapeToBeSkip = false;
            List<IFont> fonts = new List<IFont>();
            List<string> textLines = new List<string>();
            PdfStringFormat pdfStringFormat = new PdfStringFormat();
            OptionButtonShapeImpl optionButton = shape as OptionButtonShapeImpl;
            ComboBoxShapeImpl comboBox = shape as ComboBoxShapeImpl;
            CheckBoxShapeImpl checkBox = shape as CheckBoxShapeImpl;
            // The workbook is cast on every call; the cast field is used later for GetDrawString.
            _workBookImpl = (WorkbookImpl)_workBook;
            IFont font;
            // Form controls are always processed so their caption or selected value is drawn; any
            // other shape is skipped entirely when its rich text is null or empty. The type checks
            // come first, so richText.Text is not read for controls.
            if (shape is OptionButtonShapeImpl || shape is ComboBoxShapeImpl || checkBox != null || !string.IsNullOrEmpty(richText.Text))
            {
                _currentCellRect = GetBoundsToLayoutShapeTextBody(shape as AutoShapeImpl, rect);
                if (optionButton != null || shape is CheckBoxShapeImpl)
                {
                    // Check boxes and option buttons move their text 12.8 to the right, past the
                    // glyph drawn at the left, but their width shrinks by only 6.8.
                    _currentCellRect.X += 12.8f;
                    _currentCellRect.Width -= 6.8f;
                }
                if (comboBox != null)
                {
                    _currentCellRect.X += ScriptFactor;
                    _currentCellRect.Width -= ScriptFactor;
                }
                // This branch handles text-bearing shapes (auto shapes, text boxes, comments); the
                // else branch handles the three form controls with a fixed default font.
                if (!(shape is OptionButtonShapeImpl) && !(shape is ComboBoxShapeImpl) && checkBox == null)
                {
                    UpdateShapeBoundsToLayoutTextBody(ref _currentCellRect, rect, shape);
                    if (shape is TextBoxShapeImpl)
                    {
                        // Parse the text rotation angle value to direction value.
                        var textRotation = ((shape as TextBoxShapeImpl).TextRotation);
                        string textRotationValue = textRotation.ToString();
                        (shape as TextBoxShapeImpl).TextBodyPropertiesHolder.TextDirection = Drawing.Helper.SetTextDirection(textRotationValue);
                    }
                    // The direction comes from the text frame for auto shapes and from the
                    // body-properties holder for comments and text boxes; a text box's holder was
                    // just set from its TextRotation. Any other shape type counts as Horizontal.
                    TextDirection textDirection = shape is AutoShapeImpl ? shape.TextFrame.TextDirection : shape is CommentShapeImpl ? (shape as CommentShapeImpl).TextBodyPropertiesHolder.TextDirection : shape is TextBoxShapeImpl ? (shape as TextBoxShapeImpl).TextBodyPropertiesHolder.TextDirection : TextDirection.Horizontal;
                    // For text rotated 90 or 270 degrees the layout box's width and height are
                    // swapped, so lines wrap along the rotated axis: a 100x40 box becomes 40x100.
                    if (textDirection == TextDirection.RotateAllText90 || textDirection == TextDirection.RotateAllText270)
                    {
                        var width = _currentCellRect.Width;
                        _currentCellRect.Width = _currentCellRect.Height;
                        _currentCellRect.Height = width;
                    }
                    float shapeRotationAngle = shape.ShapeRotation;
                    // The shape's own rotation is applied to graphics and the text direction
                    // rotation is set up here, both before any text is drawn by DrawRTFText at the
                    // end.
                    ApplyRotation(shape, rect, shapeRotationAngle, graphics);
                    RotateText(_currentCellRect, textDirection);
                    // The font of the first character run is the one checked for a usable PDF
                    // TrueType font below.
                    font = richText.GetFont(0);
                    pdfStringFormat.ComplexScript = _excelToPdfSettings.AutoDetectComplexScript;
                    pdfStringFormat.Alignment = GetTextAlignmentFromShape(shape);
                    // Fonts are embedded when the settings ask for it or when the text contains
                    // any non-ASCII character. UTF-8 uses one byte per char only for ASCII, so
                    // "abc" gives 3 bytes for 3 chars, while "é" gives 2 bytes for 1 char.
                    var embedFonts = _excelToPdfSettings.EmbedFonts
                        || System.Text.Encoding.UTF8.GetByteCount(richText.Text) != richText.Text.Length;
                    // When no PDF TrueType font can be obtained for the first run's font, the
                    // method returns and no text is drawn for this shape.
                    if (GetPdfTrueTypeFont(GetFont(font, font.FontName, (int)font.Size), embedFonts) == null)
                        return;
                    pdfStringFormat.LineAlignment = GetVerticalAlignmentFromShape(shape);
                    // Only a positive rotation angle for the direction triggers the alignment
                    // adjustment; horizontal text keeps the alignments set above.
                    if (GetRotationAngle(textDirection) > 0)
                        UpdatePdfAlignment(pdfStringFormat, (int)GetRotationAngle(textDirection), shape);
                    // The format is stored in the _pdfTextformat field rather than passed to
                    // DrawRTFText, so it must be fully configured before that call.
                    _pdfTextformat = pdfStringFormat;
                    _pdfTextformat.RightToLeft = CheckForArabicOrHebrew(richText.Text);
                    if (_pdfTextformat.RightToLeft)
                    {
                        _pdfTextformat.TextDirection = PdfTextDirection.RightToLeft;
                    }
                    // GetDrawString returns the strings to draw and, through the out parameter,
                    // replaces the fonts list created at the start with the fonts for those
                    // strings.
                    textLines = _workBookImpl.GetDrawString(richText.Text, richText as RichTextString, out fonts, richText.GetFont(0));
                    // A trailing "\n" entry is dropped so the final newline does not add an empty
                    // line; a list holding only "\n" is kept as it is.
                    if (textLines.Count > 1 && textLines[textLines.Count - 1].Equals("\n"))
                    {
                        textLines.RemoveAt(textLines.Count - 1);
                    }
                    if (shape is AutoShapeImpl)
                    {
                        // For each font that FontColorNeedsUpdation flags, the list entry is
                        // replaced by a clone whose RGBColor is the shape's default "fontRef"
                        // color. A FontWrapper is rebuilt around a clone of its inner font; any
                        // other entry is treated as a FontImpl.
                        for (int i = 0; i < fonts.Count; i++)
                        {
                            if (FontColorNeedsUpdation(fonts[i]))
                            {
                                FontWrapper wrapper = fonts[i] as FontWrapper;
                                if (wrapper != null)
                                {
                                    wrapper = new FontWrapper(wrapper.Font.Clone(wrapper), false, false);
                                    wrapper.RGBColor = shape.GetDefaultColor(PreservedFlag.FontStyle, "fontRef");
                                    fonts[i] = wrapper;
                                }
                                else
                                {
                                    FontImpl fontImpl = (fonts[i] as FontImpl).Clone() as FontImpl;
                                    fontImpl.RGBColor = shape.GetDefaultColor(PreservedFlag.FontStyle, "fontRef");
                                    fonts[i] = fontImpl;
                                }
                            }
                        }
                    }
                    if (shape is CommentShapeImpl)
                    {
                        for (int i = 0; i < fonts.Count; i++)
                        {
                            //Color not available in text ,we need get color from default wise
                            if (fonts[i].Color == ExcelKnownColors.Black_2)
                            {
                                FontWrapper wrapper = fonts[i] as FontWrapper;
                                if (wrapper != null)
                                {
                                    wrapper = new FontWrapper(wrapper.Font.Clone(wrapper), false, false);
                                    wrapper.RGBColor = shape.GetDefaultColor(PreservedFlag.FontStyle, "fontRef");
                                    fonts[i] = wrapper;
                                }
                                else
                                {
                                    FontImpl fontImpl = (fonts[i] as FontImpl).Clone() as FontImpl;
                                    fontImpl.RGBColor = shape.GetDefaultColor(PreservedFlag.FontStyle, "fontRef");
                                    fonts[i] = fontImpl;
                                }
                            }
                        }
                    }
                    if (shape is AutoShapeImpl)
                    {
                        // Wrap and overflow flags come from the text frame's body properties; when
                        // the frame or its properties are null, the defaults set at the top stay
                        // in force.
                        AutoShapeImpl autoShape = shape as AutoShapeImpl;
                        if (autoShape.TextFrameInternal != null && autoShape.TextFrameInternal.TextBodyProperties != null)
                        {
                            wrapText = autoShape.TextFrameInternal.TextBodyProperties.WrapTextInShape;
                            if (autoShape.TextFrameInternal.TextBodyProperties.TextVertOverflowType == TextVertOverflowType.Overflow)
                                overflowShape = true;
                            if (autoShape.TextFrameInternal.TextBodyProperties.TextHorzOverflowType == TextHorzOverflowType.Overflow)
                                leftRightOverflowShape = true;
                        }
                    }
                    else
                    {
                        // TextBoxShapeBase doesn't contain WrapTextInShape property, Instead we have to collect this property from UnknownBodyProerties.
                        string wrapValue = string.Empty;
                        // Text boxes and comments read the same flags from raw body attributes:
                        // "wrap" equal to "none" turns wrapping off, and "overflow" in
                        // "vertOverflow" or "horzOverflow" enables that overflow. Missing keys or
                        // other values keep the defaults.
                        TextBoxShapeBase textBoxShape = shape as TextBoxShapeBase;
                        if (textBoxShape.UnknownBodyProperties != null)
                        {
                            textBoxShape.UnknownBodyProperties.TryGetValue("wrap", out wrapValue);
                            if (wrapValue == "none")
                                wrapText = false;
                            textBoxShape.UnknownBodyProperties.TryGetValue("vertOverflow", out wrapValue);
                            if (wrapValue == "overflow")
                                overflowShape = true;
                            textBoxShape.UnknownBodyProperties.TryGetValue("horzOverflow", out wrapValue);
                            if (wrapValue == "overflow")
                                leftRightOverflowShape = true;
                        }
                    }
                }
                else
                {
                    // A control contributes one line: the caption for option buttons and check
                    // boxes, the selected value for a combo box. Combo box text is never wrapped.
                    if (optionButton != null)
                        textLines.Add(optionButton.Text);
                    else if (checkBox != null)
                        textLines.Add(checkBox.Text);
                    else
                    {
                        textLines.Add(comboBox.SelectedValue);
                        wrapText = false;
                    }
                    pdfStringFormat.ComplexScript = _excelToPdfSettings.AutoDetectComplexScript;
                    pdfStringFormat.Alignment = GetTextAlignmentFromShape(shape);
                    pdfStringFormat.LineAlignment = GetVerticalAlignmentFromShape(shape);
                    _pdfTextformat = pdfStringFormat;
                    //Setting default font directly
                    if (style == null)
                    {
                        // The default style is created only while the style field is null, so
                        // later controls reuse the same black 8-point Segoe UI style rather than
                        // adding another one to the workbook.
                        style = _workBook.Styles.Add("NewStyle");
                        style.Color = Color.Black;
                        style.Font.FontName = "Segoe UI";
                        //Excel default font size value.
                        style.Font.Size = 8;
                    }
                    font = style.Font;
                    fonts.Add(font);
                }
#pragma warning restore    
                // The same rectangle is passed as both bounds arguments, together with the fonts,
                // the lines and the wrap and overflow flags gathered above.
                if (isShapeToBeSkip == false)
                    DrawRTFText(_currentCellRect, _currentCellRect, graphics, fonts, textLines, true, wrapText, leftRightOverflowShape, overflowShape, false);
            }
        }

        /// <summary>
        /// Helper method to convert text anchor alignment according to the text rotation.<para></para>
        /// Rotation must set top to bottom in case the textdirection set as vertical in Excel.
        /// </summary>
        /// <param name="textDirection">Shape text direction</param>
        /// <param name="verticalAlignment">Shape vertical alignment</param>
        /// <param name="horizontalAlignment">Shape horizontal alignment</param>
        private bool GetVerticalAnchorPosition(TextDirection textDirection, Syncfusion.XlsIO.ExcelVerticalAlignment verticalAlignment, Syncfusion.XlsIO.ExcelHorizontalAlignment horizontalAlignment)
        {
            // Returns true only for the "centered" anchor variants. Horizontal text checks the
            // vertical alignment (TopCentered, MiddleCentered, BottomCentered). Rotated or stacked
            // text checks the horizontal alignment (LeftMiddle, CenterMiddle, RightMiddle). Every
            // other combination, including any other direction, returns false.
            switch (textDirection)
            {
                case TextDirection.Horizontal:
                    if (verticalAlignment == Syncfusion.XlsIO.ExcelVerticalAlignment.Top || verticalAlignment == Syncfusion.XlsIO.ExcelVerticalAlignment.Middle || verticalAlignment == Syncfusion.XlsIO.ExcelVerticalAlignment.Bottom)
                        return false;
                    else if (verticalAlignment == Syncfusion.XlsIO.ExcelVerticalAlignment.TopCentered || verticalAlignment == Syncfusion.XlsIO.ExcelVerticalAlignment.MiddleCentered || verticalAlignment == Syncfusion.XlsIO.ExcelVerticalAlignment.BottomCentered)
                        return true;
                    break;
                // Rotated and stacked directions share a case, since for them the horizontal
                // alignment value carries the anchor.
                case TextDirection.RotateAllText90:
                case TextDirection.StackedRightToLeft:
                    if (horizontalAlignment == Syncfusion.XlsIO.ExcelHorizontalAlignment.Left || horizontalAlignment == Syncfusion.XlsIO.ExcelHorizontalAlignment.Center || horizontalAlignment == Syncfusion.XlsIO.ExcelHorizontalAlignment.Right)
                        return false;
                    else if (horizontalAlignment == Syncfusion.XlsIO.ExcelHorizontalAlignment.LeftMiddle || horizontalAlignment == Syncfusion.XlsIO.ExcelHorizontalAlignment.CenterMiddle || horizontalAlignment == Syncfusion.XlsIO.ExcelHorizontalAlignment.RightMiddle)
                        return true;
                    break;
                case TextDirection.RotateAllText270:
                case TextDirection.StackedLeftToRight:
                    if (horizontalAlignment == Syncfusion.XlsIO.ExcelHorizontalAlignment.Left || horizontalAlignment == Syncfusion.XlsIO.ExcelHorizontalAlignment.Center || horizontalAlignment == Syncfusion.XlsIO.ExcelHorizontalAlignment.Right)
                        return false;
                    else if (horizontalAlignment == Syncfusion.XlsIO.ExcelHorizontalAlignment.LeftMiddle || horizontalAlignment == Syncfusion.XlsIO.ExcelHorizontalAlignment.CenterMiddle || horizontalAlignment == Syncfusion.XlsIO.ExcelHorizontalAlignment.RightMiddle)
                        return true;
                    break;
            }
            return false;
        }

        /// <summary>
        /// Helper method to update the shape bounds according to the text body offset value.
        /// </summary>
        /// <param name="layoutRect">Represent the actual bounds of the shape.</param>
        /// <param name="shapeBounds">Represent the layout bounds of the shape.</param>
        /// <param name="shape">Instance of the shape object.</param>
        private void UpdateShapeBoundsToLayoutTextBody(ref RectangleF layoutRect, RectangleF shapeBounds, ShapeImpl shape)
        {
            // Default margins used when no type-specific branch replaces them, for example for
            // shapes that are none of the three handled types.
            float tOffSetLeft = 7.2f, tOffSetRight = 7.2f, tOffSetTop = 3.6f, tOffSetBottom = 3.6f;
            if (shape is AutoShapeImpl)
            {
                //Update the layout bounds based on offset value
                layoutRect.Height -= layoutRect.Y;
                layoutRect.Y += shapeBounds.Y;
                layoutRect.Width -= layoutRect.X;
                layoutRect.X += shapeBounds.X;

                // Margins are taken from the text body properties only when the text frame is a
                // TextFrame; otherwise the defaults stay.
                TextFrame textFrame = shape.TextFrame as TextFrame;
                if (textFrame != null)
                {
                    tOffSetLeft = (float)textFrame.TextBodyProperties.LeftMarginPt;
                    tOffSetRight = (float)textFrame.TextBodyProperties.RightMarginPt;
                    tOffSetTop = (float)textFrame.TextBodyProperties.TopMarginPt;
                    tOffSetBottom = (float)textFrame.TextBodyProperties.BottomMarginPt;
                }
            }
            else if (shape is TextBoxShapeImpl)
            {
                tOffSetLeft = (float)(shape as TextBoxShapeImpl).TextBodyPropertiesHolder.LeftMarginPt;
                tOffSetRight = (float)(shape as TextBoxShapeImpl).TextBodyPropertiesHolder.RightMarginPt;
                tOffSetTop = (float)(shape as TextBoxShapeImpl).TextBodyPropertiesHolder.TopMarginPt;
                tOffSetBottom = (float)(shape as TextBoxShapeImpl).TextBodyPropertiesHolder.BottomMarginPt;
            }
            else if (shape is CommentShapeImpl)
            {
                // Comments use fixed margins of 2 left and right and none top and bottom, instead
                // of any stored values.
                tOffSetLeft = 2f;
                tOffSetRight = 2f;
                tOffSetTop = 0f;
                tOffSetBottom = 0f;
            }

            //Apply text body offsets to the layout bounds
            layoutRect.X += tOffSetLeft;
            // Continuing the example above with the default margins: X 212.2, Y 307.6, width 95 -
            // 14.4 = 80.6, height 46 - 7.2 = 38.8. Nothing clamps the result, so margins larger
            // than the box give a negative width or height.
            layoutRect.Y += tOffSetTop;
            layoutRect.Width -= (tOffSetLeft + tOffSetRight);
            layoutRect.Height -= (tOffSetTop + tOffSetBottom);
        }
    }
}
