/*
 * Converts in-memory workbooks and worksheets with the XlsIO renderer through the Pdf helpers,
 * then checks the text read back from the result. One test checks the order of the sheets' text in
 * a two-sheet workbook, and the other checks formula values after one cell changes between two
 * conversions.
 */
using System;
using Syncfusion.XlsIO;
using Xunit;

public class ConvertTests
{
	[Fact]
	public void WorkbookOfTwoSheetsShowsEachSheetInOrder()
	{
		using (ExcelEngine engine = new ExcelEngine())
		{
			IWorkbook workbook = engine.Excel.Workbooks.Create(2);
			workbook.Worksheets[0].Range["A1"].Text = "FirstSheetText";
			workbook.Worksheets[0].Range["B2"].Number = 42;
			workbook.Worksheets[1].Range["A1"].Text = "SecondSheetText";
			string text = Pdf.Text(Pdf.Convert(workbook));
			int first = text.IndexOf("FirstSheetText", StringComparison.Ordinal);
			int second = text.IndexOf("SecondSheetText", StringComparison.Ordinal);
			// The second sheet's text must come after the first's; the whole text is passed as the
			// failure message.
			Assert.True(first >= 0 && second > first, text);
			Assert.Contains("42", text);
		}
	}

	// A workbook changed in memory has its formulas worked out again at each conversion.
	[Fact]
	public void FormulasShowTheirCurrentValueAtEachConversion()
	{
		using (ExcelEngine engine = new ExcelEngine())
		{
			IWorksheet sheet = engine.Excel.Workbooks.Create(1).Worksheets[0];
			sheet.Range["A1"].Number = 2;
			sheet.Range["A2"].Formula = "=A1*3";
			// The stored result is 99 but A1*3 is 2*3 = 6, so finding 6 and not 99 shows the
			// formula was evaluated.
			sheet.Range["A2"].FormulaNumberValue = 99;
			sheet.Range["B1"].Formula = "=FOOBAR(1)";
			// FOOBAR is not a known function, so the assertion below expects its stored value 7 to
			// be shown.
			sheet.Range["B1"].FormulaNumberValue = 7;
			string text = Pdf.Text(Pdf.Convert(sheet));
			Assert.Contains("6", text);
			Assert.DoesNotContain("99", text);
			Assert.Contains("7", text);
			// On the next conversion A2 must read 5*3 = 15.
			sheet.Range["A1"].Number = 5;
			Assert.Contains("15", Pdf.Text(Pdf.Convert(sheet)));
		}
	}
}
