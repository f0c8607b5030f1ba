/*
 * Shows difficulty as a row of child images: the first value children get good, the rest get bad.
 */
using UnityEngine;
using UnityEngine.UI;

public class DifficultyBar:MonoBehaviour
{
    public DifficultyBar()
    {
        
    }

    public Sprite good;
    public Sprite bad;

	// Use this for initialization
	void Start () {
		
	}

    public int difficulty {
        set {
            for (int i = 0; i < transform.childCount;i++)
            {
                // With value 3 and five children, children 0 to 2 are good and 3 to 4 are bad.
                transform.GetChild(i).GetComponent<Image>().sprite = i+ 1<=value?good:bad;
            }
        }
    }
}
