/*
 * Renders a workbook, a single worksheet or a single chart into the PDF document held by the
 * converter, depending on which of _workBook, _workSheet or _chartImpl is set. ConvertDocument
 * walks the sheet tabs, hands each worksheet to DrawWorkSheet and each chart sheet to
 * DrawChartSheet, then draws headers and footers section by section and restores workbook state.
 * UpdateInvisibleStyleCollection must run before any sheet is drawn because it fills _extBorders
 * and _stylewithoutBorderFill, which ConvertDocument empties at the end. Fields such as
 * _workSheet, _pdfDocument and the "Sec" entry of _parentElement carry state between these
 * methods, and DrawCommentsInSheetEnd briefly points _workSheet at a temporary sheet.
 */
using System;
using System.Collections.Generic;
using Syncfusion.Drawing;
using Syncfusion.Pdf;
using Syncfusion.Pdf.Graphics;
using Syncfusion.XlsIO;
using Syncfusion.XlsIO.Calculate;
using Syncfusion.XlsIO.Implementation;
using Syncfusion.XlsIO.Implementation.Charts;
using Syncfusion.XlsIO.Implementation.Collections;
using Syncfusion.XlsIO.Implementation.PivotTables;
namespace Syncfusion.XlsIORenderer
{
	internal partial class ExcelToPdfConverter : IDisposable
	{
		/// <summary>
		/// An existing _pdfDocument is kept rather than replaced, so drawing goes into it; only a
		/// null one is created here, with the conformance level applied unless it is None.
		/// </summary>
		internal void ConvertDocument()
		{
			if (this._pdfDocument == null)
			{
				this._pdfDocument = _excelToPdfSettings.PdfConformanceLevel == PdfConformanceLevel.None ? new PdfDocument() : new PdfDocument(_excelToPdfSettings.PdfConformanceLevel);
			}
			if (ExcelToPdfSettings.AutoTag)
			{
				// With AutoTag on, the root structure element is "WorkBook", and the role map ties
				// the custom tag names to standard PDF structure types.
				_workBookStructureElement = new PdfStructureElement("WorkBook");
				PdfRoleMap roleMap = new PdfRoleMap();
				roleMap.Add("WorkBook", "Document");
				roleMap.Add("WorkSheet", "Part");
				roleMap.Add("ChartSheet", "Part");
				roleMap.Add("Diagram", "Figure");
				this._pdfDocument.StructureRoleMap = roleMap;
			}
			// _sheetIndex advances only when a worksheet is drawn, and _chartIndex only in the
			// chart branch, so the two counters walk their own collections.
			_sheetIndex = 0;
			// EnableCache is set on the PdfDocument type rather than on this instance.
			PdfDocument.EnableCache = false;
			LayoutOptions layoutOptions = _excelToPdfSettings.LayoutOptions;
			// enableCalculations and calculatedSheets record the sheets whose calculation this
			// method switched on, so that only those are switched off again at the end.
			bool enableCalculations = false;
			List<IWorksheet> calculatedSheets = new List<IWorksheet>();
			if (this._workBook != null)
			{
				_pdfDocument.EnableMemoryOptimization = true;
				_workBookImpl = (WorkbookImpl)_workBook;
				if (Warning != null)
				{
					// Workbook warnings are forwarded only when someone listens to Warning.
					_workBookImpl.WarningCallBack += this.RaiseWarning;
				}
				_workBookImpl.IsConverting = true;
				// The helper is attached for the duration of the conversion and detached again
				// after drawing.
				_workBookImpl.AppImplementation.XlsIOHelper = new XlsIORendererHepler(this);
				UpdateInvisibleStyleCollection();
				int count = _workBook.Worksheets.Count;
				// i runs over tab positions of worksheets and chart sheets together. Example:
				// worksheets with TabIndex 0 and 2 and one chart sheet; i=0 draws worksheet 0, at
				// i=1 worksheet 1 has TabIndex 2, so the chart is drawn, and i=2 draws worksheet
				// 1. Chart sheets are taken in collection order, not by their own tab index.
				for (int i = 0, j = count + _workBook.Charts.Count; i < j; i++)
				{
					// IsCellModified is saved here and written back after the sheet is drawn, so
					// whatever drawing or calculation does to it does not leak to the next sheet.
					bool cellModified = _workBookImpl.IsCellModified;
					if (_sheetIndex < count && i == _workBook.Worksheets[_sheetIndex].TabIndex)
					{
						_workSheet = _workBook.Worksheets[_sheetIndex];
						WorkbookImpl workBookImpl = _workBook as WorkbookImpl;
						if (_workBook.BuiltInDocumentProperties[ExcelBuiltInProperty.ApplicationName].Text == "Essential XlsIO" || (workBookImpl != null && workBookImpl.IsCellModified))
						{
							// A sheet that already has a calc engine is not added to
							// calculatedSheets, so calculation the caller enabled stays enabled
							// after conversion.
							if (_workSheet.CalcEngine == null)
							{
								_workSheet.EnableSheetCalculations();
								enableCalculations = true;
								calculatedSheets.Add(_workSheet);
							}
							var calcEngine = _workSheet.CalcEngine;
							if (calcEngine != null)
							{
								// Recursion and iteration limits are raised to 10000, and circular
								// references are made to throw. MaxStackDepth is static, so it is
								// set on CalcEngine for every engine.
								calcEngine.MaximumRecursiveCalls = 10000;
								calcEngine.IterationMaxCount = 10000;
								calcEngine.ThrowCircularException = true;
								CalcEngine.MaxStackDepth = 10000;
								_workBookImpl.CalcEngineMemberValuesOnSheet(false);
								calcEngine.UseDatesInCalculations = true;
								calcEngine.UseNoAmpersandQuotes = true;
							}
						}
						if (ExcelToPdfSettings.AutoTag)
						{
							PdfStructureElement sec = new PdfStructureElement("WorkSheet");
							sec.Parent = _workBookStructureElement;
							PdfStructureElement element;
							// Dictionary.Add throws on a duplicate key, so the previous sheet's
							// "Sec" element is removed before the new one is stored.
							if (_parentElement.TryGetValue("Sec", out element))
								_parentElement.Remove("Sec");
							_parentElement.Add("Sec", sec);
						}
						DrawWorkSheet(_workSheet, count, layoutOptions);
						// Comments printed at sheet end are rendered right after their sheet, and
						// the stored comment positions are cleared so they do not carry into the
						// next sheet.
						DrawCommentsInSheetEnd();
						_commentCellPosition.Clear();
						_sheetIndex++;
					}
					else if (_chartIndex < _workBook.Charts.Count)
					{
						if (ExcelToPdfSettings.AutoTag)
						{
							PdfStructureElement sec = new PdfStructureElement("ChartSheet");
							sec.Parent = _workBookStructureElement;
							PdfStructureElement element;
							if (_parentElement.TryGetValue("Sec", out element))
								_parentElement.Remove("Sec");
							_parentElement.Add("Sec", sec);
						}
						// This branch runs whenever the current tab is not the next worksheet and
						// chart sheets remain.
						IChart chart = _workBook.Charts[_chartIndex];
						var application = _workBook.Application as ApplicationImpl;
						// Without a renderer attached to the application the chart is not drawn,
						// yet _chartIndex still advances, so that chart sheet is passed over.
						if (application != null && application.XlsIORenderer != null)
						{
							DrawChartSheet(chart, i, LayoutOptions.Automatic);
						}
						_chartIndex++;
					}
					_workBookImpl.IsCellModified = cellModified;
					_workBookImpl.CalcEngineMemberValuesOnSheet(true);
				}
			}
			else if (this._workSheet != null)
			{
				// In the single-sheet path the workbook is taken from the sheet itself.
				_workBook = _workSheet.Workbook;
				_workBookImpl = (WorkbookImpl)_workBook;
				if (Warning != null)
				{
					_workBookImpl.WarningCallBack += this.RaiseWarning;
				}
				bool cellModified = _workBookImpl.IsCellModified;
				WorkbookImpl workBook = _workBook as WorkbookImpl;
				if (workBook == null)
				{
					return;
				}
				workBook.IsConverting = true;
				// Unlike the workbook path, this helper is created without a reference to the
				// converter.
				_workBookImpl.AppImplementation.XlsIOHelper = new XlsIORendererHepler();
				UpdateInvisibleStyleCollection();
				if (_workBook.BuiltInDocumentProperties[ExcelBuiltInProperty.ApplicationName].Text == "Essential XlsIO" || workBook.IsCellModified)
				{
					if (_workSheet.CalcEngine == null)
					{
						_workSheet.EnableSheetCalculations();
						enableCalculations = true;
						calculatedSheets.Add(_workSheet);
					}
					_workBookImpl.CalcEngineMemberValuesOnSheet(false);
					var calcEngine = _workSheet.CalcEngine;
					if (calcEngine != null)
					{
						calcEngine.MaximumRecursiveCalls = 10000;
						calcEngine.IterationMaxCount = 10000;
						calcEngine.ThrowCircularException = true;
						CalcEngine.MaxStackDepth = 10000;
						calcEngine.UseDatesInCalculations = true;
						calcEngine.UseNoAmpersandQuotes = true;
					}
				}
				if (ExcelToPdfSettings.AutoTag)
				{
					PdfStructureElement sec = new PdfStructureElement("WorkSheet");
					sec.Parent = _workBookStructureElement;
					PdfStructureElement element;
					if (_parentElement.TryGetValue("Sec", out element))
						_parentElement.Remove("Sec");
					_parentElement.Add("Sec", sec);
				}
				// A sheet count of 1 is passed so progress reporting treats this as a one-sheet
				// conversion.
				DrawWorkSheet(_workSheet, 1, layoutOptions);
				_workBookImpl.IsCellModified = cellModified;
				_workBookImpl.CalcEngineMemberValuesOnSheet(true);
				DrawCommentsInSheetEnd();
				_commentCellPosition.Clear();
			}
			else if (_chartImpl != null)
			{
				// In the chart path the workbook comes from the chart's inner workbook, and the
				// chart is drawn at index 0 with automatic layout.
				_workBook = _chartImpl.InnerWorkbook;
				_workBookImpl = (WorkbookImpl)_workBook;
				if (Warning != null)
				{
					_workBookImpl.WarningCallBack += this.RaiseWarning;
				}
				if (ExcelToPdfSettings.AutoTag)
				{
					PdfStructureElement sec = new PdfStructureElement("WorkSheet");
					sec.Parent = _workBookStructureElement;
					PdfStructureElement element;
					if (_parentElement.TryGetValue("Sec", out element))
						_parentElement.Remove("Sec");
					_parentElement.Add("Sec", sec);
				}
				var app = _chartImpl.Application as ApplicationImpl;
				if (app != null && app.XlsIORenderer != null)
				{
					_workBookImpl.CalcEngineMemberValuesOnSheet(false);
					DrawChartSheet(_chartImpl, 0, LayoutOptions.Automatic);
					_workBookImpl.CalcEngineMemberValuesOnSheet(true);
				}
			}
			// _pageCount numbers pages across all sections; a section whose page setup turns off
			// automatic first-page numbering restarts the count at FirstPageNumber. Example:
			// section 0 has 3 pages, section 1 starts at 10; pages are numbered 1, 2, 3, then 10,
			// 11.
			_pageCount = 1;
			if (_headerFooterImplCollection.Count > 0)
			{
				for (int i = 0; i < _pdfDocument.Sections.Count; i++)
				{
					HeaderFooterImpl headerFooterImpl;
					// _headerFooterImplCollection is keyed by section index; sections without an
					// entry still advance the page count.
					if (_headerFooterImplCollection.TryGetValue(i, out headerFooterImpl))
					{
						if (!headerFooterImpl.PageSetup.AutoFirstPageNumber)
						{
							_pageCount = headerFooterImpl.PageSetup.FirstPageNumber;
						}
						for (int j = 0; j < _pdfDocument.Sections[i].Pages.Count; j++)
						{
							float actualWidth = 0;
							float actualHeight = 0;
							// The page template is looked up by the page's index within the
							// section, so the collection needs one template per page.
							DrawPdfPageHeaderFooter(_pdfDocument.Sections[i], headerFooterImpl.HeaderFooterCollection, headerFooterImpl.PageSetup, headerFooterImpl.TopMargin, headerFooterImpl.BottomMargin, _pdfDocument.Sections[i].Pages[j], out actualWidth, out actualHeight, headerFooterImpl.LayoutOptions, headerFooterImpl.IsHeader, headerFooterImpl.IsFooter, headerFooterImpl.PdfPageTemplateCollection[j], true, headerFooterImpl.FooterMargin, headerFooterImpl.HeaderMargin);
							_pageCount++;
						}
					}
					else
					{
						for (int j = 0; j < _pdfDocument.Sections[i].Pages.Count; j++)
						{
							_pageCount++;
						}
					}
				}
			}
			if (_excelToPdfSettings.ExportDocumentProperties)
				SetDocumentProperties();
			// These caches were built by UpdateInvisibleStyleCollection for this conversion only.
			if (_stylewithoutBorderFill != null)
			{
				_stylewithoutBorderFill.Clear();
				_stylewithoutBorderFill = null;
			}
			_extBorders.Clear();
			var wookBookImpl = _workBook as WorkbookImpl;
			// The remaining cleanup needs a WorkbookImpl.
			if (wookBookImpl == null)
			{
				return;
			}
			wookBookImpl.IsConverting = false;
			_isConverted = true;
			if (enableCalculations)
			{
				// Calculations are switched off again on every sheet that had them enabled here,
				// and left on where the caller had enabled them.
				foreach (IWorksheet sheet in calculatedSheets)
				{
					sheet.DisableSheetCalculations();
				}
			}
			if (wookBookImpl != null)
			{
				wookBookImpl.AppImplementation.XlsIOHelper = null;
			}
			else
			{
				_workBookImpl.AppImplementation.XlsIOHelper = null;
			}
			// The typeface cache is cleared once the whole conversion has finished.
			XlsIORendererHepler.ClearTypeFaceCache();
		}

