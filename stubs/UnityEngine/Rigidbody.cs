// Stand-in for UnityEngine (the engine is absent): Rigidbody, a body that Physics.Step integrates, with its forces and constraints.
using System;

namespace UnityEngine
{
	public enum ForceMode { Force = 0, Impulse = 1, VelocityChange = 2, Acceleration = 5 }

	[Flags]
	public enum RigidbodyConstraints { None = 0, FreezeRotationX = 16, FreezeRotationY = 32, FreezeRotationZ = 64, FreezeRotation = 112 }

	public class Rigidbody : Component
	{
		// What the scripts asked for since the last step: accelerations (forces over mass), velocity changes, a move.
		internal Vector3 accel, deltaV, angularAccel, deltaW;
		internal Vector3? moveTo;

		public Vector3 velocity { get; set; }
		public Vector3 angularVelocity { get; set; }
		public bool useGravity { get; set; } = true;
		public bool isKinematic { get; set; }
		public float mass { get; set; } = 1f;
		public float drag { get; set; }
		public float angularDrag { get; set; } = 0.05f;
		public float maxAngularVelocity { get; set; } = 7f;
		public RigidbodyConstraints constraints { get; set; }
		public Vector3 position { get => transform.position; set => transform.position = value; }
		public Quaternion rotation { get => transform.rotation; set => transform.rotation = value; }

		public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force)
		{
			switch (mode)
			{
				case ForceMode.Force: accel += force / mass; break;
				case ForceMode.Acceleration: accel += force; break;
				case ForceMode.Impulse: deltaV += force / mass; break;
				default: deltaV += force; break;
			}
		}

		public void AddRelativeTorque(Vector3 torque, ForceMode mode = ForceMode.Force)
		{
			Vector3 t = rotation * torque;
			float inertia = Physics.Inertia(this);
			switch (mode)
			{
				case ForceMode.Force: angularAccel += t / inertia; break;
				case ForceMode.Acceleration: angularAccel += t; break;
				case ForceMode.Impulse: deltaW += t / inertia; break;
				default: deltaW += t; break;
			}
		}

		// Kinematic or not, the body is there at the next step.
		public void MovePosition(Vector3 position) => moveTo = position;

		internal Vector3 Constrain(Vector3 w) => new Vector3(
			(constraints & RigidbodyConstraints.FreezeRotationX) != 0 ? 0 : w.x,
			(constraints & RigidbodyConstraints.FreezeRotationY) != 0 ? 0 : w.y,
			(constraints & RigidbodyConstraints.FreezeRotationZ) != 0 ? 0 : w.z);
	}
}
