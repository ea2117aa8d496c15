// Stand-in for the drawing library's shape-text helper (Syncfusion.Drawing.Helper).
using Syncfusion.XlsIO.Implementation.Shapes;

namespace Syncfusion.Drawing
{
	public static class Helper
	{
		// A text rotation in degrees, as text ("90", "-90", "270", "255" for stacked), to the text box direction.
		public static TextDirection SetTextDirection(string textRotation)
		{
			switch ((textRotation ?? string.Empty).Trim())
			{
				case "90":
				case "-270":
					return TextDirection.RotateAllText90;
				case "270":
				case "-90":
					return TextDirection.RotateAllText270;
				case "255":
					return TextDirection.StackedLeftToRight;
				default:
					return TextDirection.Horizontal;
			}
		}
	}
}
