using System;
using System.Text.RegularExpressions;
using Syncfusion.XlsIO;
using Syncfusion.XlsIO.Implementation;
using Syncfusion.XlsIORenderer;
using Xunit;

// Mended slips whose jobs' tests would not show them.
public class SlipTests
{
	[Fact]
	public void EmptyFileThrowsOnlyWhenNothingBeforeHadContent()
	{
		XlsIORendererSettings settings = new XlsIORendererSettings { ThrowWhenExcelFileIsEmpty = true };
		using (ExcelEngine engine = new ExcelEngine())
		{
			IWorkbook empty = engine.Excel.Workbooks.Create(1);
			Exception error = Record.Exception(() => new XlsIORenderer().ConvertToPDF(empty, settings));
			Assert.NotNull(error);
			Assert.Contains("Empty Excel Document", error.Message);
			IWorkbook partly = engine.Excel.Workbooks.Create(2);
			partly.Worksheets[0].Range["A1"].Text = "Content";
			Assert.Contains("Content", Pdf.Text(Pdf.Convert(partly, new XlsIORendererSettings { ThrowWhenExcelFileIsEmpty = true })));
		}
	}

	[Fact]
	public void BracesInSheetNameReachTheHeader()
	{
		using (ExcelEngine engine = new ExcelEngine())
		{
			IWorksheet sheet = engine.Excel.Workbooks.Create(1).Worksheets[0];
			sheet.Name = "Plan{1}";
			sheet.Range["A1"].Text = "Body";
			sheet.PageSetup.CenterHeader = "&A";
			Assert.Contains("Plan{1}", Pdf.Text(Pdf.Convert(sheet)));
		}
	}

	[Fact]
	public void TaggedPagesAreNumberedOnceEach()
	{
		using (ExcelEngine engine = new ExcelEngine())
		{
			IWorkbook workbook = engine.Excel.Workbooks.Create(2);
			foreach (IWorksheet sheet in workbook.Worksheets)
			{
				sheet.Range["A1"].Text = "Sheet " + sheet.Name;
				sheet.Range["A100"].Text = "End";
				sheet.PageSetup.CenterFooter = "No. &P";
			}
			string path = Pdf.Convert(workbook, new XlsIORendererSettings { AutoTag = true, LayoutOptions = LayoutOptions.NoScaling });
			int pages = Pdf.PageCount(path);
			Assert.True(pages >= 4);
			for (int page = 1; page <= pages; page++)
				Assert.Matches(new Regex("No\\. " + page + "\\b"), Pdf.Text(path, page));
		}
	}

	[Fact]
	public void ChartSheetFollowsItsHeaderAndFooterSwitches()
	{
		using (ExcelEngine engine = new ExcelEngine())
		{
			XlsIORenderer renderer = new XlsIORenderer();
			((ApplicationImpl)engine.Excel).XlsIORenderer = renderer;
			IWorkbook workbook = engine.Excel.Workbooks.Create(1);
			workbook.Worksheets[0].Range["A1"].Number = 3;
			workbook.Worksheets[0].Range["A2"].Number = 5;
			IChart chart = workbook.Charts.Add();
			chart.DataRange = workbook.Worksheets[0].Range["A1:A2"];
			chart.PageSetup.CenterHeader = "ChartHead";
			chart.PageSetup.CenterFooter = "ChartFoot";
			XlsIORendererSettings settings = new XlsIORendererSettings();
			settings.HeaderFooterOption.ShowHeader = false;
			string text = Pdf.Text(Pdf.Save(renderer.ConvertToPDF(workbook, settings)));
			Assert.DoesNotContain("ChartHead", text);
			Assert.Contains("ChartFoot", text);
		}
	}

	[Fact]
	public void NotesAtSheetEndAreListedNotDrawnInPlace()
	{
		using (ExcelEngine engine = new ExcelEngine())
		{
			IWorksheet sheet = engine.Excel.Workbooks.Create(1).Worksheets[0];
			sheet.Range["B2"].Text = "Noted cell";
			sheet.Range["H12"].Text = "Far";
			ICommentShape note = sheet.Range["B2"].AddComment();
			note.Text = "Check this figure";
			note.IsVisible = true;
			sheet.PageSetup.PrintComments = ExcelPrintLocation.PrintSheetEnd;
			string text = Pdf.Text(Pdf.Convert(sheet));
			Assert.Single(Regex.Matches(text, "Check this figure"));
		}
	}
}
