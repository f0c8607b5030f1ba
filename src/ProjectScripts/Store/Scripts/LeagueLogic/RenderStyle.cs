/*
 * Colours a list row's Image by its ARender's renderOrder, using base green on even rows and a
 * brighter shade on odd rows.
 */
using UnityEngine;
using UnityEngine.UI;

//设置背景颜色
public class RenderStyle : MonoBehaviour
{

	// Use this for initialization
	void Start ()
	{
		Color cA = new Color (47 / 255f, 114 / 255f, 15 / 255f, 1.0f);
		Color cB = cA * 1.2f;
		// Multiplying also scaled alpha, so it is reset to 1.
		cB.a = 1.0f;
		GetComponent<Image>().color = GetComponentInParent<ARender>().renderOrder % 2 == 0 ? cA : cB;
	}
	

}
