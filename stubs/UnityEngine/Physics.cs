// Stand-in for UnityEngine (the engine is absent): the physics step, called by the frame loop after FixedUpdate (bodies
// integrate, shapes touch, contacts resolve, trigger and collision messages go out), the casts, and the layer table.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public struct LayerMask
	{
		// Unity's built-in layers, then the game's own, as the project's layer table holds them.
		static readonly string[] names = { "Default", "TransparentFX", "Ignore Raycast", null, "Water", "UI", null, null,
			"ground", "ball", "onlyCollideGround", "doorDangerTrigger", "friend", "enemey", "player", "teammate", "goalZone", "boundary" };

		public static int NameToLayer(string layerName) => layerName == null ? -1 : Array.IndexOf(names, layerName);
	}

	public static partial class Physics
	{
		internal const float Slop = 0.001f;          // shapes this close still touch
		const float BounceThreshold = 2f;            // slower impacts do not bounce
		const int DefaultRaycastLayers = ~(1 << 2);  // all but "Ignore Raycast"

		public static Vector3 gravity { get; set; } = new Vector3(0, -9.81f, 0);

		// A touching pair in a step: the normal points from b toward a, relVel is b's velocity less a's.
		class Touch { public Collider a, b; public bool trigger; public Vector3 point, normal, relVel; }
		static List<Touch> touching = new List<Touch>();
		static List<Collider> live = new List<Collider>();

		// The project's collision matrix: "onlyCollideGround" meets the ground and nothing else.
		static bool LayersCollide(int a, int b)
		{
			int only = LayerMask.NameToLayer("onlyCollideGround"), ground = LayerMask.NameToLayer("ground");
			return a == only ? b == ground : b == only ? a == ground : true;
		}

		static bool Dynamic(Rigidbody rb) => rb != null && !rb.isKinematic;
		static long Key(Collider a, Collider b)
		{
			long x = a.GetInstanceID(), y = b.GetInstanceID();
			return x < y ? x << 32 | (uint)y : y << 32 | (uint)x;
		}

		internal static void Step(float dt)
		{
			live = new List<Collider>();
			var bodies = new List<Rigidbody>();
			foreach (GameObject go in Player.LiveObjects().ToList())
			{
				if (!go.activeInHierarchy) continue;
				foreach (Component c in go.components)
					if (c is Collider col && col.enabled && !col.destroyed) live.Add(col);
					else if (c is Rigidbody rb && !rb.destroyed) bodies.Add(rb);
			}
			foreach (Collider c in live) { c.body = c.Body(); c.shape = c.World(); }
			var now = new Dictionary<long, Touch>();
			var order = new List<Touch>();
			foreach (Rigidbody rb in bodies) Move(rb, dt, now, order);
			for (int i = 0; i < live.Count; i++)
				for (int j = i + 1; j < live.Count; j++)
					if (!now.ContainsKey(Key(live[i], live[j]))) Contact(live[i], live[j], now, order);
			Dispatch(order, now);
		}

		// Forces, gravity, drag and constraints, then the move in sub-steps short enough that the body cannot pass
		// through a shape, touching and resolving at each.
		static void Move(Rigidbody rb, float dt, Dictionary<long, Touch> now, List<Touch> order)
		{
			if (rb.moveTo is Vector3 to) { rb.position = to; rb.moveTo = null; Refresh(rb); }
			Vector3 accel = rb.accel, dv = rb.deltaV, aa = rb.angularAccel, dw = rb.deltaW;
			rb.accel = rb.deltaV = rb.angularAccel = rb.deltaW = Vector3.zero;
			if (rb.isKinematic) return;
			Vector3 v = rb.velocity + dv + (accel + (rb.useGravity ? gravity : Vector3.zero)) * dt;
			rb.velocity = v * Mathf.Max(0, 1 - rb.drag * dt);
			Vector3 w = rb.Constrain((rb.angularVelocity + dw + aa * dt) * Mathf.Max(0, 1 - rb.angularDrag * dt));
			rb.angularVelocity = w.magnitude > rb.maxAngularVelocity ? w.normalized * rb.maxAngularVelocity : w;
			List<Collider> own = live.Where(c => ReferenceEquals(c.body, rb)).ToList();
			float thin = Mathf.Max(own.Count == 0 ? 1 : own.Min(c => c.shape.Thinness), 0.01f);
			int n = Mathf.Clamp(Mathf.CeilToInt(rb.velocity.magnitude * dt / thin), 1, 32);
			float h = dt / n;
			Transform t = rb.transform;
			for (int k = 0; k < n; k++)
			{
				t.position += rb.velocity * h;
				float turn = rb.angularVelocity.magnitude * h * Mathf.Rad2Deg;
				if (turn > 0) t.rotation = Quaternion.AngleAxis(turn, rb.angularVelocity) * t.rotation;
				Refresh(rb);
				foreach (Collider c in own)
					foreach (Collider o in live)
						if (!ReferenceEquals(o.body, rb)) Contact(c, o, now, order);
			}
		}

		static void Refresh(Rigidbody rb)
		{
			foreach (Collider c in live)
				if (ReferenceEquals(c.body, rb)) c.shape = c.World();
		}

		// Unity's rules: a trigger pair needs a body on one side, a collision pair a non-kinematic body on one side.
		static void Contact(Collider a, Collider b, Dictionary<long, Touch> now, List<Touch> order)
		{
			Rigidbody ra = a.body, rb = b.body;
			if ((ra == null && rb == null) || ReferenceEquals(ra, rb) || !LayersCollide(a.gameObject.layer, b.gameObject.layer)) return;
			bool trigger = a.isTrigger || b.isTrigger;
			if (!trigger && !Dynamic(ra) && !Dynamic(rb)) return;
			if (!Shape.Touch(a.shape, b.shape, out Vector3 point, out Vector3 normal, out float depth)) return;
			long key = Key(a, b);
			if (!now.ContainsKey(key))
			{
				var t = new Touch { a = a, b = b, trigger = trigger, point = point, normal = normal, relVel = Velocity(rb) - Velocity(ra) };
				now[key] = t;
				order.Add(t);
			}
			if (!trigger) Resolve(a, b, point, normal, depth);
		}

		static Vector3 Velocity(Rigidbody rb) => Dynamic(rb) ? rb.velocity : Vector3.zero;

		// Push the bodies apart along the normal (by their inverse masses), reflect the closing speed with the
		// materials' bounciness, and let friction act on the sliding speed at the contact (which spins the body).
		static void Resolve(Collider a, Collider b, Vector3 point, Vector3 n, float depth)
		{
			Rigidbody ra = Dynamic(a.body) ? a.body : null, rb = Dynamic(b.body) ? b.body : null;
			float ia = ra != null ? 1 / ra.mass : 0, ib = rb != null ? 1 / rb.mass : 0;
			if (ia + ib == 0) return;
			if (depth > 0)
			{
				if (ra != null) { ra.transform.position += n * (depth * ia / (ia + ib)); Refresh(ra); }
				if (rb != null) { rb.transform.position -= n * (depth * ib / (ia + ib)); Refresh(rb); }
			}
			Vector3 rA = ra != null ? point - ra.transform.position : Vector3.zero, rB = rb != null ? point - rb.transform.position : Vector3.zero;
			Vector3 vA = ra != null ? ra.velocity + Vector3.Cross(ra.angularVelocity, rA) : Vector3.zero;
			Vector3 vB = rb != null ? rb.velocity + Vector3.Cross(rb.angularVelocity, rB) : Vector3.zero;
			Vector3 rel = vA - vB;
			float vn = Vector3.Dot(rel, n);
			if (vn >= 0) return;
			float e = -vn > BounceThreshold ? (Mat(a).bounciness + Mat(b).bounciness) / 2 : 0;
			float jn = -(1 + e) * vn / (ia + ib);
			if (ra != null) ra.velocity += n * (jn * ia);
			if (rb != null) rb.velocity -= n * (jn * ib);
			Vector3 slide = rel - n * vn;
			float speed = slide.magnitude;
			if (speed < 1e-6f) return;
			Vector3 dir = slide / speed;
			float iia = ra != null ? 1 / Inertia(ra) : 0, iib = rb != null ? 1 / Inertia(rb) : 0;
			float k = ia + ib + iia * Vector3.Cross(rA, dir).sqrMagnitude + iib * Vector3.Cross(rB, dir).sqrMagnitude;
			float jt = Mathf.Min(speed / k, (Mat(a).dynamicFriction + Mat(b).dynamicFriction) / 2 * jn);
			if (ra != null) { ra.velocity -= dir * (jt * ia); ra.angularVelocity -= ra.Constrain(Vector3.Cross(rA, dir) * (jt * iia)); }
			if (rb != null) { rb.velocity += dir * (jt * ib); rb.angularVelocity += rb.Constrain(Vector3.Cross(rB, dir) * (jt * iib)); }
		}

		static readonly PhysicMaterial defaultMaterial = new PhysicMaterial();
		static PhysicMaterial Mat(Collider c) => c.mat ?? defaultMaterial;

		// The body's inertia as a solid ball as large as its colliders.
		internal static float Inertia(Rigidbody rb)
		{
			float r = 0.05f;
			foreach (Collider c in rb.gameObject.GetComponentsInChildren<Collider>()) r = Mathf.Max(r, c.World().Reach);
			return 0.4f * rb.mass * r * r;
		}

		static void Dispatch(List<Touch> order, Dictionary<long, Touch> now)
		{
			List<Touch> before = touching;
			touching = order;
			var was = new HashSet<long>(before.Select(t => Key(t.a, t.b)));
			foreach (Touch t in order) Send(t, was.Contains(Key(t.a, t.b)) ? "Stay" : "Enter", true);
			foreach (Touch t in before)
				if (!now.ContainsKey(Key(t.a, t.b)) && Present(t.a) && Present(t.b)) Send(t, "Exit", false);
		}

		static bool Present(Collider c) => Object.Alive(c) && c.enabled && c.gameObject.activeInHierarchy;

		static void Send(Touch t, string phase, bool withContact)
		{
			if (t.trigger)
			{
				Notify(t.a, "OnTrigger" + phase, t.b);
				Notify(t.b, "OnTrigger" + phase, t.a);
				return;
			}
			Notify(t.a, "OnCollision" + phase, Report(t.b, t.point, t.normal, t.relVel, withContact));
			Notify(t.b, "OnCollision" + phase, Report(t.a, t.point, -t.normal, -t.relVel, withContact));
		}

		static Collision Report(Collider other, Vector3 point, Vector3 normal, Vector3 relVel, bool withContact) => new Collision
		{
			collider = other, rigidbody = other.body, relativeVelocity = relVel,
			contacts = withContact ? new[] { new ContactPoint { point = point, normal = normal, otherCollider = other } } : new ContactPoint[0]
		};

		// To the collider's object, and to its body's object when that is another one.
		static void Notify(Collider c, string message, object arg)
		{
			if (!Object.Alive(c)) return;
			Messages.Send(c.gameObject, message, arg);
			Rigidbody rb = c.body;
			if (Object.Alive(rb) && rb.gameObject != c.gameObject) Messages.Send(rb.gameObject, message, arg);
		}

		public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance, int layerMask) => Cast(new Ray(origin, direction), 0, maxDistance, layerMask).Count > 0;
		public static bool Raycast(Ray ray, float maxDistance, int layerMask) => Cast(ray, 0, maxDistance, layerMask).Count > 0;
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask)
		{
			List<RaycastHit> hits = Cast(ray, 0, maxDistance, layerMask);
			hitInfo = hits.FirstOrDefault();
			return hits.Count > 0;
		}
		public static RaycastHit[] RaycastAll(Ray ray) => Cast(ray, 0, float.PositiveInfinity, DefaultRaycastLayers).ToArray();
		public static RaycastHit[] SphereCastAll(Ray ray, float radius, float maxDistance, int layerMask) => Cast(ray, radius, maxDistance, layerMask).ToArray();

		// Every enabled collider (triggers too) on a layer of the mask, nearest first. A ray does not hit a shape it
		// starts in; a sphere cast reports the shapes it starts in at distance 0. Boxes are grown as boxes (square edges).
		static List<RaycastHit> Cast(Ray ray, float radius, float maxDistance, int layerMask)
		{
			var hits = new List<RaycastHit>();
			foreach (GameObject go in Player.LiveObjects())
			{
				if (!go.activeInHierarchy || (layerMask & (1 << go.layer)) == 0) continue;
				foreach (Component c in go.components)
				{
					if (!(c is Collider col) || !col.enabled || col.destroyed) continue;
					Shape s = col.World();
					if (s.Ray(ray.origin, ray.direction, radius, out float t, out Vector3 n))
					{
						if (t <= maxDistance) hits.Add(new RaycastHit { point = ray.GetPoint(t) - n * radius, normal = n, distance = t, collider = col });
					}
					else if (radius > 0 && Shape.Touch(s, Shape.Round(ray.origin, ray.origin, radius), out _, out _, out float depth) && depth > 0)
						hits.Add(new RaycastHit { normal = -ray.direction, collider = col });
				}
			}
			return hits.OrderBy(h => h.distance).ToList();
		}
	}
}