		/// <summary>
		/// When PrintComments is PrintSheetEnd, builds a temporary sheet that lists each comment
		/// (column A holds labels, column B holds the cell name and text), draws it like an
		/// ordinary sheet, then deletes it and restores _workSheet and the gridline setting.
		/// </summary>
		void DrawCommentsInSheetEnd()
		{
			if (_workSheet.PageSetup.PrintComments == ExcelPrintLocation.PrintSheetEnd)
			{
				GridLinesDisplayStyle gridLineStyle = _excelToPdfSettings.DisplayGridLines;
				// Gridlines are hidden while the comment sheet is drawn; the saved style is put
				// back after drawing.
				_excelToPdfSettings.DisplayGridLines = GridLinesDisplayStyle.Invisible;
				LayoutOptions layOut = _excelToPdfSettings.LayoutOptions;
				int count = _workBook.Worksheets.Count;
				IWorksheet sheet = _workSheet;
				IWorksheet newSheet = _workBook.Worksheets.Create("TempSheet");
				_workSheet = newSheet;
				int newSheetIndex = newSheet.Index;
				int rowIndex = 1;
				// The comments are copied into an array so they can be sorted without touching the
				// sheet's collection.
				IComment[] comments = new IComment[sheet.Comments.Count];
				for (int i = 0; i < comments.Length; i++)
					comments[i] = sheet.Comments[i];
				// Exchange sort by ascending cell index, so comments are listed in cell order; it
				// costs O(n²) comparisons.
				for (int i = 0; i < comments.Length; i++)
				{
					for (int j = i + 1; j < comments.Length; j++)
					{
						if (RangeImpl.GetCellIndex(comments[i].Column, comments[i].Row) > RangeImpl.GetCellIndex(comments[j].Column, comments[j].Row))
						{
							IComment temp = comments[i];
							comments[i] = comments[j];
							comments[j] = temp;
						}
					}
				}
				for (int i = 0; i < comments.Length; i++)
				{
					// Each comment takes one row starting at row 1, and a threaded comment takes
					// one more row per reply.
					string labelAddress = "A" + rowIndex.ToString();
					string noteAddress = "B" + rowIndex.ToString();
					var commentShapeImpl = comments[i] as Syncfusion.XlsIO.Implementation.Shapes.CommentShapeImpl;
					bool isThreadedComment = false;
					if (commentShapeImpl != null)
					{
						isThreadedComment = commentShapeImpl.IsThreadedComment;
					}
					if (!isThreadedComment)
					{
						_workSheet.Range[labelAddress].Text = " Cell: " + "\n" + "Note: ";
						_workSheet.Range[noteAddress].Text = RangeImpl.GetCellName(comments[i].Column, comments[i].Row) + "\n" + comments[i].Text + "\n";
					}
					else
					{
						_workSheet.Range[labelAddress].Text = " Cell: " + "\n" + "Comment: ";
						// The threaded comment is looked up by row and column; when none is found,
						// continue also skips the row increment, so the next comment is written
						// into the same row.
						var comment = sheet.ThreadedComments[comments[i].Row, comments[i].Column] as Syncfusion.XlsIO.Implementation.ThreadedComment;
						if (comment == null)
						{
							continue;
						}
						// The creation time is converted to local time and printed with a fixed
						// month/day/year pattern.
						string commentText = comment.Author + "\n" + comment.Text + "\n" + comment.CreatedTime.ToLocalTime().ToString("MM/dd/yyyy hh:mm tt");
						_workSheet.Range[noteAddress].Text = RangeImpl.GetCellName(comments[i].Column, comments[i].Row) + "\n" + commentText;
						if (comment.Replies.Count > 0)
						{
							for (int j = 0; j < comment.Replies.Count; j++)
							{
								rowIndex++;
								labelAddress = "A" + rowIndex.ToString();
								noteAddress = "B" + rowIndex.ToString();
								_workSheet.Range[labelAddress].Text = "Reply: ";
								var reply = comment.Replies[j] as Syncfusion.XlsIO.Implementation.ThreadedComment;
								if (reply != null)
								{
									commentText = reply.Author + "\n" + reply.Text + "\n" + reply.CreatedTime.ToLocalTime().ToString("MM/dd/yyyy hh:mm tt");
									_workSheet.Range[noteAddress].Text = commentText;
								}
							}
						}
						// The closing newline goes into the last column B cell written, which is
						// the final reply's cell when replies exist.
						_workSheet.Range[noteAddress].Text += "\n";
					}
					rowIndex++;
				}
				// Formatting is applied only when there are comments; the sheet is drawn either
				// way.
				if (comments.Length != 0)
				{
					// Column A is autofitted while column B gets a fixed width of 70, and rows are
					// autofitted afterwards so that multi-line notes wrap to full height.
					_workSheet.Columns[0].AutofitColumns();
					_workSheet.Columns[1].ColumnWidth = 70;
					_workSheet.UsedRange.AutofitRows();
					_workSheet.Columns[0].CellStyle.HorizontalAlignment = ExcelHAlign.HAlignRight;
					_workSheet.Columns[1].CellStyle.HorizontalAlignment = ExcelHAlign.HAlignLeft;
					_workSheet.UsedRange.CellStyle.VerticalAlignment = ExcelVAlign.VAlignTop;
					_workSheet.Columns[0].CellStyle.Font.Bold = true;
					_workSheet.IsGridLinesVisible = false;
				}
				DrawWorkSheet(_workSheet, count, layOut);
				_workSheet = sheet;
				// The temporary sheet is removed by the index recorded when it was created.
				_workBook.Worksheets.Remove(newSheetIndex);
				_excelToPdfSettings.DisplayGridLines = gridLineStyle;
			}
		}

