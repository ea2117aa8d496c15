// Stand-in for the drawing library's raster images (Syncfusion.Drawing.SkiaSharpHelper Image, Bitmap, BitmapData, Metafile), kept as SkiaSharp bitmaps.
using System;
using System.IO;
using System.Runtime.InteropServices;
using SkiaSharp;

namespace Syncfusion.Drawing.SkiaSharpHelper
{
	public class Image : IDisposable
	{
		// Pixels are premultiplied BGRA so SkiaSharp can draw into them; BitmapData hands out straight (unpremultiplied) BGRA.
		internal SKBitmap SkBitmap;
		private byte[] data;
		internal bool Dirty;

		protected Image()
		{
		}

		internal void Init(int width, int height)
		{
			SkBitmap = new SKBitmap(new SKImageInfo(Math.Max(1, width), Math.Max(1, height), SKColorType.Bgra8888, SKAlphaType.Premul));
			SkBitmap.Erase(SKColors.Transparent);
			Dirty = true;
		}

		// Decodes PNG, JPEG, BMP, GIF and ICO through SkiaSharp and TIFF through the small reader in stubs/Metafile;
		// a metafile or other undecodable recognised picture becomes a transparent raster of its header size that keeps the original bytes.
		internal void Init(byte[] bytes)
		{
			var info = new Syncfusion.Drawing.Image(bytes);
			RawFormat = info.RawFormat;
			SKBitmap decoded = null;
			if (RawFormat != ImageFormat.Emf && RawFormat != ImageFormat.Wmf)
			{
				using (SKCodec codec = SKCodec.Create(new SKMemoryStream(bytes)))
					decoded = codec == null ? null : SKBitmap.Decode(codec);
				if (decoded == null && RawFormat == ImageFormat.Tiff)
					decoded = Syncfusion.XlsIORenderer.TiffImageConverter.DecodeFirstFrame(bytes);
			}
			if (decoded == null)
			{
				if (RawFormat == 0)
					throw new ArgumentException("Parameter is not valid: the stream does not hold a supported picture.");
				Init(info.Width, info.Height);
			}
			else
			{
				SkBitmap = decoded.ColorType == SKColorType.Bgra8888 && decoded.AlphaType == SKAlphaType.Premul ? decoded : Convert(decoded);
			}
			data = bytes;
			Dirty = false;
			SizeF dpi = Syncfusion.Drawing.Image.ReadResolution(bytes, RawFormat);
			SetResolution(dpi.Width, dpi.Height);
		}

		private static SKBitmap Convert(SKBitmap src)
		{
			var dst = new SKBitmap(new SKImageInfo(src.Width, src.Height, SKColorType.Bgra8888, SKAlphaType.Premul));
			using (var canvas = new SKCanvas(dst))
			{
				canvas.Clear(SKColors.Transparent);
				canvas.DrawBitmap(src, 0, 0);
			}
			src.Dispose();
			return dst;
		}

		public int Width => SkBitmap.Width;
		public int Height => SkBitmap.Height;
		public Size Size => new Size(Width, Height);
		public ImageFormat RawFormat { get; set; }
		public PixelFormat PixelFormat => PixelFormat.Format32bppArgb;
		public float HorizontalResolution { get; private set; } = 96f;
		public float VerticalResolution { get; private set; } = 96f;

		// The original encoded bytes while the pixels are untouched, otherwise the current pixels as PNG.
		public byte[] ImageData
		{
			get
			{
				if (Dirty || data == null)
				{
					using var image = SKImage.FromBitmap(SkBitmap);
					using var encoded = image.Encode(SKEncodedImageFormat.Png, 100);
					data = encoded.ToArray();
					Dirty = false;
				}
				return data;
			}
		}

		public void SetResolution(float xDpi, float yDpi)
		{
			HorizontalResolution = xDpi > 0 ? xDpi : 96f;
			VerticalResolution = yDpi > 0 ? yDpi : 96f;
		}

		public static Image FromStream(Stream stream)
		{
			return new Bitmap(stream);
		}

		public static Image FromImage(Syncfusion.Drawing.Image image)
		{
			if (image == null)
				return null;
			var bitmap = new Bitmap(image.ImageData);
			bitmap.RawFormat = image.RawFormat;
			return bitmap;
		}

		// JPEG is written as JPEG; every other format as PNG (SkiaSharp has no BMP, GIF or TIFF encoder, and PNG keeps every pixel).
		public void Save(Stream stream, ImageFormat format)
		{
			using var image = SKImage.FromBitmap(SkBitmap);
			using var encoded = format == ImageFormat.Jpeg ? image.Encode(SKEncodedImageFormat.Jpeg, 90) : image.Encode(SKEncodedImageFormat.Png, 100);
			encoded.SaveTo(stream);
		}

