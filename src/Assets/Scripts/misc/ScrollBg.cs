using UnityEngine;
using DG.Tweening;
/// <summary>
/// Scrolls the material's texture offset every frame so the background drifts diagonally.
/// </summary>
public class ScrollBg : MonoBehaviour
{
	MeshRenderer render;
	Material mat;
	Vector2 vec = new Vector2(0,0);
	string  t = "_MainTex";
	// Use this for initialization
	void Start () {
		render = this.GetComponent<MeshRenderer>();
		// This is the renderer's own material instance, so scrolling its offset leaves other
		// objects alone.
		mat = render.material;
		render.sortingLayerName = "tuto";
	}
	
	// Update is called once per frame
	void Update () {
		vec.y -=  Time.deltaTime *0.0165f;
		vec.x +=  Time.deltaTime *0.0165f;
		mat.SetTextureOffset(t,vec);
	}
}
