/*
 * Spawns a new-record banner from its prefab, plays the new-record sound on Start and destroys the
 * banner 3.5 seconds later.
 */
using UnityEngine;

using TMPro;

public class NewRecordView : MonoBehaviour {

    public static NewRecordView create()
    {
        GameObject prefab = Resources.Load<GameObject>("ui/NewRecordView");
        GameObject view = GameObject.Instantiate(prefab) as GameObject;
        return view.GetComponent<NewRecordView>();
    }

    void Start()
    {
        SoundManager.playSound(SoundManager.instance.newRecord, 0f, 1f, 1f);
        Destroy(gameObject, 3.5f);
    }
}
