// Stand-in for the PDF library's certificate type, named by an alias in the converter.
namespace Syncfusion.Pdf.Security
{
	public class PdfCertificate
	{
	}
}

