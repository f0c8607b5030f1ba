/*
 * Places a target at a random local position inside a 7.8 by 3 area, kept inward by half its
 * collider width.
 */
using UnityEngine;
using System;

class BullEyePlace {
    public BullEyePlace() {
        
    }

    public void setRandomPos(GameObject bullyEye) {
        float halfSize = bullyEye.GetComponentInChildren<Collider>().bounds.size.x/2;
        float x = UnityEngine.Random.Range(halfSize+0.1f,7.8f-halfSize-0.1f);
        float y = UnityEngine.Random.Range(halfSize,3f-halfSize);
        // Lifts low picks: with halfSize 0.5, y is at least 0.6.
        y = Mathf.Max(y,halfSize+0.1f);
        bullyEye.transform.localPosition = new Vector3(x, y, bullyEye.transform.localPosition.z);
    }
}
