// Stand-in for the metafile (EMF/WMF) renderer. Plain stand-in: it renders nothing, and returns null (no image bytes, no PDF template)
// without throwing, so the converter's own fallbacks decide what happens to a metafile picture.
using System.IO;
using Syncfusion.Pdf.Graphics;

namespace Syncfusion.XlsIORenderer
{
	public class MetafileRenderer
	{
		// Would rasterise the metafile to PNG bytes; null means "could not convert".
		public static byte[] ConvertToImageBytes(Stream metafileStream)
		{
			return null;
		}

		// Would replay the metafile as vector drawing into a PDF template; null means "no template".
		public PdfTemplate ConvertToPdfTemplate(Stream metafileStream, out byte[] metafileBytes)
		{
			metafileBytes = null;
			return null;
		}
	}
}
