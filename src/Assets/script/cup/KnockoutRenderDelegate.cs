/*
 * An empty marker; KnockoutView puts a KnockoutRender in its place.
 */
using UnityEngine;

public class KnockoutRenderDelegate : MonoBehaviour
{
	void Start()
	{

	}
	void Update()
	{

	}
}
