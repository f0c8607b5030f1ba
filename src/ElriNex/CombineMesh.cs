/*
 * Collects the shared mesh of every MeshFilter on this object and its children, each with its
 * local-to-world matrix so it sits in world space, into a CombineInstance array at Start.
 */
using UnityEngine;
 
public class CombineMesh : MonoBehaviour
{
	private void Start()
	{
		MeshFilter[] meshFilters = this.GetComponentsInChildren<MeshFilter>();
		CombineInstance[] combine =  new CombineInstance[meshFilters.Length];

		for (int i = 0; i < meshFilters.Length; i++)
		{
			combine[i].mesh = meshFilters[i].sharedMesh;
			combine[i].transform = meshFilters[i].transform.localToWorldMatrix;
		}
	}
}
