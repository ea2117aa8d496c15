/*
 * Renders one worksheet shape onto a PDF page for the cell range being printed, either as vector
 * drawing or, for form controls and text boxes when form fields are enabled, as interactive PDF
 * form fields. DrawShape converts the range edges and the shape position into points. It checks
 * that the shape falls on this page and optionally wraps it in a Figure structure tag. It then
 * positions and rotates the shape rectangle and draws its fill, line, control glyphs and text.
 * IsLineShape keeps connector text from being drawn, and GetCommentPath uses Rotate to build a
 * comment's arrowhead and leader line. The methods share converter state such as _parentElement,
 * _commentCellPosition, _currentPage and _pdfDocument.
 */
using Syncfusion.Pdf;
using Syncfusion.Pdf.Graphics;
using Syncfusion.Pdf.Interactive;
using Syncfusion.Pdf.Security;
using Syncfusion.XlsIO;
using Syncfusion.XlsIO.Implementation;
using Syncfusion.XlsIO.Implementation.Shapes;
using System.Collections.Generic;
using System;
using Syncfusion.Drawing;
using Syncfusion.XlsIO.Implementation.Charts;
using Syncfusion.XlsIO.Implementation.XmlSerialization;
using Syncfusion.XlsIO.Implementation.Collections;
using Syncfusion.XlsIO.Implementation.PivotAnalysis;

namespace Syncfusion.XlsIORenderer
{
    internal partial class ExcelToPdfConverter : IDisposable
    {
        #region Private Methods

