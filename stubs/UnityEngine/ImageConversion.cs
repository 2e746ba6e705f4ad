// Stand-in for UnityEngine.ImageConversion: Texture2D.EncodeToPNG / EncodeToJPG writing real PNG (zlib, CRCs) and baseline JPEG files.
using System.IO;
using System.IO.Compression;

namespace UnityEngine
{
	public static class ImageConversion
	{
		private static uint[] crcTable;

		/// <summary>
		/// 8-bit RGB, or RGBA unless the texture is RGB24; the texture's top row (highest y) first.
		/// </summary>
		public static byte[] EncodeToPNG(this Texture2D tex)
		{
			int w = tex.width;
			int h = tex.height;
			// Every format other than RGB24, single-channel ones included, is written here as
			// 8-bit RGBA. Unity writes grayscale PNGs for single-channel formats such as R8, and
			// 16-bit grayscale for R16.
			bool alpha = tex.format != TextureFormat.RGB24;
			int channels = alpha ? 4 : 3;
			byte[] raw = new byte[(w * channels + 1) * h];
			int pos = 0;
			for (int row = 0; row < h; row++)
			{
				raw[pos++] = 0;
				for (int x = 0; x < w; x++)
				{
					Color c = tex.GetPixel(x, h - 1 - row);
					raw[pos++] = ToByte(c.r);
					raw[pos++] = ToByte(c.g);
					raw[pos++] = ToByte(c.b);
					if (alpha)
					{
						raw[pos++] = ToByte(c.a);
					}
				}
			}

			MemoryStream compressed = new MemoryStream();
			using (ZLibStream zlib = new ZLibStream(compressed, CompressionLevel.Optimal, true))
			{
				zlib.Write(raw, 0, raw.Length);
			}

			MemoryStream png = new MemoryStream();
			png.Write(new byte[] { 0x89, 0x50, 0x4E, 0x47, 0x0D, 0x0A, 0x1A, 0x0A }, 0, 8);
			byte[] header = new byte[13];
			WriteBigEndian(header, 0, w);
			WriteBigEndian(header, 4, h);
			header[8] = 8;
			header[9] = (byte)(alpha ? 6 : 2);
			WritePngChunk(png, "IHDR", header);
			WritePngChunk(png, "IDAT", compressed.ToArray());
			WritePngChunk(png, "IEND", new byte[0]);
			return png.ToArray();
		}

		public static byte[] EncodeToJPG(this Texture2D tex)
		{
			return EncodeToJPG(tex, 75);
		}

		/// <summary>
		/// Baseline JPEG, YCbCr without subsampling; quality 1..100 scales the standard quantisation tables. Alpha is dropped.
		/// </summary>
		public static byte[] EncodeToJPG(this Texture2D tex, int quality)
		{
			return new JpegWriter(tex, Mathf.Clamp(quality, 1, 100)).Write();
		}

		internal static byte ToByte(float v)
		{
			return (byte)Mathf.Clamp(Mathf.RoundToInt(v * 255f), 0, 255);
		}

		private static void WriteBigEndian(byte[] buffer, int offset, int value)
		{
			buffer[offset] = (byte)(value >> 24);
			buffer[offset + 1] = (byte)(value >> 16);
			buffer[offset + 2] = (byte)(value >> 8);
			buffer[offset + 3] = (byte)value;
		}

		private static void WritePngChunk(Stream stream, string type, byte[] data)
		{
			byte[] chunk = new byte[data.Length + 12];
			WriteBigEndian(chunk, 0, data.Length);
			for (int i = 0; i < 4; i++)
			{
				chunk[4 + i] = (byte)type[i];
			}
			data.CopyTo(chunk, 8);
			WriteBigEndian(chunk, chunk.Length - 4, (int)Crc32(chunk, 4, data.Length + 4));
			stream.Write(chunk, 0, chunk.Length);
		}

		private static uint Crc32(byte[] data, int offset, int count)
		{
			if (crcTable == null)
			{
				uint[] table = new uint[256];
				for (uint n = 0; n < 256; n++)
				{
					uint c = n;
					for (int k = 0; k < 8; k++)
					{
						c = (c & 1) != 0 ? 0xEDB88320u ^ (c >> 1) : c >> 1;
					}
					table[n] = c;
				}
				crcTable = table;
			}
			uint crc = 0xFFFFFFFFu;
			for (int i = offset; i < offset + count; i++)
			{
				crc = crcTable[(crc ^ data[i]) & 0xFF] ^ (crc >> 8);
			}
			return crc ^ 0xFFFFFFFFu;
		}

