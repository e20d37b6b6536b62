// Stand-in for the JPGEncoder script (a managed JPEG encoder for Texture2D): a working replacement that encodes the texture's pixels with SkiaSharp.
using System;
using SkiaSharp;
using UnityEngine;

public class JPGEncoder
{
	readonly Texture2D m_Texture;
	readonly int m_nQuality;
	byte[] m_Bytes;

	/// <summary>quality: 0..100, as SkiaSharp takes it.</summary>
	public JPGEncoder(Texture2D texture, float quality)
	{
		m_Texture = texture;
		m_nQuality = (int)Math.Round(Math.Clamp(quality, 0f, 100f));
	}

	/// <summary>Encodes the texture's pixels (alpha dropped) as JPEG; GetBytes returns them.</summary>
	public void doEncoding()
	{
		int w = m_Texture.width;
		int h = m_Texture.height;
		Color[] pixels = m_Texture.GetPixels();
		byte[] rgba = new byte[w * h * 4];
		for(int y = 0; y < h; y++)
		{
			// Unity's row 0 is the bottom row, the image's row 0 the top one.
			int src = (h - 1 - y) * w;
			int dst = y * w * 4;
			for(int x = 0; x < w; x++, dst += 4)
			{
				Color c = pixels[src + x];
				rgba[dst] = ToByte(c.r);
				rgba[dst + 1] = ToByte(c.g);
				rgba[dst + 2] = ToByte(c.b);
				rgba[dst + 3] = 255;
			}
		}
		SKImageInfo info = new SKImageInfo(w, h, SKColorType.Rgba8888, SKAlphaType.Opaque);
		using(SKImage image = SKImage.FromPixelCopy(info, rgba))
		using(SKData data = image == null ? null : image.Encode(SKEncodedImageFormat.Jpeg, m_nQuality))
		{
			if(data == null)
				throw new InvalidOperationException("JPGEncoder: cannot encode a " + w + "x" + h + " texture");
			m_Bytes = data.ToArray();
		}
	}

	/// <summary>The JPEG bytes; null before doEncoding.</summary>
	public byte[] GetBytes()
	{
		return m_Bytes;
	}

	static byte ToByte(float v)
	{
		return (byte)Math.Round(Math.Clamp(v, 0f, 1f) * 255f);
	}
}