		/// <summary>
		/// Records each extended format's borders in _extBorders, keeping the first entry per
		/// index. It also lists in _stylewithoutBorderFill the format indexes that have no border,
		/// no colored pattern fill, and a color that is white (ARGB -1) or named "ffffffff" or
		/// "ffffff".
		/// </summary>
		void UpdateInvisibleStyleCollection()
		{
			_stylewithoutBorderFill = new List<int>();
			WorkbookImpl workBook = _workBook as WorkbookImpl;
			if (workBook == null)
			{
				return;
			}
			workBook.m_bisUnusedXFRemoved = true;
			ExtendedFormatsCollection extendedFormats = workBook.InnerExtFormats;
			for (int j = 0; j < extendedFormats.Count; j++)
			{
				ExtendedFormatImpl extFormat = extendedFormats[j];
				IBorders borders = extFormat.Borders;
				if (!_extBorders.ContainsKey(extFormat.Index))
				{
					_extBorders.Add(extFormat.Index, borders);
				}
				if (CheckCellBorderStyle(borders) || extFormat.HasBorder)
				{
					continue;
				}
				if (extFormat.FillPattern != ExcelPattern.None && extFormat.ColorIndex != ExcelKnownColors.None)
				{
					continue;
				}
				if (extFormat.Color.ToArgb() != -1 && extFormat.Color.Name != "ffffffff" && extFormat.Color.Name != "ffffff")
				{
					continue;
				}
				_stylewithoutBorderFill.Add(extFormat.Index);
			}
		}

