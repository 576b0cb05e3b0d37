// Stand-in for Vectrosity's VectorLine: draws nothing. It keeps its points (MakeSpline, MakeArc and
// MakeCircle compute them), colour, width and settings, and owns a GameObject with a RectTransform
// (under the canvas given to SetCanvas) that VectorLine.Destroy removes.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Vectrosity
{
	public enum LineType { Continuous, Discrete, Points }
	public enum Joins { Fill, Weld, None }

	public class VectorLine
	{
		readonly GameObject go;

		public List<Vector2> points2 { get; private set; }
		public Color color { get; set; }
		public float lineWidth { get; set; }
		public Material material { get; set; }
		public bool continuousTexture { get; set; }
		public float maxWeldDistance { get; set; }
		public Joins joins { get; set; }
		public Transform drawTransform { get; set; }
		public RectTransform rectTransform { get { return go.GetComponent<RectTransform>(); } }

		public VectorLine(string name, List<Vector2> points, float width) : this(name, points, width, LineType.Discrete, Joins.None) { }

		/// <summary>
		/// The lineType argument is dropped here, while Vectrosity's VectorLine keeps it in its
		/// lineType property.
		/// </summary>
		public VectorLine(string name, List<Vector2> points, float width, LineType lineType, Joins joins)
		{
			go = new GameObject(name, typeof(RectTransform));
			points2 = points;
			lineWidth = width;
			this.joins = joins;
			color = Color.white;
		}

		public void SetCanvas(Canvas canvas)
		{
			go.transform.SetParent(canvas.transform, false);
		}

		public void Draw() { }

		// A Catmull-Rom curve through the given points, over all of the line's points.
		public void MakeSpline(Vector2[] splinePoints)
		{
			int last = splinePoints.Length - 1;
			Fill(points2.Count > 1 ? points2.Count : Math.Max(points2.Capacity, 2), t =>
			{
				float s = t * last;
				int i = Math.Min((int)s, last - 1);
				float u = s - i;
				Vector2 p0 = splinePoints[Math.Max(i - 1, 0)], p1 = splinePoints[i], p2 = splinePoints[i + 1], p3 = splinePoints[Math.Min(i + 2, last)];
				return new Vector2(CatmullRom(p0.x, p1.x, p2.x, p3.x, u), CatmullRom(p0.y, p1.y, p2.y, p3.y, u));
			});
		}

		public void MakeCircle(Vector2 origin, float radius, int segments)
		{
			MakeArc(origin, radius, radius, 0f, 360f, segments);
		}

		public void MakeArc(Vector2 origin, float xRadius, float yRadius, float startDegrees, float endDegrees, int segments)
		{
			Fill(segments + 1, t =>
			{
				double a = (startDegrees + (endDegrees - startDegrees) * t) * Math.PI / 180.0;
				return new Vector2(origin.x + xRadius * (float)Math.Sin(a), origin.y + yRadius * (float)Math.Cos(a));
			});
		}

		void Fill(int count, Func<float, Vector2> at)
		{
			points2.Clear();
			for (int i = 0; i < count; i++) points2.Add(at(count > 1 ? i / (float)(count - 1) : 0f));
		}

		static float CatmullRom(float p0, float p1, float p2, float p3, float u)
		{
			return 0.5f * (2 * p1 + (p2 - p0) * u + (2 * p0 - 5 * p1 + 4 * p2 - p3) * u * u + (3 * p1 - p0 - 3 * p2 + p3) * u * u * u);
		}

		public static void Destroy(ref VectorLine line)
		{
			if (line == null) return;
			UnityEngine.Object.Destroy(line.go);
			line = null;
		}
	}
}
