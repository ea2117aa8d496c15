using System;
using System.Diagnostics;
using System.IO;
using Syncfusion.Pdf;
using Syncfusion.XlsIO;
using Syncfusion.XlsIORenderer;
using Xunit;

// Test helpers: convert through the public start, save, and read the saved file back with poppler's tools.
static class Pdf
{
	public static string Save(PdfDocument pdf)
	{
		string path = Path.Combine(Path.GetTempPath(), "xlsio-test-" + Guid.NewGuid().ToString("N") + ".pdf");
		using (FileStream file = File.Create(path))
			pdf.Save(file);
		pdf.Close(true);
		return path;
	}

	public static string Convert(IWorkbook workbook, XlsIORendererSettings settings = null)
	{
		return Save(new XlsIORenderer().ConvertToPDF(workbook, settings));
	}

	public static string Convert(IWorksheet worksheet, XlsIORendererSettings settings = null)
	{
		return Save(new XlsIORenderer().ConvertToPDF(worksheet, settings));
	}

	// The text of the whole file, or of one page (1-based).
	public static string Text(string path, int page = 0)
	{
		return Run("pdftotext", (page > 0 ? "-f " + page + " -l " + page + " " : "") + "-layout \"" + path + "\" -");
	}

	// The page drawn as SVG by poppler: strokes and fills as paths in page points.
	public static string Svg(string path) => Run("pdftocairo", "-svg \"" + path + "\" -");

	public static int PageCount(string path)
	{
		foreach (string line in Run("pdfinfo", "\"" + path + "\"").Split('\n'))
			if (line.StartsWith("Pages:", StringComparison.Ordinal))
				return int.Parse(line.Substring(6).Trim());
		return 0;
	}

	public static string Run(string tool, string arguments)
	{
		ProcessStartInfo info = new ProcessStartInfo(tool, arguments) { RedirectStandardOutput = true, UseShellExecute = false };
		using (Process process = Process.Start(info))
		{
			string output = process.StandardOutput.ReadToEnd();
			process.WaitForExit();
			Assert.Equal(0, process.ExitCode);
			return output;
		}
	}
}
