/*
 * Angle helpers for 2D vectors and positions, working in degrees.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Ralrenix
{
	public static class CircleCalculation
	{
		public static float SinForDegree(float degree)
		{
			return Mathf.Sin(degree * Mathf.Deg2Rad);
		}

		public static float CircularSegment(float radius, int segments)
		{
			return 2 * radius * SinForDegree(180f / segments);
		}

		public static float Get360Angle(Vector2 fromVector, Vector2 toVector)
		{
			float angle = Vector2.Angle(fromVector, toVector);
			// A positive cross z means toVector lies counterclockwise, so the angle is replaced by
			// 360 minus it, giving a clockwise angle from 0 to 360. From (1,0) to (0,1) the result
			// is 270.
			if (Vector3.Cross(fromVector, toVector).z > 0)
				angle = 360 - angle;

			return angle;
		}

		//Doesn't work for any actual circle calculations, only for GameObjects
		public static float GetAngleForGameObject(Vector3 fromPosition, Vector3 toPosition, Vector3 referencePoint)
		{
			// Positions become offsets from the reference point, and their z is dropped in the
			// Vector2 conversion.
			Vector2 fromVector = fromPosition - referencePoint;
			Vector2 toVector = toPosition - referencePoint;

			return Get360Angle(fromVector, toVector);
		}
	}
}
