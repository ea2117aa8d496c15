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
			Assert.True(first >= 0 && second > first, text);
			Assert.Contains("42", text);
		}
	}
}
