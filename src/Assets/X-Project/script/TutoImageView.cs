/*
 * create stores a picture index, and Start loads the sprite "imageTuto/" plus that index into
 * Panel/image. The index is therefore in place before the first frame. close destroys the view at
 * once, with no effect.
 */
using UnityEngine;
using UnityEngine.UI;

//a tutorial picture over the kick scene (ImageTutoActivator shows picture 0 once)
public class TutoImageView : MonoBehaviour
{
	private int _dex;

	public static TutoImageView create (int dex)
	{
		GameObject prefab = Resources.Load<GameObject> ("ui/TutoImageView");
		GameObject go = Instantiate (prefab);
		TutoImageView view = go.GetComponent<TutoImageView> ();
		view._dex = dex;
		return view;
	}

	private void Start ()
	{
		this.transform.Find ("Panel/image").GetComponent<Image> ().sprite = Resources.Load<Sprite> ("imageTuto/" + this._dex);
	}

	public void close ()
	{
		Destroy (this.gameObject);
	}
}
