// Stand-in for UnityEngine.Bounds (the engine is absent): an axis-aligned box by centre and size.
using System;

namespace UnityEngine
{
	[Serializable]
	public struct Bounds
	{
		public Bounds(Vector3 center, Vector3 size) { this.center = center; this.size = size; }

		public Vector3 center { get; set; }
		public Vector3 size { get; set; }
		public Vector3 extents => size * 0.5f;
	}
}
