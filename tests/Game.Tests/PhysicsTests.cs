/*
 * Builds small scenes from box colliders and a rigid-body ball, steps frames through Player, and
 * checks what the Probe on the ball logged: collision and trigger callbacks in order, and a
 * contact normal. The facts that read the log reset the scene with TestGame.Fresh and clear it
 * first, because the log and lastNormal are static and outlive each test. The raycast and camera
 * facts use the same scene reset without the Probe.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

// The physics and camera stand-ins: bodies, contacts, triggers, casts and projections.
public class PhysicsTests
{
	/// <summary>
	/// Shared by every Probe; each entry is the callback kind followed by the other collider's
	/// name.
	/// </summary>
	static readonly List<string> log = new List<string>();
	static Vector3 lastNormal;

	class Probe : MonoBehaviour
	{
		/// <summary>
		/// Keeps only the first contact's normal, from the latest collision.
		/// </summary>
		void OnCollisionEnter(Collision c) { log.Add("enter " + c.collider.name); lastNormal = c.contacts[0].normal; }
		void OnTriggerEnter(Collider other) => log.Add("trigger enter " + other.name);
		void OnTriggerExit(Collider other) => log.Add("trigger exit " + other.name);
	}

	/// <summary>
	/// A box collider on the named layer, ground by default, so a layer-masked raycast can tell
	/// boxes apart.
	/// </summary>
	static GameObject Box(string name, Vector3 position, Vector3 size, string layer = "ground")
	{
		var go = new GameObject(name) { layer = LayerMask.NameToLayer(layer) };
		go.transform.position = position;
		go.AddComponent<BoxCollider>().size = size;
		return go;
	}

	static Rigidbody Ball(Vector3 position, Vector3 velocity, bool gravity = true)
	{
		var go = new GameObject("ball") { layer = LayerMask.NameToLayer("ball") };
		go.transform.position = position;
		// The radius of 0.25 sets where the ball rests: its centre 0.25 above the surface it lies
		// on.
		go.AddComponent<SphereCollider>().radius = 0.25f;
		go.AddComponent<Probe>();
		var rb = go.AddComponent<Rigidbody>();
		rb.velocity = velocity;
		rb.useGravity = gravity;
		return rb;
	}

	[Fact]
	public void ABallDroppedOnTheGroundStopsOnItAndTouchesItOnceFromAbove()
	{
		TestGame.Fresh(); log.Clear();
		// Centre -0.5 and height 1 put the top face at y 0, so the resting ball's centre should be
		// near 0.25.
		Box("ground", new Vector3(0, -0.5f, 0), new Vector3(20, 1, 20));
		Rigidbody ball = Ball(new Vector3(0, 3, 0), Vector3.zero);
		Player.Frames(120);
		// A single enter means the ball settles rather than bouncing off and touching the ground
		// again.
		Assert.Equal(new[] { "enter ground" }, log);
		Assert.True(Vector3.Distance(lastNormal, Vector3.up) < 1e-3f);
		Assert.InRange(ball.position.y, 0.24f, 0.26f);
		Assert.True(ball.velocity.magnitude < 0.3f);
	}

	[Fact]
	public void AFastBallGoesThroughATriggerAndBouncesOffTheNetThatSlowsIt()
	{
		TestGame.Fresh(); log.Clear();
		// A thin trigger at z 5 in front of the net at z 12; at 40 units a second the ball must
		// still report both entering and leaving it.
		Box("goal", new Vector3(0, 0, 5), new Vector3(4, 4, 0.1f), "goalZone").GetComponent<BoxCollider>().isTrigger = true;
		Box("net", new Vector3(0, 0, 12), new Vector3(4, 4, 0.1f), "Default").AddComponent<ReduceBallVelWhenCollide>();
		Rigidbody ball = Ball(Vector3.zero, new Vector3(0, 0, 40), false);
		ball.GetComponent<Collider>().material.bounciness = 1;
		Player.Frames(30);
		Assert.Equal(new[] { "trigger enter goal", "trigger exit goal", "enter net" }, log);
		Assert.True(ball.position.z < 12);
		// Bounciness 1 alone would send it back at 40; the expected speed back is between 2.5 and
		// 4.
		Assert.InRange(ball.velocity.z, -20 / 5f, -20 / 8f);
	}

	[Fact]
	public void ARaycastKeepsToItsLayersAndReportsTheNearestHit()
	{
		TestGame.Fresh();
		Box("player", new Vector3(0, 0, 2), Vector3.one, "player");
		Box("far", new Vector3(0, 0, 8), Vector3.one);
		Box("near", new Vector3(0, 0, 5), Vector3.one);
		var ray = new Ray(Vector3.zero, Vector3.forward);
		Assert.True(Physics.Raycast(ray, out RaycastHit hit, 100, 1 << LayerMask.NameToLayer("ground")));
		Assert.Equal("near", hit.collider.name);
		// The near box's front face lies half its size of 1 before its centre at z 5.
		Assert.Equal(4.5f, hit.distance, 3);
		// A maximum distance of 4 stops short of that face at 4.5.
		Assert.False(Physics.Raycast(ray, 4f, 1 << LayerMask.NameToLayer("ground")));
		// With no mask the player box is hit too, and the expected order is nearest first.
		Assert.Equal(new[] { "player", "near", "far" }, System.Array.ConvertAll(Physics.RaycastAll(ray), h => h.collider.name));
	}

	[Theory]
	[InlineData(false)]
	[InlineData(true)]
	public void ACameraCastsAPointsScreenPositionBackThroughIt(bool orthographic)
	{
		TestGame.Fresh();
		var cam = new GameObject("cam") { tag = "MainCamera" }.AddComponent<Camera>();
		cam.orthographic = orthographic;
		cam.transform.position = new Vector3(1, 10, -8);
		cam.transform.rotation = Quaternion.Euler(50, 10, 0);
		Assert.Same(cam, Camera.main);
		var p = new Vector3(3, 0.5f, 4);
		Vector3 screen = Camera.main.WorldToScreenPoint(p);
		Assert.InRange(screen.x, 0, Screen.width);
		Assert.InRange(screen.y, 0, Screen.height);
		Ray ray = cam.ScreenPointToRay(screen);
		// The distance of p along the ray; the ray point there must lie ahead of the origin and
		// within 1e-3 of p.
		float along = Vector3.Dot(p - ray.origin, ray.direction);
		Assert.True(along > 0);
		Assert.True(Vector3.Distance(ray.GetPoint(along), p) < 1e-3f);
		// screen.z carries the depth, so converting the screen point back lands on p itself.
		Assert.True(Vector3.Distance(cam.ScreenToWorldPoint(screen), p) < 1e-3f);
	}
}
