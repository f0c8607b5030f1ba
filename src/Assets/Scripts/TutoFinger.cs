using UnityEngine;

//the tutorial's finger: 0 rests, 1 presses the pitch, 2 drags
public class TutoFinger : MonoBehaviour
{
	public void playAni (int dex)
	{
		GetComponent<Animator> ().Play ("finger" + dex, -1, 0);
	}
}
