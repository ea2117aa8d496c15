using System;
using System.Diagnostics;
using System.IO;
using Syncfusion.Pdf;
using Syncfusion.XlsIO;
using Syncfusion.XlsIORenderer;
using Xunit;

public class ConvertTests
{
	[Fact]
	public void WorkbookOfTwoSheetsShowsEachSheetInOrder()
	{
		string path = Path.Combine(Path.GetTempPath(), "convert-" + Guid.NewGuid().ToString("N") + ".pdf");
		try
		{
			using (ExcelEngine engine = new ExcelEngine())
			{
				IWorkbook workbook = engine.Excel.Workbooks.Create(2);
				workbook.Worksheets[0].Range["A1"].Text = "FirstSheetText";
				workbook.Worksheets[0].Range["B2"].Number = 42;
				workbook.Worksheets[1].Range["A1"].Text = "SecondSheetText";
				PdfDocument pdf = new XlsIORenderer().ConvertToPDF(workbook);
				using (FileStream file = File.Create(path))
					pdf.Save(file);
				pdf.Close(true);
			}
			string text = PdfText(path);
			int first = text.IndexOf("FirstSheetText", StringComparison.Ordinal);
			int second = text.IndexOf("SecondSheetText", StringComparison.Ordinal);
			Assert.True(first >= 0, "first sheet text missing: " + text);
			Assert.True(second >= 0, "second sheet text missing: " + text);
			Assert.True(first < second, "sheets out of order: " + text);
			Assert.Contains("42", text);
		}
		finally
		{
			File.Delete(path);
		}
	}

	static string PdfText(string path)
	{
		ProcessStartInfo info = new ProcessStartInfo("pdftotext", "\"" + path + "\" -")
		{
			RedirectStandardOutput = true,
			UseShellExecute = false
		};
		using (Process process = Process.Start(info))
		{
			string text = process.StandardOutput.ReadToEnd();
			process.WaitForExit();
			Assert.Equal(0, process.ExitCode);
			return text;
		}
	}
}
