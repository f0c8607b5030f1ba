// Stand-in for UnityEngine.Plane (the engine is absent): an infinite plane, normal and distance from the origin.
using System;

namespace UnityEngine
{
	[Serializable]
	public struct Plane
	{
		public Vector3 normal { get; set; }
		public float distance { get; set; }

		public Plane(Vector3 inNormal, Vector3 inPoint)
		{
			normal = inNormal.normalized;
			distance = -Vector3.Dot(normal, inPoint);
		}

		public void SetNormalAndPosition(Vector3 inNormal, Vector3 inPoint) => this = new Plane(inNormal, inPoint);

		// enter: distance along the ray to the plane (0 when parallel); true only when the hit lies ahead.
		public bool Raycast(Ray ray, out float enter)
		{
			float along = Vector3.Dot(ray.direction, normal);
			if (along == 0)
			{
				enter = 0;
				return false;
			}
			enter = -(Vector3.Dot(ray.origin, normal) + distance) / along;
			return enter > 0;
		}
	}
}
