// Stand-in for UnityEngine.Matrix4x4 (the engine is absent): a 4x4 matrix, made from its columns.
using System;

namespace UnityEngine
{
	[Serializable]
	public struct Matrix4x4
	{
		public float m00, m10, m20, m30, m01, m11, m21, m31, m02, m12, m22, m32, m03, m13, m23, m33;

		// An affine matrix from the images of the three axes and of the origin.
		internal Matrix4x4(Vector3 c0, Vector3 c1, Vector3 c2, Vector3 c3)
		{
			m00 = c0.x; m10 = c0.y; m20 = c0.z; m30 = 0;
			m01 = c1.x; m11 = c1.y; m21 = c1.z; m31 = 0;
			m02 = c2.x; m12 = c2.y; m22 = c2.z; m32 = 0;
			m03 = c3.x; m13 = c3.y; m23 = c3.z; m33 = 1;
		}
	}
}