        /// <summary>
        /// Draw Shape with ranges.
        /// </summary>
        private void DrawShape(ShapeImpl shape, PdfGraphics graphics, int firstRow, int firstColumn, int lastRow, int lastColumn, float startX, float startY)
        {
            // Gets the position and size of each shape
            float left = Pdf_UnitConverter.ConvertFromPixels(ColumnWidthGetter.GetTotal(firstColumn - 1), PdfGraphicsUnit.Point);
            // GetTotal(firstRow - 1) is the pixel height of all rows above the range, so top is
            // the range's upper edge. GetTotal(lastRow) includes the last row, so bottom is its
            // lower edge. For example, with firstRow 1, top is GetTotal(0).
            float top = Pdf_UnitConverter.ConvertFromPixels(RowHeightGetter.GetTotal(firstRow - 1), PdfGraphicsUnit.Point);
            float right = Pdf_UnitConverter.ConvertFromPixels(ColumnWidthGetter.GetTotal(lastColumn), PdfGraphicsUnit.Point);
            float bottom = Pdf_UnitConverter.ConvertFromPixels(RowHeightGetter.GetTotal(lastRow), PdfGraphicsUnit.Point);

            //FDF-301802-Issue in Excel document to PDF conversion at the time of Auto Tag support
            if (!ExcelToPdfSettings.AutoTag || (left != 0 || top != 0))
            {
                // Subtracting the page start turns the sheet-absolute range edges into
                // page-relative ones. With AutoTag on and the range at the origin this is
                // deferred, and it is applied later only if the shape will actually be drawn.
                left = left - startX;
                top = top - startY;
            }
            // x and y keep the page-relative range origin; the right-to-left branch below
            // overwrites them with its own offsets.
            float x = left;
            float y = top;
            float height, width, posX, posY;

            if (shape.GroupFrame != null)
            {
                // Group frame offsets and sizes are stored in EMU and are converted to pixels
                // here, so posX, posY, width and height are in the same unit in both branches.
                posX = (float)Syncfusion.XlsIO.Implementation.ApplicationImpl.ConvertToPixels(shape.GroupFrame.OffsetX, MeasureUnits.EMU);
                posY = (float)Syncfusion.XlsIO.Implementation.ApplicationImpl.ConvertToPixels(shape.GroupFrame.OffsetY, MeasureUnits.EMU);
                width = (float)Syncfusion.XlsIO.Implementation.ApplicationImpl.ConvertToPixels(shape.GroupFrame.OffsetCX, MeasureUnits.EMU);
                height = (float)Syncfusion.XlsIO.Implementation.ApplicationImpl.ConvertToPixels(shape.GroupFrame.OffsetCY, MeasureUnits.EMU);
            }
            else
            {
                // The shape's own position and size are used as they are. The conversions below
                // treat them as pixels, like the group-frame values.
                posX = (float)shape.LeftDouble;
                posY = (float)shape.TopDouble;
                width = ((float)shape.WidthDouble);
                height = ((float)shape.HeightDouble);
            }

            /*Check Shape visibility*/
            if (shape.PrintWithSheet)
            {
                bool alignFromLeft;
                // CanDrawShape decides whether the shape belongs to this range. It also reports
                // alignFromLeft, which later lets a shape pass the horizontal check even when it
                // spans past the range.
                bool canDrawShape = CanDrawShape(firstRow, lastRow, firstColumn, lastColumn, shape, out alignFromLeft);
                //FDF-301802-Issue in Excel document to PDF conversion at the time of Auto Tag support
                if ((ExcelToPdfSettings.AutoTag && left == 0 && top == 0) && canDrawShape)
                {
                    // This is the page offset held back at the start for AutoTag output whose
                    // range starts at the origin.
                    left = left - startX;
                    top = top - startY;
                }
                //Apply shape as figure tag.
                if (ExcelToPdfSettings.AutoTag && canDrawShape)
                {
                    // Each drawable shape gets its own Figure element, parented to the "Sec"
                    // entry, which must already be in _parentElement.
                    PdfStructureElement figure = new PdfStructureElement(PdfTagType.Figure);
                    figure.Parent = _parentElement["Sec"];
                    PdfStructureElement previousFigure = null;
                    // Any earlier figure is dropped from the map, so the "Figure" key always
                    // refers to the figure for the shape now being drawn.
                    if (_parentElement.TryGetValue("Figure", out previousFigure))
                    {
                        _parentElement.Remove("Figure");
                    }
                    // Comments use their text as alternate text; every other shape uses its name.
                    if (shape is CommentShapeImpl)
                    {
                        figure.AlternateText = (shape as CommentShapeImpl).Text;
                    }
                    else
                    {
                        figure.AlternateText = shape.Name;
                    }
                    _parentElement.Add("Figure", figure);
                    // Content drawn from here on is marked as part of this figure until ReSetTag
                    // is called near the end of the method.
                    SetTag(figure, graphics);
                }
                if (canDrawShape)
                {
                    // Horizontal gate: the shape proceeds if it starts left of the page template
                    // width, or if it does not extend past both the first and last columns, or if
                    // CanDrawShape asked for left alignment.
                    if ((posX < _pdfPageTemplate.Width || (!(firstColumn > shape.LeftColumn && shape.RightColumn > lastColumn))) || alignFromLeft)
                    {
                        // To draw a shape that intersects the sheet size.
                        if ((Pdf_UnitConverter.ConvertFromPixels(posY * _scaledCellHeight, PdfGraphicsUnit.Point) <= bottom
                            && Pdf_UnitConverter.ConvertFromPixels((posY + height) * _scaledCellHeight, PdfGraphicsUnit.Point) >= top
                            && Pdf_UnitConverter.ConvertFromPixels(posX * _scaledCellWidth, PdfGraphicsUnit.Point) <= right
                            && Pdf_UnitConverter.ConvertFromPixels((posX + width) * _scaledCellWidth, PdfGraphicsUnit.Point) >= left)
                            || (Pdf_UnitConverter.ConvertFromPixels(posY * _scaledCellHeight, PdfGraphicsUnit.Point) <= _currentPage.Size.Height
                            && Pdf_UnitConverter.ConvertFromPixels(posX * _scaledCellWidth, PdfGraphicsUnit.Point) <= _currentPage.Size.Width))
                        {
                            // The rectangle is in sheet-absolute points, with the pixel position
                            // and size scaled by the cell scale factors. The test above accepts a
                            // shape that overlaps the range rectangle, or whose top-left corner
                            // lies within the current page size.
                            RectangleF rect = new RectangleF(Pdf_UnitConverter.ConvertFromPixels(posX * _scaledCellWidth, PdfGraphicsUnit.Point), Pdf_UnitConverter.ConvertFromPixels(posY * _scaledCellHeight, PdfGraphicsUnit.Point), Pdf_UnitConverter.ConvertFromPixels(width * _scaledCellWidth, PdfGraphicsUnit.Point), Pdf_UnitConverter.ConvertFromPixels(height * _scaledCellHeight, PdfGraphicsUnit.Point));
                            // A zero width or height becomes 0.1 pt, so the rectangle is never
                            // degenerate for the path and field code below.
                            if (rect.Width == 0)
                                rect.Width = .1f;
                            if (rect.Height == 0)
                                rect.Height = .1f;

                            //MPT-627313 - Issue with image alignment when printing right-to-left direction excel sheet, image.
                            if (_workSheet.IsRightToLeft && firstRow <= shape.TopRow && lastRow >= shape.BottomRow)
                            {
                                //FDF  -  checking the the shape in right of the current page.
                                x = _pdfPageTemplate.Width - (rect.Width + rect.Left + startX);
                                // Right-to-left placement applies only when the shape's rows lie
                                // fully inside the range. x mirrors the shape's right edge against
                                // the page template width. For example, with width 600, Left 100,
                                // Width 50 and startX 0, x is 450; subtracting Left gives 350, so
                                // the offset moves the shape to start at 450.
                                if (rect.Y < x || (posY > posX))
                                {
                                    x = x - rect.Left;
                                    y = startY;
                                }
                                else
                                {
                                    x = x - rect.Left;
                                }
                                // On multi-page output, a shape below the range top is pulled up
                                // by an amount derived from x and its height, and y is reset to
                                // startY.
                                if ((rect.Y > top && _pdfDocument.Pages.Count > 1))
                                {
                                    rect.Y = rect.Y - (x + x / 2 - rect.Height);
                                    y = startY;
                                }
                                // Offset adds x and y to the rectangle's current position; it does
                                // not replace it.
                                rect.Offset(x, y);
                            }
                            else
                            {
                                // Non-mirrored shapes are moved from sheet coordinates into range
                                // coordinates. top is reduced by startY again, except on a
                                // portrait print-title page whose range has no left offset. On a
                                // new page with a left offset, startY is added back.
                                if (top > 0)
                                {
                                    if (!IsPrintTitleRowPage || SheetPageSetup.Orientation != ExcelPageOrientation.Portrait || left > 0)
                                        top = top - startY;
                                }
                                if (left > 0 && _isNewPage)
                                    top = top + startY;
                                // For example, a rectangle at X 300 with left 200 lands at X 100
                                // on the page.
                                rect.Offset(-left, -top);
                            }
                            //Reset the transform applied on graphics object.
                            graphics.ResetTransform();

                            //MPT-597352 - Shape position issue when printing excel sheet to PDF.
                            CommentShapeImpl comment = shape as CommentShapeImpl;
                            // Each of these casts is null unless the shape is that control type;
                            // the null checks below pick the drawing branch.
                            CheckBoxShapeImpl checkBox = shape as CheckBoxShapeImpl;
                            OptionButtonShapeImpl optionButton = shape as OptionButtonShapeImpl;
                            ComboBoxShapeImpl comboBox = shape as ComboBoxShapeImpl;

                            //MPT-597352 - Shape position issue when printing excel sheet to PDF.
                            TextBoxShapeImpl textBoxShape = shape as TextBoxShapeImpl;
                            IRichTextString richText = null;
                            // The pen comes from the shape's line format. The empty path and black
                            // brush are defaults that the comment and combo box helpers build on.
                            PdfPen pen = CreatePen(shape, shape.Line);
                            //Create a simple rectangle path to draw the line port on arrow. 
                            PdfPath path = null;
                            path = new PdfPath();
                            //Create simple solid brush to draw the Fill the arrow with some color.
                            PdfBrush brush = null;
                            brush = new PdfSolidBrush(Syncfusion.Drawing.Color.Black);

                            // lineWeight is used to pull control borders back by half the stroke.
                            // tempShapeLeft keeps the unshifted X, so controls can restore it
                            // before their glyph or text is drawn.
                            double lineWeight = shape.Line.Weight;
                            float tempShapeLeft = rect.X;

                            //Update the shape since RTf doesn't support Rotation.
                            //Checkbox, Optionbutton and ComboBox shape will draw based on the AutoShape.
                            if (comment == null && checkBox == null && optionButton == null && comboBox == null)
                            {
                                // Only ordinary shapes are rotated. The bounds are first adjusted
                                // for the rotation, then the graphics transform is rotated, and
                                // ResetTransform at the end of the method undoes it.
                                rect = shape.UpdateShapeBounds(rect, shape.GetShapeRotation());
                                Rotate(graphics, shape, rect);
                            }

                            // FDF-304113 - Issue with converting Excel document to PDF excluding Auto Shape rendering. 
                            if (_excelToPdfSettings.EnableFormFields && comment == null && !(shape is AutoShapeImpl))
                            {
                                // Form fields are placed on the page using rect directly, so a
                                // header's top margin is added to Y here.
                                if (HasHeader)
                                {
                                    rect.Y += _topMargin;
                                }

                                //FDF-304113-The shape position will be updated in the PAN and PDF.
                                if (shape is TextBoxShapeImpl)
                                {
                                    // The text box becomes a text field named after the shape. Its
                                    // background uses the fill's fore color with alpha forced to
                                    // 255.
                                    PdfTextBoxField field = new PdfTextBoxField(_currentPage, shape.Name);
                                    field.Text = textBoxShape.Text;
                                    field.BackColor = new PdfColor(Syncfusion.Drawing.Color.FromArgb(255, textBoxShape.Fill.ForeColor.R, textBoxShape.Fill.ForeColor.G, textBoxShape.Fill.ForeColor.B));
                                    if (_centerHorizontalValue != 0)
                                    {
                                        // When horizontal centering is active, the field is
                                        // shifted right by the text body's left margin in points.
                                        rect.X = rect.X + (float)(shape as TextBoxShapeImpl).TextBodyPropertiesHolder.LeftMarginPt;
                                    }
                                    field.Bounds = rect;
                                    if (!string.IsNullOrEmpty(textBoxShape.RichText.Text))
                                    {
                                        // The field font is taken from the first character of the
                                        // rich text. If no PDF font can be created, DrawShape
                                        // returns without adding the field.
                                        IFont font = textBoxShape.RichText.GetFont(0);
                                        Syncfusion.Drawing.Font syncFont = new Syncfusion.Drawing.Font(font.FontName, (float)font.Size);
                                        PdfTrueTypeFont pdfFont = GetPdfTrueTypeFont(syncFont, _excelToPdfSettings.EmbedFonts, null);
                                        if (pdfFont == null)
                                            return;
                                        field.Font = pdfFont;
                                        field.ForeColor = new PdfColor(Syncfusion.Drawing.Color.FromArgb(255, font.RGBColor.R, font.RGBColor.G, font.RGBColor.B));
                                    }
                                    // The border width is truncated to an integer, so a weight
                                    // such as 0.75 would become 0; weights strictly between 0 and
                                    // 1 are raised to 1, while 2.25 becomes 2.
                                    field.BorderWidth = (int)textBoxShape.Line.Weight;
                                    if (textBoxShape.Line.Weight > 0 && textBoxShape.Line.Weight < 1)
                                        field.BorderWidth = 1;
                                    field.BorderColor = new PdfColor(Syncfusion.Drawing.Color.FromArgb(255, textBoxShape.Line.ForeColor.R, textBoxShape.Line.ForeColor.G, textBoxShape.Line.ForeColor.B));

                                    // Only the Dash line style maps to a dashed border; every
                                    // other style keeps the field's default border style.
                                    if (textBoxShape.Line.DashStyle == ExcelShapeDashLineStyle.Dash)
                                    {
                                        field.BorderStyle = PdfBorderStyle.Dashed;
                                    }
                                    _pdfDocument.Form.Fields.Add(field);
                                }
                                else if (shape is ComboBoxShapeImpl)
                                {
                                    // The combo box field uses a fixed size-8 font. DrawShape
                                    // returns without adding the field if that font cannot be
                                    // created.
                                    PdfComboBoxField field = new PdfComboBoxField(_currentPage, shape.Name);
                                    field.Bounds = rect;
                                    Syncfusion.Drawing.Font syncFont = new Syncfusion.Drawing.Font("Segoe UI", 8);
                                    PdfTrueTypeFont pdfFont = GetPdfTrueTypeFont(syncFont, _excelToPdfSettings.EmbedFonts, null);
                                    if (pdfFont == null)
                                        return;
                                    field.Font = pdfFont;
                                    // One item is added per list-fill cell whose text is not null.
                                    // The export value uses the cell's position, so the third cell
                                    // is "Value 2" even if an earlier cell was skipped.
                                    for (int count = 0; count < comboBox.ListFillRange.Count; count++)
                                    {
                                        if (comboBox.ListFillRange.Cells[count].Text != null)
                                            field.Items.Add(new PdfListFieldItem(comboBox.ListFillRange.Cells[count].Text, "Value " + count.ToString()));
                                    }
                                    //MPT-647185 - Issue with combobox items.
                                    field.BorderColor = Syncfusion.Drawing.Color.FromArgb(172, 172, 172);
                                    _pdfDocument.Form.Fields.Add(field);
                                }
                                else if (shape is CheckBoxShapeImpl)
                                {
                                    // The check box is a 6.5 pt square, 2.7 pt in from the left
                                    // and centred vertically. For example, with Y 100 and height
                                    // 20, its top is 106.7 and its centre is about 110.
                                    float fieldLeft = rect.X + 2.7f;
                                    float fieldTop = rect.Y + rect.Height / 2 - 3.3f;
                                    PdfCheckBoxField field = new PdfCheckBoxField(_currentPage, shape.Name);
                                    field.Bounds = new RectangleF(fieldLeft, fieldTop, 6.5f, 6.5f);
                                    if (checkBox.CheckState == ExcelCheckState.Checked)
                                    {
                                        field.Checked = true;
                                    }
                                    _pdfDocument.Form.Fields.Add(field);
                                }
                                else if (shape is OptionButtonShapeImpl)
                                {
                                    // The radio button is an 8.2 pt square, 1 pt in from the left;
                                    // with Y 100 and height 20 its top is 105.8. The list field
                                    // holds this single item, and SelectedIndex 0 selects it when
                                    // the control is checked.
                                    float fieldLeft = rect.X + 1;
                                    float fieldTop = rect.Y + rect.Height / 2 - 4.2f;
                                    PdfRadioButtonListField field = new PdfRadioButtonListField(_currentPage, shape.Name);
                                    _pdfDocument.Form.Fields.Add(field);
                                    PdfRadioButtonListItem item = new PdfRadioButtonListItem();
                                    item.Bounds = new RectangleF(fieldLeft, fieldTop, 8.2f, 8.2f);
                                    field.Items.Add(item);
                                    if (optionButton.CheckState == ExcelCheckState.Checked)
                                    {
                                        field.SelectedIndex = 0;
                                    }
                                }
                                //Format Controls.
                                if (optionButton != null || checkBox != null)
                                {
                                    //Offset the line points with line width since, PDF library follow the line point based on the center value.
                                    rect.X = rect.X - ((float)lineWeight / 2);
                                    // Check box and option button fields still get their frame and
                                    // caption drawn. X is restored before the text is drawn, but Y
                                    // keeps the half-line shift. The early return skips the tag
                                    // reset, hyperlink and transform reset at the end of the
                                    // method.
                                    rect.Y = rect.Y - ((float)lineWeight / 2);
                                    path.AddRectangle(rect);
                                    DrawShapeFillAndLine(path, shape, pen, graphics, rect, firstRow, firstColumn, lastRow, lastColumn, startX, startY);
                                    rect.X = tempShapeLeft;
                                    DrawShapeRTFText(richText, shape, rect, graphics);
                                    return;
                                }
                            }
                            else
                            {
                                /*By default, if the Shape is TextBoxShape, then the formatting of the shape is done
                                 * After the text is drawn, since we convert shape as form field.
                                 * 
                                 * if EnableFormFields  == false, then, Since the shape is converted as Form field, 
                                 * For TextBoxShape, brush will be considered as TextColor, pen will be considered as border color, 
                                 * but background and border will not be considered in Image or Text based conversion,
                                 * Hence, need to format the shape, before draw the text..*/

                                if (textBoxShape != null || comment != null || checkBox != null || optionButton != null || comboBox != null)
                                {
                                    // For comments, text boxes and controls, the plain rectangle
                                    // is the outline; check boxes and option buttons pull it back
                                    // by half the line weight.
                                    if (optionButton != null || checkBox != null)
                                    {
                                        //Offset the line points with line width since, PDF library follow the line point based on the center value.
                                        rect.X = rect.X - ((float)lineWeight / 2);
                                        rect.Y = rect.Y - ((float)lineWeight / 2);
                                    }
                                    path.AddRectangle(rect);
                                    //FDF-304113 - issue at the time of Auto shape conversion in Excel to PDF.
                                    if (comment != null)
                                    {
                                        PdfPath outputPath;
                                        PdfPen outputPen;
                                        // GetCommentPath returns the arrowhead polygon and its 1.9
                                        // pt pen, and adds the leader line to path. The arrowhead
                                        // is drawn here, and the rectangle plus leader line are
                                        // drawn by the fill-and-line call below.
                                        GetCommentPath(rect, comment, path, brush, out outputPath, out outputPen);
                                        DrawShapeFillAndLine(outputPath, shape, outputPen, graphics, rect, firstRow, firstColumn, lastRow, lastColumn, startX, startY);
                                    }
                                    else if (comboBox != null)
                                    {
                                        // The combo box is forced to show a grey 0.4 pt border on
                                        // a white fill. These assignments change the shape's own
                                        // line and fill settings, not just this drawing.
                                        shape.Line.Visible = true;
                                        brush = new PdfSolidBrush(Syncfusion.Drawing.Color.FromArgb(172, 172, 172));
                                        comboBox.Fill.ForeColor = Syncfusion.Drawing.Color.White;
                                        pen = new PdfPen(brush, .4f);
                                    }
                                }
                                else
                                {
                                    // AutoShapes get their geometry path from GetGraphicsPath,
                                    // which may also replace the pen through the ref parameter.
                                    path = GetGraphicsPath(rect, ref pen, graphics, shape as AutoShapeImpl);
                                }
                                //Apply shape fill and line
                                DrawShapeFillAndLine(path, shape, pen, graphics, rect, firstRow, firstColumn, lastRow, lastColumn, startX, startY);
                                if (shape is ComboBoxShapeImpl)
                                {
                                    PdfPen tempPen;
                                    RectangleF buttonRect;
                                    // DrawComboBox draws the drop-down button and returns its
                                    // bounds. The text area is narrowed by the button width, so
                                    // the text ends before the button.
                                    DrawComboBox(rect, comboBox, path, brush, out tempPen, graphics, out buttonRect, firstRow, firstColumn, lastRow, lastColumn, startX, startY);
                                    //FDF-302179-Text clipped when converting Excel to PDF for Combobox.
                                    rect.Width = rect.Width - buttonRect.Width;
                                }
                                else if (shape is CheckBoxShapeImpl)
                                {
                                    // The unshifted left edge is restored so the check mark is
                                    // placed from the shape's true X.
                                    rect.X = tempShapeLeft;
                                    PdfPen tempPen;
                                    DrawCheckBox(rect, checkBox, path, brush, out tempPen, graphics, firstRow, firstColumn, lastRow, lastColumn, startX, startY);
                                }
                                else if (shape is OptionButtonShapeImpl)
                                {
                                    rect.X = tempShapeLeft;
                                    PdfPen circlePen, dotPen;
                                    DrawOptionButton(rect, optionButton, path, brush, out circlePen, out dotPen, graphics, firstRow, firstColumn, lastRow, lastColumn, startX, startY);
                                }
                                if (shape is TextBoxShapeImpl && textBoxShape.TextLink != null)
                                {
                                    // The linked formula has its first character removed before
                                    // matching, then it is compared with each defined name
                                    // exactly.
                                    string formula = textBoxShape.TextLink;
                                    int spaceCount = 0;
                                    formula = formula.Remove(0, 1);
                                    bool hasName = false;
                                    for (int count = 0; count < _workBook.Names.Count; count++)
                                    {
                                        if (formula == _workBook.Names[count].Name)
                                        {
                                            // On a name match, the leading spaces in the current
                                            // text are counted and the text is replaced by the
                                            // name's display text trimmed at the start. The same
                                            // number of spaces is then put back, so "  old" with a
                                            // display text of "42" becomes "  42". The loop does
                                            // not stop, so a later match overwrites an earlier
                                            // one.
                                            for (int i = 0; i < textBoxShape.Text.Length; i++)
                                            {
                                                if (textBoxShape.Text[i] != ' ')
                                                    break;
                                                else
                                                    spaceCount++;
                                            }
                                            textBoxShape.Text = (_workBook.Names[count] as Syncfusion.XlsIO.Implementation.NameImpl).DisplayText.TrimStart();
                                            if (spaceCount > 0)
                                            {
                                                for (int j = 0; j < spaceCount; j++)
                                                {
                                                    textBoxShape.Text = textBoxShape.Text.Insert(0, " ");
                                                }
                                            }
                                            textBoxShape.RichText.Text = textBoxShape.Text;
                                            hasName = true;
                                        }
                                    }
                                    // Unmatched links other than "#REF!" are resolved as cell
                                    // references. The sheet part is split off; if the named sheet
                                    // does not exist, sheet is null and the text is left
                                    // unchanged.
                                    if (!hasName && formula != "#REF!")
                                    {
                                        IRange range = null;
                                        string name = formula;
                                        bool isWorkSheetCalcEnable = false;
                                        string worksheetName = RangeImpl.GetWorksheetName(ref name);
                                        WorksheetImpl sheet = worksheetName != null ? _workBook.Worksheets[worksheetName] as WorksheetImpl : _workSheet as WorksheetImpl;
                                        // When rebuilding "'sheet'!name" from the two parts does
                                        // not give the formula back, the whole formula is used as
                                        // the range string.
                                        if (string.Format("'{0}'!{1}", worksheetName, name) != formula)
                                            name = formula;
                                        if (sheet != null)
                                        {
                                            range = sheet.GetRangeByString(name, false);
                                            // Sheet calculation is switched on only when no calc
                                            // engine exists, so DisplayText shows computed values.
                                            // It is switched off afterwards only if it was
                                            // switched on here.
                                            if (sheet.CalcEngine == null)
                                            {
                                                sheet.EnableSheetCalculations();
                                                isWorkSheetCalcEnable = true;
                                            }
                                            textBoxShape.RichText.Text = range.DisplayText;
                                            if (isWorkSheetCalcEnable)
                                                sheet.DisableSheetCalculations();
                                        }
                                    }
                                }
                                //MPT-666992 - Issue with TextBox shape for Rich text.
                                if (shape is TextBoxShapeImpl)
                                    richText = (shape as TextBoxShapeImpl).RichText;
                                else if (shape is CommentShapeImpl)
                                    richText = (shape as CommentShapeImpl).RichText;
                                else if (shape is AutoShapeImpl)
                                    richText = (shape as AutoShapeImpl).TextFrame.TextRange.RichText;
                                // Connector shapes get no text. Shapes of other types not listed
                                // above pass a null richText.
                                if (!IsLineShape(shape))
                                    //FDF-301724-Text alignment should be considered at the time of Auto Tag support.
                                    DrawShapeRTFText(richText, shape, rect, graphics);
                                //Reset the tag to normal document.
                                if (ExcelToPdfSettings.AutoTag && graphics.Page != null)
                                {
                                    // Ends the Figure tagging started for this shape, so later
                                    // page content is not included in it.
                                    graphics.ReSetTag();
                                }
                                // The hyperlink uses the final drawn rectangle. The transform
                                // reset then undoes the rotation applied earlier.
                                SetShapeHyperlink(shape, rect);
                                graphics.ResetTransform();
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Returns true only for AutoShapes whose type falls within the connector range; every
        /// other shape returns false.
        /// </summary>
        private bool IsLineShape(ShapeImpl shape)
        {
            if (shape is AutoShapeImpl)
            {
                AutoShapeType autoShapeType = (shape as AutoShapeImpl).ShapeExt.AutoShapeType;
                // This depends on the declaration order of AutoShapeType: every value between the
                // two bounds of the range counts as a line shape, and line shapes get no text
                // drawn.
                if (autoShapeType >= AutoShapeType.StraightConnector && autoShapeType <= AutoShapeType.CurvedConnector)
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Builds a comment's callout. A small triangle is placed at the commented cell's top-right
        /// corner and rotated to face the comment box. A leader line from the nearest box corner to
        /// the triangle's base is added to pdfPath. _commentCellPosition must contain an entry for
        /// the comment's cell.
        /// </summary>
        private void GetCommentPath(RectangleF rect, CommentShapeImpl comment, PdfPath pdfPath, PdfBrush pdfBrush, out PdfPath commentPath, out PdfPen commentPen)
        {
            commentPath = new PdfPath();
            commentPen = new PdfPen(pdfBrush, 1.9f);
            RectangleF cellRect = _commentCellPosition[RangeImpl.GetCellIndex(comment.Column, comment.Row)];
            // Degrees per radian (about 57.3), so multiplying the Atan2 result by it gives the
            // angle in degrees.
            double degreesPerRadian = (180.0 / Math.PI);
            // The cell's top-right corner is the pivot for the rotation and the start of the
            // angle.
            float cellX = cellRect.X + cellRect.Width;
            float cellY = cellRect.Y;
            float boxCornerX;
            // The box corner is on the right edge when the cell's right edge is at or past the
            // box's left edge, and on the left edge otherwise. It is on the bottom edge when the
            // cell lies below the box, and on the top edge otherwise.
            if (cellRect.X + cellRect.Width >= rect.X)
                boxCornerX = rect.X + rect.Width;
            else
                boxCornerX = rect.X;
            float boxCornerY;
            if ((cellRect.Y) > (rect.Y + rect.Height))
                boxCornerY = rect.Y + rect.Height;
            else
                boxCornerY = rect.Y;
            // Atan2 gives the direction from the cell corner to the box corner, from -180 to 180
            // degrees. For example, a corner 30 right and 30 up (smaller Y) gives -45.
            float angle = (float)(Math.Atan2(boxCornerY - cellY, boxCornerX - cellX) * degreesPerRadian);
            PointF pt1, pt2, pt3;
            const int n = 3;
            // Before rotation the triangle has its tip 2 pt right of the cell corner and its base
            // 2.5 pt further right, 2.6 pt tall. Each angle range nudges this start point
            // slightly. Angles from 0 to 90 inclusive, and exactly -90, use the last branch.
            var x = cellRect.X + cellRect.Width + 2;
            var y = cellRect.Y + 0.4f;
            float[,] points;
            if (angle <= 0 && angle > -90)
            {
                points = new float[,] { { x, y }, { x + 2.5f, y + 1.3f }, { x + 2.5f, y - 1.3f } };
            }
            else if (angle < -90 && angle > -180)
            {
                x = x - 0.5f;
                y = y - 0.5f;
                points = new float[,] { { x, y }, { x + 2.5f, y + 1.3f }, { x + 2.5f, y - 1.3f } };
            }
            else if (angle > 90 && angle <= 180)
            {
                y = y - 1;
                points = new float[,] { { x, y }, { x + 2.5f, y + 1.3f }, { x + 2.5f, y - 1.3f } };
            }
            else
            {
                x = x + 0.5f;
                y = y - 0.3f;
                points = new float[,] { { x, y }, { x + 2.5f, y + 1.3f }, { x + 2.5f, y - 1.3f } };
            }

            // Rotating about the cell corner by the same angle turns the triangle to point along
            // the line toward the box.
            var rotatedPoints = Rotate(points, n, cellX, cellY, angle);
            pt1 = new PointF(rotatedPoints[0, 0], rotatedPoints[0, 1]);
            pt2 = new PointF(rotatedPoints[1, 0], rotatedPoints[1, 1]);
            pt3 = new PointF(rotatedPoints[2, 0], rotatedPoints[2, 1]);
            Syncfusion.Drawing.PointF[] commentPoints = { pt1, pt2, pt3 };
            commentPath.AddPolygon(commentPoints);

            // x and y are recomputed as the same box corner chosen above; they are the start of
            // the leader line.
            if (cellRect.X + cellRect.Width >= rect.X)
                x = rect.X + rect.Width;
            else
                x = rect.X;
            if ((cellRect.Y) > (rect.Y + rect.Height))
                y = rect.Y + rect.Height;
            else
                y = rect.Y;

            // The leader line ends at the midpoint of the rotated base, between the second and
            // third points.
            cellX = (rotatedPoints[2, 0] + rotatedPoints[1, 0]) / 2;
            cellY = (rotatedPoints[2, 1] + rotatedPoints[1, 1]) / 2;
            // The line is left out when the angle is negative and that midpoint lies strictly
            // inside the comment box.
            if (!(angle < 0 && rect.X < cellX && rect.X + rect.Width > cellX && rect.Y < cellY && rect.Y + rect.Height > cellY))
                pdfPath.AddLine(x, y, cellX, cellY);
        }

        /// <summary>
        /// Rotates the first n points about the pivot by angle degrees, using x' = x cos - y sin
        /// and y' = x sin + y cos. The results are written back into points and also copied into a
        /// new 3-by-2 array, so n must not exceed 3. For example, a point 2.5 right of the pivot
        /// rotated by -45 moves to about 1.77 right and 1.77 up.
        /// </summary>
        private float[,] Rotate(float[,] points, int n, float x_pivot, float y_pivot, float angle)
        {
            int i;
            var pts = new float[3, 2];

            for (i = 0; i < n; i++)
            {
                float x = points[i, 0] - x_pivot;
                float y = points[i, 1] - y_pivot;
                points[i, 0] = (float)(x_pivot + (x * Math.Cos(angle * 3.141592653589 / 180) - y * Math.Sin(angle * 3.141592653589 / 180)));
                points[i, 1] = (float)(y_pivot + (x * Math.Sin(angle * 3.141592653589 / 180) + y * Math.Cos(angle * 3.141592653589 / 180)));
                pts[i, 0] = points[i, 0];
                pts[i, 1] = points[i, 1];
            }

            return pts;
        }

        #endregion
    }
}
