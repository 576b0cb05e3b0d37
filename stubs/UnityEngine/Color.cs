// Stand-in for UnityEngine.Color: RGBA colours with Lerp and HSV conversion.
using System;

namespace UnityEngine
{
	[Serializable]
	public struct Color : IEquatable<Color>
	{
		public float r, g, b, a;
		public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
		public Color(float r, float g, float b) : this(r, g, b, 1f) { }

		public static Color white { get { return new Color(1f, 1f, 1f, 1f); } }
		public static Color black { get { return new Color(0f, 0f, 0f, 1f); } }

		public static Color Lerp(Color x, Color y, float t)
		{
			t = Mathf.Clamp01(t);
			return new Color(x.r + (y.r - x.r) * t, x.g + (y.g - x.g) * t, x.b + (y.b - x.b) * t, x.a + (y.a - x.a) * t);
		}

		public static void RGBToHSV(Color rgb, out float H, out float S, out float V)
		{
			float max = Math.Max(rgb.r, Math.Max(rgb.g, rgb.b));
			float min = Math.Min(rgb.r, Math.Min(rgb.g, rgb.b));
			float d = max - min;
			V = max;
			S = max > 0f ? d / max : 0f;
			if (d <= 0f) { H = 0f; return; }
			float h;
			if (max == rgb.r) h = (rgb.g - rgb.b) / d;
			else if (max == rgb.g) h = 2f + (rgb.b - rgb.r) / d;
			else h = 4f + (rgb.r - rgb.g) / d;
			h /= 6f;
			if (h < 0f) h += 1f;
			H = h;
		}

		public static Color HSVToRGB(float H, float S, float V)
		{
			if (S <= 0f) return new Color(V, V, V, 1f);
			float h = (H - (float)Math.Floor(H)) * 6f;
			int i = (int)Math.Floor(h);
			float f = h - i;
			float p = V * (1f - S), q = V * (1f - S * f), t = V * (1f - S * (1f - f));
			switch (i % 6)
			{
				case 0: return new Color(V, t, p, 1f);
				case 1: return new Color(q, V, p, 1f);
				case 2: return new Color(p, V, t, 1f);
				case 3: return new Color(p, q, V, 1f);
				case 4: return new Color(t, p, V, 1f);
				default: return new Color(V, p, q, 1f);
			}
		}

		/// <summary>
		/// Compares exactly, field by field; Unity's Color == goes through Vector4, which counts
		/// colours within a tiny distance as equal, so nearly equal colours are unequal here.
		/// </summary>
		public static bool operator ==(Color x, Color y) { return x.Equals(y); }
		public static bool operator !=(Color x, Color y) { return !x.Equals(y); }

		public bool Equals(Color o) { return r == o.r && g == o.g && b == o.b && a == o.a; }
		public override bool Equals(object o) { return o is Color c && Equals(c); }
		public override int GetHashCode() { return r.GetHashCode() ^ (g.GetHashCode() << 2) ^ (b.GetHashCode() >> 2) ^ (a.GetHashCode() >> 1); }
		public override string ToString() { return "RGBA(" + r.ToString("F3") + ", " + g.ToString("F3") + ", " + b.ToString("F3") + ", " + a.ToString("F3") + ")"; }
	}

}
