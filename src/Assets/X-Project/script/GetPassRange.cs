/*
 * Marker that sits 0.2 units above its target and spins around the vertical axis at spd degrees
 * per second. It hides once a shot is taken and destroys itself when the target is gone.
 */
using UnityEngine;

public partial class GetPassRange : MonoBehaviour
{
	private GameObject target;
	private bool _hiding;
	public float spd = 100;

	void Start ()
	{
		this.show ();
		// Running Update once here places the marker on its target before the first frame.
		this.Update ();
	}

	static public GetPassRange create (GameObject target)
	{
		GameObject res = Resources.Load<GameObject> ("prefabs/GetPassRange");
		GameObject obj = GameObject.Instantiate<GameObject> (res);
		GetPassRange script = obj.GetComponent<GetPassRange> ();
		script.target = target;
		return script;
	}

	// Update is called once per frame
	void Update ()
	{
		if (GameSession.instance.shooted) {
			this.hide ();
		}
		if (this.target == null) {
			GameObject.Destroy (this.gameObject);
			return;
		}
		this.transform.position = this.target.transform.position + Vector3.up * 0.2f;

		this.transform.Rotate (new Vector3 (0, this.spd * Time.deltaTime, 0));
	}
}
