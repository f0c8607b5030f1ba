/*
 * Checks the Unity math the game relies on: Euler order and ranges, look rotations, clamped steps
 * and lerps, vector helpers, smoothing, plane casts and seeded random. Each fact builds values and
 * compares them exactly or through Near, which accepts vectors within a small distance of each
 * other.
 */
using UnityEngine;
using Xunit;

public class MathTests
{
	/// <summary>
	/// Passes when the two vectors differ by less than tol in length, so rotated unit vectors and
	/// Euler triples are compared without exact float equality; a failure prints both.
	/// </summary>
	static void Near(Vector3 want, Vector3 got, float tol = 1e-3f) =>
		Assert.True((want - got).magnitude < tol, $"want {want}, got {got}");

	[Fact]
	public void EulerIsDegreesAppliedZThenXThenY()
	{
		Near(Vector3.right, Quaternion.Euler(0, 90, 0) * Vector3.forward);
		Near(Vector3.down, Quaternion.Euler(90, 0, 0) * Vector3.forward);
		Near(Vector3.up, Quaternion.Euler(0, 0, 90) * Vector3.right);
		// Z first then X then Y: other orders give right and left here.
		Near(Vector3.down, Quaternion.Euler(90, 90, 0) * Vector3.forward);
		// Z by 90 first turns up to left, then Y by 90 turns left to forward.
		Near(Vector3.forward, Quaternion.Euler(0, 90, 90) * Vector3.up);
		// A yaw of 45 composed with one of 135 makes a half turn, so forward ends pointing back.
		Near(Vector3.back, (Quaternion.Euler(0, 45, 0) * Quaternion.Euler(0, 135, 0)) * Vector3.forward);
	}

	[Fact]
	public void EulerAnglesRoundTripIntoZeroTo360()
	{
		// Negative angles come back wrapped into 0 to 360: -45 reads as 315 here, and -30 as 330
		// below.
		Near(new Vector3(30, 200, 315), Quaternion.Euler(30, 200, -45).eulerAngles);
		Near(new Vector3(330, 0, 0), Quaternion.Euler(-30, 0, 0).eulerAngles);
		// At a pitch of 90, yaw and roll turn about the same axis; the expected triple keeps the
		// yaw at 40 and the roll at 0.
		Near(new Vector3(90, 40, 0), Quaternion.Euler(90, 40, 0).eulerAngles);
	}

	[Fact]
	public void LookRotationFacesTheDirectionWithYUp()
	{
		Near(new Vector3(0, 90, 0), Quaternion.LookRotation(new Vector3(5, 0, 0)).eulerAngles);
		Near(new Vector3(0, 180, 0), Quaternion.LookRotation(Vector3.back).eulerAngles);
		Near(new Vector3(0, 1, 1).normalized, Quaternion.LookRotation(new Vector3(0, 2, 2)) * Vector3.forward);
		Near(Vector3.up, Quaternion.LookRotation(new Vector3(-1, 0, 1)) * Vector3.up);
		// Looking straight up pitches by -90, which reads back as 270.
		Near(new Vector3(270, 0, 0), Quaternion.LookRotation(Vector3.up).eulerAngles);
		// A zero direction yields the identity rotation, so forward stays forward.
		Near(Vector3.forward, Quaternion.LookRotation(Vector3.zero) * Vector3.forward);
	}

	[Fact]
	public void RotationStepsAndLerpsAreClamped()
	{
		var q = Quaternion.Euler(0, 90, 0);
		Assert.Equal(90, Quaternion.Angle(Quaternion.identity, q), 3);
		Near(new Vector3(0, 30, 0), Quaternion.RotateTowards(Quaternion.identity, q, 30).eulerAngles);
		// A step of 200 degrees is larger than the 90 between them, so the result stops at q.
		Near(new Vector3(0, 90, 0), Quaternion.RotateTowards(Quaternion.identity, q, 200).eulerAngles);
		Near(new Vector3(0, 45, 0), Quaternion.Lerp(Quaternion.identity, q, 0.5f).eulerAngles);
		// t is clamped to 0..1: 3 gives the end value, as 2 does for Vector3.Lerp, and -1 gives
		// the start for Mathf.Lerp.
		Near(new Vector3(0, 90, 0), Quaternion.Lerp(Quaternion.identity, q, 3).eulerAngles);
		Near(Vector3.one, Vector3.Lerp(Vector3.zero, Vector3.one, 2));
		Assert.Equal(0f, Mathf.Lerp(0, 10, -1));
		Near(new Vector3(0, 0, 3), Vector3.MoveTowards(Vector3.zero, new Vector3(0, 0, 10), 3));
		// A step of 30 overshoots the distance of 10, so the point stops on the target.
		Near(new Vector3(0, 0, 10), Vector3.MoveTowards(Vector3.zero, new Vector3(0, 0, 10), 30));
	}