		public virtual void Dispose()
		{
			SkBitmap?.Dispose();
			SkBitmap = null;
		}
	}

	public class Bitmap : Image
	{
		public Bitmap(int width, int height)
		{
			Init(width, height);
		}

		public Bitmap(int width, int height, PixelFormat format) : this(width, height)
		{
		}

		public Bitmap(Stream stream)
		{
			if (stream.CanSeek)
				stream.Position = 0;
			Init(Syncfusion.Drawing.Image.ReadAll(stream));
		}

		public Bitmap(byte[] bytes)
		{
			Init(bytes);
		}

		// A copy of another picture's pixels, resolution and format.
		public Bitmap(Image original)
		{
			Init(original.Width, original.Height);
			using (var canvas = new SKCanvas(SkBitmap))
				canvas.DrawBitmap(original.SkBitmap, 0, 0);
			RawFormat = original.RawFormat;
			SetResolution(original.HorizontalResolution, original.VerticalResolution);
		}

		public Color GetPixel(int x, int y)
		{
			SKColor c = SkBitmap.GetPixel(x, y);
			return Color.FromArgb(c.Alpha, c.Red, c.Green, c.Blue);
		}

		public void SetPixel(int x, int y, Color color)
		{
			SkBitmap.SetPixel(x, y, new SKColor(color.R, color.G, color.B, color.A));
			Dirty = true;
		}

		// Every pixel of exactly this colour becomes fully transparent.
		public void MakeTransparent(Color transparentColor)
		{
			var key = new SKColor(transparentColor.R, transparentColor.G, transparentColor.B, transparentColor.A);
			for (int y = 0; y < Height; y++)
			{
				for (int x = 0; x < Width; x++)
				{
					if (SkBitmap.GetPixel(x, y) == key)
						SkBitmap.SetPixel(x, y, SKColors.Transparent);
				}
			}
			Dirty = true;
		}

		// The locked area is copied into unmanaged memory as straight 32-bit BGRA (the byte order B, G, R, A of a 32bppArgb lock)
		// and written back on UnlockBits unless the lock was read-only.
		public BitmapData LockBits(Rectangle rect, ImageLockMode flags, PixelFormat format)
		{
			var data = new BitmapData
			{
				Width = rect.Width,
				Height = rect.Height,
				Stride = rect.Width * 4,
				Rect = rect,
				Mode = flags
			};
			data.Scan0 = Marshal.AllocHGlobal(data.Stride * rect.Height);
			var info = new SKImageInfo(rect.Width, rect.Height, SKColorType.Bgra8888, SKAlphaType.Unpremul);
			using (var pixmap = SkBitmap.PeekPixels())
				pixmap.ReadPixels(info, data.Scan0, data.Stride, rect.X, rect.Y);
			return data;
		}

		public void UnlockBits(BitmapData data)
		{
			if (data.Scan0 == IntPtr.Zero)
				return;
			if (data.Mode != ImageLockMode.ReadOnly)
			{
				var info = new SKImageInfo(data.Width, data.Height, SKColorType.Bgra8888, SKAlphaType.Unpremul);
				var target = new SKImageInfo(data.Width, data.Height, SKColorType.Bgra8888, SKAlphaType.Premul);
				using (var source = new SKPixmap(info, data.Scan0, data.Stride))
					source.ReadPixels(target, SkBitmap.GetPixels() + data.Rect.Y * SkBitmap.RowBytes + data.Rect.X * 4, SkBitmap.RowBytes);
				Dirty = true;
			}
			Marshal.FreeHGlobal(data.Scan0);
			data.Scan0 = IntPtr.Zero;
		}
	}

	public class BitmapData
	{
		public int Width { get; set; }
		public int Height { get; set; }
		public int Stride { get; set; }
		public IntPtr Scan0 { get; set; }
		internal Rectangle Rect;
		internal ImageLockMode Mode;
	}

	// A metafile that is being recorded: SkiaSharp cannot write EMF, so drawing lands on a raster of the frame size and nothing is written to the stream.
	public class Metafile : Image
	{
		public Metafile(Stream stream, IntPtr referenceHdc, Rectangle frameRect, MetafileFrameUnit frameUnit, EmfType type)
		{
			Init(frameRect.Width, frameRect.Height);
			RawFormat = ImageFormat.Emf;
		}
	}
}
