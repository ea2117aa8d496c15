// Stand-in for the spreadsheet model's message texts.

namespace Syncfusion.XlsIO.Implementation
{
	// Message texts of the model.
	public static partial class ExcelResources
	{
	}
}
