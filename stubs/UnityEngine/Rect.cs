// Stand-in for UnityEngine.Rect and RectOffset.
using System;

namespace UnityEngine
{
	/// <summary>
	/// This Rect has no center, zero, Overlaps or MinMaxRect, all of which Unity's Rect provides.
	/// </summary>
	[Serializable]
	public struct Rect : IEquatable<Rect>
	{
		float xMinV, yMinV, widthV, heightV;
		public Rect(float x, float y, float width, float height) { xMinV = x; yMinV = y; widthV = width; heightV = height; }

		public float x { get { return xMinV; } set { xMinV = value; } }
		public float y { get { return yMinV; } set { yMinV = value; } }
		public float width { get { return widthV; } set { widthV = value; } }
		public float height { get { return heightV; } set { heightV = value; } }
		public Vector2 position { get { return new Vector2(xMinV, yMinV); } set { xMinV = value.x; yMinV = value.y; } }
		public Vector2 size { get { return new Vector2(widthV, heightV); } set { widthV = value.x; heightV = value.y; } }
		public Vector2 min { get { return new Vector2(xMin, yMin); } }
		public Vector2 max { get { return new Vector2(xMax, yMax); } }
		public float xMin { get { return xMinV; } set { float m = xMax; xMinV = value; widthV = m - value; } }
		public float yMin { get { return yMinV; } set { float m = yMax; yMinV = value; heightV = m - value; } }
		public float xMax { get { return xMinV + widthV; } set { widthV = value - xMinV; } }
		public float yMax { get { return yMinV + heightV; } set { heightV = value - yMinV; } }

		public bool Contains(Vector2 p) { return p.x >= xMin && p.x < xMax && p.y >= yMin && p.y < yMax; }

		public static bool operator ==(Rect a, Rect b) { return a.Equals(b); }
		public static bool operator !=(Rect a, Rect b) { return !a.Equals(b); }
		public bool Equals(Rect o) { return xMinV == o.xMinV && yMinV == o.yMinV && widthV == o.widthV && heightV == o.heightV; }
		public override bool Equals(object o) { return o is Rect r && Equals(r); }
		public override int GetHashCode() { return xMinV.GetHashCode() ^ (widthV.GetHashCode() << 2) ^ (yMinV.GetHashCode() >> 2) ^ (heightV.GetHashCode() >> 1); }
		public override string ToString() { return "(x:" + x.ToString("F2") + ", y:" + y.ToString("F2") + ", width:" + width.ToString("F2") + ", height:" + height.ToString("F2") + ")"; }
	}

	[Serializable]
	public class RectOffset
	{
		[SerializeField] int m_Left, m_Right, m_Top, m_Bottom;
		public RectOffset() { }
		public RectOffset(int left, int right, int top, int bottom) { m_Left = left; m_Right = right; m_Top = top; m_Bottom = bottom; }
		public int left { get { return m_Left; } set { m_Left = value; } }
		public int right { get { return m_Right; } set { m_Right = value; } }
		public int top { get { return m_Top; } set { m_Top = value; } }
		public int bottom { get { return m_Bottom; } set { m_Bottom = value; } }
		public int horizontal { get { return m_Left + m_Right; } }
		public int vertical { get { return m_Top + m_Bottom; } }
	}
}
