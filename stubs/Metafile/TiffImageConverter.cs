// Stand-in for the TIFF converter: SkiaSharp cannot decode TIFF, so this reads the first frame of a baseline TIFF
// (strips, 8-bit grey/RGB/RGBA/palette or 1-bit, uncompressed, PackBits, LZW or Deflate) and writes it as PNG.
// Anything else (tiles, JPEG-in-TIFF, 16-bit) is not decoded: ConvertToPng then hands back the original stream unchanged.
using System;
using System.IO;
using System.IO.Compression;
using SkiaSharp;

namespace Syncfusion.XlsIORenderer
{
	public static class TiffImageConverter
	{
		public static Stream ConvertToPng(Stream tiffStream)
		{
			if (tiffStream.CanSeek)
				tiffStream.Position = 0;
			byte[] bytes = Syncfusion.Drawing.Image.ReadAll(tiffStream);
			using SKBitmap bitmap = DecodeFirstFrame(bytes);
			if (bitmap == null)
				return new MemoryStream(bytes);
			var png = new MemoryStream();
			using (SKImage image = SKImage.FromBitmap(bitmap))
			using (SKData data = image.Encode(SKEncodedImageFormat.Png, 100))
				data.SaveTo(png);
			png.Position = 0;
			return png;
		}

		public static SKBitmap DecodeFirstFrame(byte[] d)
		{
			try
			{
				return Decode(d);
			}
			catch (Exception)
			{
				return null;
			}
		}

		private static SKBitmap Decode(byte[] d)
		{
			if (d.Length < 8 || !((d[0] == 'I' && d[1] == 'I') || (d[0] == 'M' && d[1] == 'M')))
				return null;
			bool le = d[0] == 'I';
			int U16(int o) => le ? d[o] | d[o + 1] << 8 : d[o] << 8 | d[o + 1];
			int U32(int o) => le ? d[o] | d[o + 1] << 8 | d[o + 2] << 16 | d[o + 3] << 24 : d[o] << 24 | d[o + 1] << 16 | d[o + 2] << 8 | d[o + 3];
			int ifd = U32(4);
			int count = U16(ifd);
			int width = 0, height = 0, compression = 1, photometric = 1, spp = 1, bits = 1, rowsPerStrip = int.MaxValue, predictor = 1, extra = 0, planar = 1;
			int[] offsets = null, byteCounts = null, colorMap = null;
			int[] Values(int entry)
			{
				int type = U16(entry + 2), n = U32(entry + 4), size = type == 3 ? 2 : type == 4 ? 4 : 1;
				int at = n * size > 4 ? U32(entry + 8) : entry + 8;
				var values = new int[n];
				for (int i = 0; i < n; i++)
					values[i] = size == 2 ? U16(at + i * 2) : size == 4 ? U32(at + i * 4) : d[at + i];
				return values;
			}
			for (int i = 0; i < count; i++)
			{
				int e = ifd + 2 + i * 12;
				int[] v = Values(e);
				switch (U16(e))
				{
					case 256: width = v[0]; break;
					case 257: height = v[0]; break;
					case 258: bits = v[0]; break;
					case 259: compression = v[0]; break;
					case 262: photometric = v[0]; break;
					case 273: offsets = v; break;
					case 277: spp = v[0]; break;
					case 278: rowsPerStrip = v[0]; break;
					case 279: byteCounts = v; break;
					case 284: planar = v[0]; break;
					case 317: predictor = v[0]; break;
					case 320: colorMap = v; break;
					case 338: extra = v[0]; break;
				}
			}
			if (width <= 0 || height <= 0 || offsets == null || byteCounts == null || planar != 1 || (bits != 8 && bits != 1))
				return null;
			int rowBytes = (width * spp * bits + 7) / 8;
			var raw = new byte[rowBytes * height];
			int filled = 0;
			for (int s = 0; s < offsets.Length && filled < raw.Length; s++)
			{
				var strip = new byte[byteCounts[s]];
				Array.Copy(d, offsets[s], strip, 0, strip.Length);
				byte[] plain = compression switch
				{
					1 => strip,
					5 => Lzw(strip),
					32773 => PackBits(strip),
					8 or 32946 => Inflate(strip),
					_ => null
				};
				if (plain == null)
					return null;
				int n = Math.Min(plain.Length, raw.Length - filled);
				Array.Copy(plain, 0, raw, filled, n);
				filled += n;
			}
			if (predictor == 2 && bits == 8)
			{
				for (int y = 0; y < height; y++)
				{
					for (int x = spp; x < width * spp; x++)
						raw[y * rowBytes + x] += raw[y * rowBytes + x - spp];
				}
			}
			var bitmap = new SKBitmap(new SKImageInfo(width, height, SKColorType.Bgra8888, SKAlphaType.Unpremul));
			var pixels = new byte[width * height * 4];
			for (int y = 0; y < height; y++)
			{
				for (int x = 0; x < width; x++)
				{
					int o = y * rowBytes, p = (y * width + x) * 4;
					byte r, g, b, a = 255;
					if (bits == 1)
					{
						bool on = (raw[o + x / 8] >> (7 - x % 8) & 1) == 1;
						r = g = b = (byte)(on == (photometric == 1) ? 255 : 0);
					}
					else if (photometric == 3 && colorMap != null)
					{
						int index = raw[o + x * spp], colors = colorMap.Length / 3;
						r = (byte)(colorMap[index] >> 8);
						g = (byte)(colorMap[colors + index] >> 8);
						b = (byte)(colorMap[2 * colors + index] >> 8);
					}
					else if (photometric == 2 && spp >= 3)
					{
						r = raw[o + x * spp];
						g = raw[o + x * spp + 1];
						b = raw[o + x * spp + 2];
						if (spp >= 4)
						{
							a = raw[o + x * spp + 3];
							// Associated (premultiplied) alpha is undone.
							if (extra == 1 && a > 0 && a < 255)
							{
								r = (byte)Math.Min(255, r * 255 / a);
								g = (byte)Math.Min(255, g * 255 / a);
								b = (byte)Math.Min(255, b * 255 / a);
							}
						}
					}
					else if (photometric <= 1)
					{
						byte v = raw[o + x * spp];
						r = g = b = photometric == 0 ? (byte)(255 - v) : v;
						if (spp >= 2)
							a = raw[o + x * spp + 1];
					}
					else
					{
						bitmap.Dispose();
						return null;
					}
					pixels[p] = b;
					pixels[p + 1] = g;
					pixels[p + 2] = r;
					pixels[p + 3] = a;
				}
			}
			System.Runtime.InteropServices.Marshal.Copy(pixels, 0, bitmap.GetPixels(), pixels.Length);
			return bitmap;
		}

