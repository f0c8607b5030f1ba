/*
 * Picks horizontal dribble directions for a player. find records the player transform, a goal
 * point and the opponents, then getBestDirs fans 26 candidate directions across plus and minus
 * maxHalfDegree of yaw around the player's rotation. It drops the candidates that checkDirEnable
 * rejects and orders the rest by how closely each points at a blend of the goal direction and the
 * player's facing. The result is never empty, because a fallback direction is added when every
 * candidate fails. The private methods read the fields that find sets, so find must run first.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class DribbleDirFinder
{
	private float _rayDis = 10f;
	private float _maxHalfDegree = 160f;
	private const int _totalRays = 25;
	private const float _minDisAfterMove = 1.5f;
	private Vector3 _doorPos;
	private Transform _myTrans;
	private List<GameObject> _targets;
	private Vector3 toDoorDir;

	/// <summary>
	/// Rebuilt on each getBestDirs call; it holds every candidate, including rejected ones.
	/// </summary>
	public List<Vector3> allDirs = new List<Vector3>();

	public DribbleDirFinder()
	{
	}

	public List<Vector3> find(Transform myTrans, Vector3 doorPos, List<GameObject> targets, float rayDis, float maxHalfDegree)
	{
		_doorPos = doorPos;
		_myTrans = myTrans;
		_targets = targets;
		_rayDis = rayDis;
		_maxHalfDegree = maxHalfDegree;

		// Flattened to y=0 and normalized, so the sort compares horizontal angles only.
		toDoorDir = doorPos - myTrans.position;
		toDoorDir.y = 0;
		toDoorDir = toDoorDir.normalized;

		return getBestDirs();
	}

	private List<Vector3> getBestDirs()
	{
		Quaternion left = _myTrans.rotation;
		Quaternion right = _myTrans.rotation;
		Quaternion origin = _myTrans.rotation;
		left = left * Quaternion.Euler(0, _maxHalfDegree, 0);
		right = right * Quaternion.Euler(0, -_maxHalfDegree, 0);
		List<Vector3> before = new List<Vector3>();
		allDirs = new List<Vector3>();
		// i runs from 0 to 25 inclusive, giving 26 rays: i=0 is the +maxHalfDegree rotation and
		// i=25 is the -maxHalfDegree one.
		for (int i = 0; i <= _totalRays; i++)
		{
			Quaternion rota = Quaternion.Lerp(left, right, i * 1.0f / _totalRays);
			Vector3 optionalDir = rota * Vector3.forward;
			// Reversing any ray with negative world z keeps every candidate on the +z side.
			if (optionalDir.z < 0)
			{
				optionalDir *= -1f;
			}
			optionalDir = optionalDir.normalized;
			allDirs.Add(optionalDir);
		}
		before = allDirs.FindAll(p => { return checkDirEnable(p); });

		sortBestDir(before);
		Debug.Log(before.Count);
		// With no valid ray, uses the facing direction flipped to +z, or world forward if that
		// point leaves the camera view.
		if (before.Count == 0)
		{
			Vector3 co = _myTrans.forward;
			if (co.z < 0)
			{
				co *= -1f;
			}
			Vector3 v1 = _myTrans.position + co.normalized * (_rayDis + 0.5f);
			if (CheckIsGameOver.instance.isBallOutOfCamera(v1))
			{
				before.Add(Vector3.forward);
			}
			else
			{
				before.Add(co);
			}
		}
		return before;
	}

	private bool checkDirEnable(Vector3 dir)
	{
		// Tests the point rayDis+0.5 away, for example 10.5 units out when rayDis is 10.
		Vector3 v1 = _myTrans.position + dir.normalized * (_rayDis + 0.5f);
		if (CheckIsGameOver.instance.isBallOutOfCamera(v1))
		{
			return false;
		}

		for (int i = 0; i < _targets.Count; i++)
		{
			GameObject go = _targets[i];
            Vector3 toTargetDir = go.transform.position - _myTrans.position;
            toTargetDir.y = 0;
            Vector3 predictPos = getTargetPredictPos(go);
            Vector3 toTargetDirPredict = predictPos - _myTrans.position;
			toTargetDirPredict.y = 0;
            // Rejects the ray when an opponent within 5 units lies less than 30 degrees from it.
            // An opponent 0 to 8 units ahead in z and within 3 units in x widens the cone to 60
            // degrees.
            if (Vector3.Angle(toTargetDirPredict, dir) < 30f && Vector3.Distance(_myTrans.position, go.transform.position) <= 5f )
			{
				return false;
			}

			if (go.transform.position.z - _myTrans.position.z > 0 && go.transform.position.z - _myTrans.position.z < 8)
			{
				if (Mathf.Abs(go.transform.position.x - _myTrans.position.x) < 3f && Vector3.Angle(toTargetDirPredict, dir) < 60f)
				{
					return false;
				}
			}
            // Also rejects the ray when its end point lands within 1.5 units of any opponent.
            if (Vector3.Distance(v1, predictPos) < _minDisAfterMove)
			{
				return false;
			}
		}

		return true;
	}

	private Vector3 getTargetPredictPos(GameObject target)
	{
		return target.transform.position;
	}

    private void sortBestDir(List<Vector3> dirs)
    {
        // The reference is 70% goal direction and 30% facing. Facing is reversed when it points to
        // -z, to match the flipped candidates.
        Vector3 referDir = Vector3.Lerp(toDoorDir, _myTrans.forward, 0.3f);

		if (_myTrans.forward.z < 0) {
			referDir = Vector3.Lerp(toDoorDir, -_myTrans.forward, 0.3f);
		}
        referDir.y = 0;
        dirs.Sort((p1, p2) => {
            float angle1 = Vector3.Angle(p1, referDir);
            float angle2 = Vector3.Angle(p2, referDir);
            if ( angle1 < angle2 ) {
                return -1;
            }
            else if(angle1 > angle2) {
                return 1;
            }
            return 0;
        });
    }
}