	[Fact]
	public void VectorRules()
	{
		Assert.Equal(90, Vector3.Angle(Vector3.forward, new Vector3(3, 0, 0)), 3);
		Assert.Equal(135, Vector3.Angle(Vector3.forward, new Vector3(1, 0, -1)), 3);
		// An angle taken with a zero vector comes out as 0.
		Assert.Equal(0, Vector3.Angle(Vector3.zero, Vector3.up));
		Near(new Vector3(1, 0, 1), Vector3.Reflect(new Vector3(1, 0, -1), Vector3.back));
		// The normal's length of 5 doesn't scale the result; only its direction counts, as for
		// Project below.
		Near(new Vector3(2, 0, 4), Vector3.ProjectOnPlane(new Vector3(2, 3, 4), Vector3.up * 5));
		Near(new Vector3(0, 3, 0), Vector3.Project(new Vector3(2, 3, 4), Vector3.up * 5));
		Near(Vector3.forward, Vector3.Cross(Vector3.right, Vector3.up));
		// A vector this short normalizes to zero instead of a unit direction.
		Assert.Equal(Vector3.zero, new Vector3(1e-6f, 0, 0).normalized);
		// == compares within a small tolerance, so a difference of 1e-6 counts as equal.
		Assert.True(new Vector3(1, 2, 3) == new Vector3(1, 2, 3.000001f));
		Assert.Equal("(1.0, 2.5, -3.0)", new Vector3(1, 2.5f, -3).ToString());
		// RoundToInt rounds halves to the even integer: 2.5 gives 2 and 3.5 gives 4.
		Assert.Equal(2, Mathf.RoundToInt(2.5f));
		Assert.Equal(4, Mathf.RoundToInt(3.5f));
	}

	[Fact]
	public void SmoothDampApproachesWithoutOvershoot()
	{
		float v = 0, x = 0;
		for (int i = 0; i < 120; i++)
		{
			// 120 steps of 1/60 s cover two seconds, several times the 0.3 s smooth time, with no
			// speed cap; x must never pass 10 on the way.
			x = Mathf.SmoothDamp(x, 10, ref v, 0.3f, float.PositiveInfinity, 1 / 60f);
			Assert.InRange(x, 0, 10);
		}
		Assert.InRange(x, 9.9f, 10);
	}

	[Fact]
	public void PlaneRaycastHitsOnlyAhead()
	{
		var plane = new Plane(Vector3.up * 3, Vector3.zero);
		var ray = new Ray(new Vector3(1, 5, 0), new Vector3(0, -2, 0));
		Assert.True(plane.Raycast(ray, out float enter));
		// The ray's direction is normalized, so the hit lies 5 units along it, not 2.5 lengths of
		// (0, -2, 0).
		Assert.Equal(5, enter, 4);
		Near(new Vector3(1, 0, 0), ray.GetPoint(enter));
		ray.direction = Vector3.up;
		Assert.False(plane.Raycast(ray, out enter));
		// Facing away, the cast fails but still reports the signed distance behind the origin.
		Assert.Equal(-5, enter, 4);
		ray.direction = Vector3.right;
		// Parallel to the plane, there is no hit at all.
		Assert.False(plane.Raycast(ray, out _));
	}

	[Fact]
	public void RandomRangesAndReseed()
	{
		Random.InitState(7);
		int a = Random.Range(0, 1000);
		Random.InitState(7);
		Assert.Equal(a, Random.Range(0, 1000));
		for (int i = 0; i < 500; i++)
		{
			// Integer Range excludes its maximum, so (-1, 1) yields only -1 or 0; the float range
			// includes both ends.
			Assert.InRange(Random.Range(-1, 1), -1, 0);
			Assert.InRange(Random.Range(0.85f, 0.98f), 0.85f, 0.98f);
		}
		// Equal bounds return that bound.
		Assert.Equal(5, Random.Range(5, 5));
	}
}