		private static byte[] PackBits(byte[] src)
		{
			var output = new MemoryStream();
			for (int i = 0; i < src.Length;)
			{
				int n = (sbyte)src[i++];
				if (n >= 0)
				{
					output.Write(src, i, Math.Min(n + 1, src.Length - i));
					i += n + 1;
				}
				else if (n != -128 && i < src.Length)
				{
					for (int k = 0; k < 1 - n; k++)
						output.WriteByte(src[i]);
					i++;
				}
			}
			return output.ToArray();
		}

		private static byte[] Inflate(byte[] src)
		{
			using var z = new ZLibStream(new MemoryStream(src), CompressionMode.Decompress);
			var output = new MemoryStream();
			z.CopyTo(output);
			return output.ToArray();
		}

		// TIFF LZW: MSB-first codes of 9 to 12 bits, 256 = clear, 257 = end, code width grows one code early.
		private static byte[] Lzw(byte[] src)
		{
			var output = new MemoryStream();
			var table = new byte[4096][];
			for (int i = 0; i < 256; i++)
				table[i] = new[] { (byte)i };
			int next = 258, width = 9, bitPos = 0;
			byte[] previous = null;
			while (true)
			{
				if (bitPos + width > src.Length * 8)
					break;
				int code = 0;
				for (int k = 0; k < width; k++, bitPos++)
					code = code << 1 | (src[bitPos >> 3] >> (7 - (bitPos & 7)) & 1);
				if (code == 257)
					break;
				if (code == 256)
				{
					next = 258;
					width = 9;
					previous = null;
					continue;
				}
				byte[] entry;
				if (code < next && table[code] != null)
					entry = table[code];
				else if (previous != null)
				{
					entry = new byte[previous.Length + 1];
					previous.CopyTo(entry, 0);
					entry[previous.Length] = previous[0];
				}
				else
					break;
				output.Write(entry, 0, entry.Length);
				if (previous != null && next < 4096)
				{
					var added = new byte[previous.Length + 1];
					previous.CopyTo(added, 0);
					added[previous.Length] = entry[0];
					table[next++] = added;
				}
				previous = entry;
				if (next + 1 >= 1 << width && width < 12)
					width++;
			}
			return output.ToArray();
		}
	}
}
