// Stand-in for the drawing library's GDI-style enumerations (Syncfusion.Drawing.SkiaSharpHelper), read by the SkiaSharp-backed graphics.
namespace Syncfusion.Drawing.SkiaSharpHelper
{
	public enum ColorAdjustType
	{
		Default,
		Bitmap,
		Brush,
		Pen,
		Text
	}

	public enum ColorMatrixFlag
	{
		Default,
		SkipGrays,
		AltGrays
	}

	public enum CompositingMode
	{
		SourceOver,
		SourceCopy
	}

	public enum CompositingQuality
	{
		Default,
		HighSpeed,
		HighQuality,
		GammaCorrected,
		AssumeLinear
	}

	public enum DashStyle
	{
		Solid,
		Dash,
		Dot,
		DashDot,
		DashDotDot,
		Custom
	}

	public enum EmfType
	{
		EmfOnly = 3,
		EmfPlusOnly = 4,
		EmfPlusDual = 5
	}

	public enum ImageLockMode
	{
		ReadOnly = 1,
		WriteOnly = 2,
		ReadWrite = 3
	}

	public enum InterpolationMode
	{
		Default,
		Low,
		High,
		Bilinear,
		Bicubic,
		NearestNeighbor,
		HighQualityBilinear,
		HighQualityBicubic
	}

	public enum MatrixOrder
	{
		Prepend,
		Append
	}

	public enum MetafileFrameUnit
	{
		Pixel = 2,
		Point = 3,
		Inch = 4,
		Document = 5,
		Millimeter = 6,
		GdiCompatible = 7
	}

	public enum PixelFormat
	{
		Format24bppRgb = 137224,
		Format32bppRgb = 139273,
		Format32bppArgb = 2498570,
		Format32bppPArgb = 925707
	}

	public enum PixelOffsetMode
	{
		Default,
		HighSpeed,
		HighQuality,
		None,
		Half
	}

	public enum SmoothingMode
	{
		Default,
		HighSpeed,
		HighQuality,
		None,
		AntiAlias
	}

	public enum HatchStyle
	{
		None = -1,
		Horizontal = 0,
		Vertical,
		ForwardDiagonal,
		BackwardDiagonal,
		Cross,
		LargeGrid = Cross,
		DiagonalCross,
		Percent05,
		Percent10,
		Percent20,
		Percent25,
		Percent30,
		Percent40,
		Percent50,
		Percent60,
		Percent70,
		Percent75,
		Percent80,
		Percent90,
		LightDownwardDiagonal,
		LightUpwardDiagonal,
		DarkDownwardDiagonal,
		DarkUpwardDiagonal,
		WideDownwardDiagonal,
		WideUpwardDiagonal,
		LightVertical,
		LightHorizontal,
		NarrowVertical,
		NarrowHorizontal,
		DarkVertical,
		DarkHorizontal,
		DashedDownwardDiagonal,
		DashedUpwardDiagonal,
		DashedHorizontal,
		DashedVertical,
		SmallConfetti,
		LargeConfetti,
		ZigZag,
		Wave,
		DiagonalBrick,
		HorizontalBrick,
		Weave,
		Plaid,
		Divot,
		DottedGrid,
		DottedDiamond,
		Shingle,
		Trellis,
		Sphere,
		SmallGrid,
		SmallCheckerBoard,
		LargeCheckerBoard,
		OutlinedDiamond,
		SolidDiamond
	}
}