		/// <summary>
		/// One image's baseline JPEG encoding. Every component shares one DC and one AC Huffman table with fixed-length codes (4 bits for DC sizes, 8 for AC run/size pairs), which any decoder reads.
		/// </summary>
		private class JpegWriter
		{
			private static readonly int[] ZigZag =
			{
				0, 1, 8, 16, 9, 2, 3, 10, 17, 24, 32, 25, 18, 11, 4, 5,
				12, 19, 26, 33, 40, 48, 41, 34, 27, 20, 13, 6, 7, 14, 21, 28,
				35, 42, 49, 56, 57, 50, 43, 36, 29, 22, 15, 23, 30, 37, 44, 51,
				58, 59, 52, 45, 38, 31, 39, 46, 53, 60, 61, 54, 47, 55, 62, 63
			};

			private static readonly int[] LuminanceQuant =
			{
				16, 11, 10, 16, 24, 40, 51, 61,
				12, 12, 14, 19, 26, 58, 60, 55,
				14, 13, 16, 24, 40, 57, 69, 56,
				14, 17, 22, 29, 51, 87, 80, 62,
				18, 22, 37, 56, 68, 109, 103, 77,
				24, 35, 55, 64, 81, 104, 113, 92,
				49, 64, 78, 87, 103, 121, 120, 101,
				72, 92, 95, 98, 112, 100, 103, 99
			};

			private static readonly int[] ChrominanceQuant =
			{
				17, 18, 24, 47, 99, 99, 99, 99,
				18, 21, 26, 66, 99, 99, 99, 99,
				24, 26, 56, 99, 99, 99, 99, 99,
				47, 66, 99, 99, 99, 99, 99, 99,
				99, 99, 99, 99, 99, 99, 99, 99,
				99, 99, 99, 99, 99, 99, 99, 99,
				99, 99, 99, 99, 99, 99, 99, 99,
				99, 99, 99, 99, 99, 99, 99, 99
			};

			private readonly Texture2D tex;
			private readonly int[][] quant = new int[2][];
			private readonly float[,] cosTable = new float[8, 8];
			private readonly int[] acCode = new int[256];
			private readonly byte[] acSymbols = new byte[162];
			private readonly MemoryStream output = new MemoryStream();
			private int bitBuffer;
			private int bitCount;

			public JpegWriter(Texture2D tex, int quality)
			{
				this.tex = tex;
				int scale = quality < 50 ? 5000 / quality : 200 - quality * 2;
				quant[0] = ScaleTable(LuminanceQuant, scale);
				quant[1] = ScaleTable(ChrominanceQuant, scale);
				for (int u = 0; u < 8; u++)
				{
					float cu = u == 0 ? 1f / Mathf.Sqrt(2f) : 1f;
					for (int x = 0; x < 8; x++)
					{
						cosTable[u, x] = 0.5f * cu * (float)System.Math.Cos((2 * x + 1) * u * System.Math.PI / 16.0);
					}
				}
				// AC symbols: end of block, sixteen zeros, then every run (0..15) with every size (1..10).
				int n = 0;
				acSymbols[n++] = 0x00;
				acSymbols[n++] = 0xF0;
				for (int run = 0; run < 16; run++)
				{
					for (int size = 1; size <= 10; size++)
					{
						acSymbols[n++] = (byte)((run << 4) | size);
					}
				}
				for (int i = 0; i < acSymbols.Length; i++)
				{
					acCode[acSymbols[i]] = i;
				}
			}

			public byte[] Write()
			{
				int w = tex.width;
				int h = tex.height;
				WriteMarker(0xD8);

				WriteMarker(0xE0);
				WriteBytes(0, 16, (byte)'J', (byte)'F', (byte)'I', (byte)'F', 0, 1, 1, 0, 0, 1, 0, 1, 0, 0);

				WriteMarker(0xDB);
				WriteBytes(0, 132);
				for (int t = 0; t < 2; t++)
				{
					output.WriteByte((byte)t);
					for (int k = 0; k < 64; k++)
					{
						output.WriteByte((byte)quant[t][ZigZag[k]]);
					}
				}

				WriteMarker(0xC0);
				WriteBytes(0, 17, 8, (byte)(h >> 8), (byte)h, (byte)(w >> 8), (byte)w, 3, 1, 0x11, 0, 2, 0x11, 1, 3, 0x11, 1);

				WriteMarker(0xC4);
				WriteBytes(0, 2 + 17 + 12 + 17 + 162);
				// DC table 0: twelve sizes, 4-bit codes.
				output.WriteByte(0x00);
				for (int len = 1; len <= 16; len++)
				{
					output.WriteByte((byte)(len == 4 ? 12 : 0));
				}
				for (int s = 0; s < 12; s++)
				{
					output.WriteByte((byte)s);
				}
				// AC table 0: 162 run/size symbols, 8-bit codes.
				output.WriteByte(0x10);
				for (int len = 1; len <= 16; len++)
				{
					output.WriteByte((byte)(len == 8 ? acSymbols.Length : 0));
				}
				output.Write(acSymbols, 0, acSymbols.Length);

				WriteMarker(0xDA);
				WriteBytes(0, 12, 3, 1, 0x00, 2, 0x00, 3, 0x00, 0, 63, 0);

				int[] previousDc = new int[3];
				float[][] block = { new float[64], new float[64], new float[64] };
				for (int by = 0; by < h; by += 8)
				{
					for (int bx = 0; bx < w; bx += 8)
					{
						for (int y = 0; y < 8; y++)
						{
							for (int x = 0; x < 8; x++)
							{
								// Rows run top down; past the edge the last pixel repeats.
								int px = Mathf.Min(bx + x, w - 1);
								int py = h - 1 - Mathf.Min(by + y, h - 1);
								Color c = tex.GetPixel(px, py);
								float r = ToByte(c.r);
								float g = ToByte(c.g);
								float b = ToByte(c.b);
								block[0][y * 8 + x] = 0.299f * r + 0.587f * g + 0.114f * b - 128f;
								block[1][y * 8 + x] = -0.168736f * r - 0.331264f * g + 0.5f * b;
								block[2][y * 8 + x] = 0.5f * r - 0.418688f * g - 0.081312f * b;
							}
						}
						for (int comp = 0; comp < 3; comp++)
						{
							previousDc[comp] = EncodeBlock(block[comp], quant[comp == 0 ? 0 : 1], previousDc[comp]);
						}
					}
				}
				if (bitCount > 0)
				{
					WriteBits(0x7F, 8 - bitCount);
				}
				WriteMarker(0xD9);
				return output.ToArray();
			}

