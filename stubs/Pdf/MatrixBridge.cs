// Stand-in for the PDF library's graphics transforms set from a drawing matrix (Syncfusion.Pdf.Graphics), through PDFsharp matrices.
using PdfSharp.Drawing;
using Matrix = Syncfusion.Drawing.SkiaSharpHelper.Matrix;

namespace Syncfusion.Pdf.Graphics
{
	public partial class PdfGraphics
	{
		private Matrix transform = new Matrix();

		// Replaces the transform set since the graphics began (the page or template origin stays).
		public Matrix Transform
		{
			get => transform.Clone();
			set
			{
				transform = value?.Clone() ?? new Matrix();
				SetTransform(PdfTransformationMatrix.ToX(transform));
			}
		}
	}
}

namespace Syncfusion.Pdf
{
	public partial class PdfTransformationMatrix
	{
		public Matrix Matrix
		{
			get
			{
				return new Matrix((float)M.M11, (float)M.M12, (float)M.M21, (float)M.M22, (float)M.OffsetX, (float)M.OffsetY);
			}
			set
			{
				M = ToX(value);
			}
		}

		internal static XMatrix ToX(Matrix m)
		{
			var e = m.Elements;
			return new XMatrix(e[0], e[1], e[2], e[3], e[4], e[5]);
		}
	}
}
