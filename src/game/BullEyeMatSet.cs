/*
 * Sets the mesh renderer's material to normalMat on start.
 */
using UnityEngine;

public class BullEyeMatSet : MonoBehaviour {
	public Material normalMat;
	public Material boltMat;

	// Use this for initialization
	void Start () {
		GetComponent<MeshRenderer>().material = normalMat;
	}
}
