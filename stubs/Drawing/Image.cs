// Stand-in for the drawing library's encoded picture (Syncfusion.Drawing.Image): the bytes of a picture as stored in a workbook, with its format and pixel size.
using System;
using System.IO;
using SkiaSharp;

namespace Syncfusion.Drawing
{
	public class Image : IDisposable
	{
		public Image(byte[] data)
		{
			ImageData = data ?? Array.Empty<byte>();
			RawFormat = DetectFormat(ImageData);
			var size = ReadSize(ImageData, RawFormat);
			Width = size.Width;
			Height = size.Height;
		}

		public Image(Stream stream) : this(ReadAll(stream))
		{
		}

		public static Image FromStream(Stream stream)
		{
			return new Image(stream);
		}

		public byte[] ImageData { get; }
		public ImageFormat RawFormat { get; set; }
		public ImageFormat Format => RawFormat == ImageFormat.Tiff ? ImageFormat.Png : RawFormat;
		public int Width { get; }
		public int Height { get; }

		public void Dispose()
		{
		}

		internal static byte[] ReadAll(Stream stream)
		{
			if (stream is MemoryStream ms && ms.Position == 0)
				return ms.ToArray();
			var copy = new MemoryStream();
			stream.CopyTo(copy);
			return copy.ToArray();
		}

		public static ImageFormat DetectFormat(byte[] d)
		{
			if (d == null || d.Length < 4)
				return 0;
			if (d[0] == 0x89 && d[1] == 'P' && d[2] == 'N' && d[3] == 'G')
				return ImageFormat.Png;
			if (d[0] == 0xFF && d[1] == 0xD8)
				return ImageFormat.Jpeg;
			if (d[0] == 'G' && d[1] == 'I' && d[2] == 'F')
				return ImageFormat.Gif;
			if (d[0] == 'B' && d[1] == 'M')
				return ImageFormat.Bmp;
			if ((d[0] == 'I' && d[1] == 'I' && d[2] == 42) || (d[0] == 'M' && d[1] == 'M' && d[3] == 42))
				return ImageFormat.Tiff;
			if (d[0] == 0 && d[1] == 0 && d[2] == 1 && d[3] == 0)
				return ImageFormat.Icon;
			if (d[0] == 1 && d[1] == 0 && d[2] == 0 && d[3] == 0 && d.Length > 44 && d[40] == ' ' && d[41] == 'E' && d[42] == 'M' && d[43] == 'F')
				return ImageFormat.Emf;
			if ((d[0] == 0xD7 && d[1] == 0xCD && d[2] == 0xC6 && d[3] == 0x9A) || (d[0] == 1 && d[1] == 0 && d[2] == 9 && d[3] == 0) || (d[0] == 2 && d[1] == 0 && d[2] == 9 && d[3] == 0))
				return ImageFormat.Wmf;
			return 0;
		}

		// Pixel size: raster formats through SkiaSharp's codec; metafiles and TIFF from their headers.
		private static Size ReadSize(byte[] d, ImageFormat format)
		{
			switch (format)
			{
				case ImageFormat.Emf:
					{
						// EMR_HEADER: bounds (device units) at 8..23.
						int l = BitConverter.ToInt32(d, 8), t = BitConverter.ToInt32(d, 12), r = BitConverter.ToInt32(d, 16), b = BitConverter.ToInt32(d, 20);
						return new Size(Math.Max(1, r - l + 1), Math.Max(1, b - t + 1));
					}
				case ImageFormat.Wmf:
					if (d[0] == 0xD7 && d.Length >= 22)
					{
						// Placeable header: bounding box in logical units, with units per inch at 14.
						int l = BitConverter.ToInt16(d, 6), t = BitConverter.ToInt16(d, 8), r = BitConverter.ToInt16(d, 10), b = BitConverter.ToInt16(d, 12);
						int inch = BitConverter.ToUInt16(d, 14);
						float k = inch > 0 ? 96f / inch : 1f;
						return new Size(Math.Max(1, (int)Math.Round(Math.Abs(r - l) * k)), Math.Max(1, (int)Math.Round(Math.Abs(b - t) * k)));
					}
					return new Size(1, 1);
				case ImageFormat.Tiff:
					return ReadTiffSize(d);
			}
			try
			{
				using var codec = SKCodec.Create(new SKMemoryStream(d));
				if (codec != null)
					return new Size(codec.Info.Width, codec.Info.Height);
			}
			catch (Exception)
			{
			}
			if (format == ImageFormat.Icon && d.Length >= 8)
				return new Size(d[6] == 0 ? 256 : d[6], d[7] == 0 ? 256 : d[7]);
			return Size.Empty;
		}

		// Dots per inch stored in a PNG (pHYs), JPEG (JFIF) or BMP header; 96 when none is stored.
		public static SizeF ReadResolution(byte[] d, ImageFormat format)
		{
			try
			{
				if (format == ImageFormat.Png)
				{
					for (int o = 8; o + 12 <= d.Length;)
					{
						int length = d[o] << 24 | d[o + 1] << 16 | d[o + 2] << 8 | d[o + 3];
						if (d[o + 4] == 'p' && d[o + 5] == 'H' && d[o + 6] == 'Y' && d[o + 7] == 's' && d[o + 16] == 1)
						{
							int x = d[o + 8] << 24 | d[o + 9] << 16 | d[o + 10] << 8 | d[o + 11], y = d[o + 12] << 24 | d[o + 13] << 16 | d[o + 14] << 8 | d[o + 15];
							return new SizeF(x * 0.0254f, y * 0.0254f);
						}
						if (d[o + 4] == 'I' && d[o + 5] == 'D' && d[o + 6] == 'A' && d[o + 7] == 'T')
							break;
						o += length + 12;
					}
				}
				else if (format == ImageFormat.Jpeg && d.Length > 18 && d[2] == 0xFF && d[3] == 0xE0 && d[6] == 'J' && d[7] == 'F' && d[13] != 0)
				{
					float k = d[13] == 2 ? 2.54f : 1f;
					return new SizeF((d[14] << 8 | d[15]) * k, (d[16] << 8 | d[17]) * k);
				}
				else if (format == ImageFormat.Bmp && d.Length > 46)
				{
					int x = BitConverter.ToInt32(d, 38), y = BitConverter.ToInt32(d, 42);
					if (x > 0 && y > 0)
						return new SizeF(x * 0.0254f, y * 0.0254f);
				}
			}
			catch (IndexOutOfRangeException)
			{
			}
			return new SizeF(96f, 96f);
		}

		private static Size ReadTiffSize(byte[] d)
		{
			bool le = d[0] == 'I';
			int U16(int o) => le ? d[o] | d[o + 1] << 8 : d[o] << 8 | d[o + 1];
			int U32(int o) => le ? d[o] | d[o + 1] << 8 | d[o + 2] << 16 | d[o + 3] << 24 : d[o] << 24 | d[o + 1] << 16 | d[o + 2] << 8 | d[o + 3];
			int ifd = U32(4), w = 0, h = 0;
			if (ifd <= 0 || ifd + 2 > d.Length)
				return Size.Empty;
			int n = U16(ifd);
			for (int i = 0; i < n; i++)
			{
				int e = ifd + 2 + i * 12;
				if (e + 12 > d.Length)
					break;
				int tag = U16(e), type = U16(e + 2);
				int value = type == 3 ? U16(e + 8) : U32(e + 8);
				if (tag == 256)
					w = value;
				else if (tag == 257)
					h = value;
			}
			return new Size(w, h);
		}
	}
}