		/// <summary>
		/// Resets per-sheet drawing state so nothing from the previous sheet affects the next one.
		/// </summary>
		void InitializaSheetSettings()
		{
			_isNewPage = false;
			this.SplitTexts.Clear();
			_adjacentRectWidth = 0;
			_columnWidthGetter = null;
			_rowHeightGetter = null;
		}

		/// <summary>
		/// Most of the work reads the _workSheet field rather than the worksheet parameter, so
		/// callers set _workSheet to the sheet first; the parameter is used only for merged regions
		/// and the row and column check.
		/// </summary>
		internal void DrawWorkSheet(IWorksheet worksheet, int sheetsCount, LayoutOptions layoutOptions)
		{
			if (_workSheet.PivotTables.Count > 0)
			{
				// After the loop, _pivotImpl and _pivotTableRange refer to the last pivot table. A
				// pivot table that is not a PivotTableImpl returns from the whole method before
				// anything is drawn.
				for (int i = 0; i < _workSheet.PivotTables.Count; i++)
				{
					var pivotTable = _workSheet.PivotTables[i];
					this._pivotImpl = pivotTable as PivotTableImpl;
					if (_pivotImpl == null)
						return;
					if (_pivotImpl.CustomStyleName != null)
					{
						string message = "Custom style in the pivot Table : \"" + pivotTable.Name + "\" is not supported.";
						RaiseWarning(message, WarningType.Exceptions);
					}
					var workbook = _workBook as WorkbookImpl;
					if (((PivotTableImpl)pivotTable).Cache != null && ((PivotTableImpl)pivotTable).Cache.SourceRange != null)
					{
						if (_workBook.BuiltInDocumentProperties[ExcelBuiltInProperty.ApplicationName].Text == "Essential XlsIO" || (workbook != null && workbook.IsCellModified)
							|| (pivotTable.Options.RowLayout != PivotTableRowLayout.Tabular || _pivotImpl.CustomStyleName == null))
						{
							// Layout is rerun only for caches that refresh on load or for
							// non-tabular row layouts.
							if (((PivotTableImpl)pivotTable).Cache.IsRefreshOnLoad || pivotTable.Options.RowLayout != PivotTableRowLayout.Tabular)
								pivotTable.Layout();
						}
					}
					this._pivotTableRange = pivotTable.Location;
				}
			}
			else
			{
				_pivotImpl = null;
				_pivotTableRange = null;
			}
			// A valid print area keeps the full used range; otherwise the used range is trimmed by
			// GetActualUsedRange.
			if (_workSheet.PageSetup.PrintArea != null && !_workSheet.PageSetup.PrintArea.Contains("#REF"))
			{
				_sheetUsedRange = _workSheet.UsedRange;
			}
			else
				_sheetUsedRange = GetActualUsedRange(_workSheet, _workSheet.UsedRange, true, true, false);
			var impl = worksheet as WorksheetImpl;
			if (impl != null)
			{
				_mergedRegions = impl.BuildMergedRegions();
			}
			// Page setup and helper objects are rebuilt for every sheet from the range chosen
			// above.
			_pageSetupOption = new PageSetupOption((WorksheetImpl)_workSheet, _sheetUsedRange, this);
			_helper = new HelperMethods(_pageSetupOption);
			InitializaSheetSettings();

			// If the before-drawn handler returns true, the sheet is skipped entirely, including
			// the after-drawn event.
			if (!RaiseSheetBeforeDrawn(_workSheet.Index))
			{
				if (_excelToPdfSettings.ExportBookmarks || _bookmark)
					_excelToPdfSettings.ExportBookmarks = true;
				WorksheetImpl tempWorksheet = (WorksheetImpl)_workSheet;
				OnProgressChanged(sheetsCount, this._workSheet.Index);
				bool isSheetDrawn = false;
				// Only a visible sheet that has content with rows or columns, or has shapes, is
				// drawn.
				if ((!tempWorksheet.IsEmpty && (worksheet.Rows.Length > 0 || worksheet.Columns.Length > 0)) || tempWorksheet.Shapes.Count > 0)
				{
					if (tempWorksheet.Visibility == WorksheetVisibility.Visible)
					{
						_isNothingDrawn = false;
						_pdfPageTemplate = null;
						_pdfTemplateCollection = new List<PdfTemplate>();
						_headerFooter = new List<HeaderFooter>();
						// Right-to-left rendering follows each sheet's own setting.
						_excelToPdfSettings.EnableRTL = _workSheet.IsRightToLeft;
						_fontTableColors = null;
						if (_workSheet.ListObjects.Count != 0)
						{
							_tableStyle = new TableStyleRenderer(_workSheet.ListObjects);
							_tableBorderColorList = _tableStyle.ApplyStyles(_workSheet, out _fontTableColors);
						}
						// The layoutOptions argument was read once by the caller, so an Automatic
						// value is resolved again from each sheet's page setup.
						if (layoutOptions == LayoutOptions.Automatic)
						{
							_excelToPdfSettings.LayoutOptions = GetLayoutOptions(_workSheet.PageSetup as PageSetupBaseImpl);
						}
						// Page breaks are computed over the print areas when present, otherwise
						// over the used range.
						IRange[] ranges = _pageSetupOption.GetBreakRanges(_excelToPdfSettings.LayoutOptions, _pageSetupOption.HasPrintArea ? _pageSetupOption.PrintAreas : new IRange[] { _sheetUsedRange });
						_pdfDocument = this.DrawSheet(_workSheet, ranges);
						// The conditional-format list is cleared once the sheet is drawn.
						_sortedListCf.Clear();
						isSheetDrawn = true;
					}
				}
				if (!isSheetDrawn && _excelToPdfSettings.ThrowWhenExcelFileIsEmpty)
				{
					// The empty-document exception is raised only when nothing was drawn, the
					// sheet is not hidden and no sheet or chart sheet has been drawn yet (drawing one
					// clears _isNothingDrawn).
					if (tempWorksheet.Visibility != WorksheetVisibility.Hidden && this._isNothingDrawn)
						throw new ExcelToPDFConverterException("The Empty Excel Document cannot be converted to an PDF document. You can disable this exception by using Boolean ThrowWhenExcelFileIsEmpty property to True or False.");
				}
				OnSheetAfterDrawn(_workSheet.Index);
			}
			_mergedRegions.Clear();
			_mergedRegions = null;
		}
	}
}
