// Small replacement for the HSBColor helper, written from the game's calls: a colour as hue,
// saturation and brightness (each 0..1), converted from and to RGB and blended in that space.
using UnityEngine;

public struct HSBColor
{
	public float h, s, b, a;

	public HSBColor(Color col)
	{
		float max = Mathf.Max(col.r, Mathf.Max(col.g, col.b));
		float min = Mathf.Min(col.r, Mathf.Min(col.g, col.b));
		float delta = max - min;
		h = 0f;
		if (delta > 0f)
		{
			if (max == col.r) h = (col.g - col.b) / delta;
			else if (max == col.g) h = 2f + (col.b - col.r) / delta;
			else h = 4f + (col.r - col.g) / delta;
			h = Mathf.Repeat(h / 6f, 1f);
		}
		s = max > 0f ? delta / max : 0f;
		b = max;
		a = col.a;
	}

	public Color ToColor()
	{
		float sector = Mathf.Repeat(h, 1f) * 6f;
		float f = sector - Mathf.Floor(sector);
		float p = b * (1f - s), q = b * (1f - s * f), t = b * (1f - s * (1f - f));
		switch ((int)sector)
		{
			case 0: return new Color(b, t, p, a);
			case 1: return new Color(q, b, p, a);
			case 2: return new Color(p, b, t, a);
			case 3: return new Color(p, q, b, a);
			case 4: return new Color(t, p, b, a);
			default: return new Color(b, p, q, a);
		}
	}

	/// <summary>
	/// Hue goes the short way round the circle; a grey end has no hue of its own and takes the
	/// other's.
	/// </summary>
	public static HSBColor Lerp(HSBColor from, HSBColor to, float t)
	{
		if (from.s == 0f) from.h = to.h;
		if (to.s == 0f) to.h = from.h;
		float dh = to.h - from.h;
		if (dh > 0.5f) dh -= 1f;
		if (dh < -0.5f) dh += 1f;
		HSBColor c;
		c.h = Mathf.Repeat(from.h + dh * t, 1f);
		c.s = Mathf.Lerp(from.s, to.s, t);
		c.b = Mathf.Lerp(from.b, to.b, t);
		c.a = Mathf.Lerp(from.a, to.a, t);
		return c;
	}
}