			private static int[] ScaleTable(int[] table, int scale)
			{
				int[] scaled = new int[64];
				for (int i = 0; i < 64; i++)
				{
					scaled[i] = Mathf.Clamp((table[i] * scale + 50) / 100, 1, 255);
				}
				return scaled;
			}

			private int EncodeBlock(float[] data, int[] table, int previousDc)
			{
				float[] temp = new float[64];
				int[] coefficients = new int[64];
				for (int u = 0; u < 8; u++)
				{
					for (int x = 0; x < 8; x++)
					{
						float sum = 0f;
						for (int y = 0; y < 8; y++)
						{
							sum += cosTable[u, y] * data[y * 8 + x];
						}
						temp[u * 8 + x] = sum;
					}
				}
				for (int u = 0; u < 8; u++)
				{
					for (int v = 0; v < 8; v++)
					{
						float sum = 0f;
						for (int x = 0; x < 8; x++)
						{
							sum += cosTable[v, x] * temp[u * 8 + x];
						}
						coefficients[u * 8 + v] = Mathf.RoundToInt(sum / table[u * 8 + v]);
					}
				}

				int dc = coefficients[0];
				int diff = dc - previousDc;
				int dcSize = BitSize(diff);
				WriteBits(dcSize, 4);
				WriteValue(diff, dcSize);

				int zeros = 0;
				for (int k = 1; k < 64; k++)
				{
					// Ten bits is the largest AC size the table has.
					int value = Mathf.Clamp(coefficients[ZigZag[k]], -1023, 1023);
					if (value == 0)
					{
						zeros++;
						continue;
					}
					while (zeros > 15)
					{
						WriteBits(acCode[0xF0], 8);
						zeros -= 16;
					}
					int size = BitSize(value);
					WriteBits(acCode[(zeros << 4) | size], 8);
					WriteValue(value, size);
					zeros = 0;
				}
				if (zeros > 0)
				{
					WriteBits(acCode[0x00], 8);
				}
				return dc;
			}

			private static int BitSize(int value)
			{
				int magnitude = value < 0 ? -value : value;
				int size = 0;
				while (magnitude > 0)
				{
					size++;
					magnitude >>= 1;
				}
				return size;
			}

			/// <summary>
			/// A negative value is written as its ones' complement in size bits.
			/// </summary>
			private void WriteValue(int value, int size)
			{
				if (size > 0)
				{
					WriteBits(value < 0 ? value + (1 << size) - 1 : value, size);
				}
			}

			private void WriteBits(int value, int count)
			{
				for (int i = count - 1; i >= 0; i--)
				{
					bitBuffer = (bitBuffer << 1) | ((value >> i) & 1);
					bitCount++;
					if (bitCount == 8)
					{
						output.WriteByte((byte)bitBuffer);
						if (bitBuffer == 0xFF)
						{
							output.WriteByte(0);
						}
						bitBuffer = 0;
						bitCount = 0;
					}
				}
			}

			private void WriteMarker(int marker)
			{
				output.WriteByte(0xFF);
				output.WriteByte((byte)marker);
			}

			private void WriteBytes(params int[] values)
			{
				foreach (int value in values)
				{
					output.WriteByte((byte)value);
				}
			}
		}
	}
}
