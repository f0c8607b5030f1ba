/*
 * Runs a callback after a delay in seconds. call runs it at once for a zero or negative delay;
 * otherwise it spawns a GameObject whose Update polls scaled Time.time and, once the delay has
 * passed, destroys that object and invokes the callback.
 */
using UnityEngine;
using System;

public class DelayCall : MonoBehaviour
{

    float _startTime;
    float _delay;
    Action<object> _callback;
    object _param;

    public static void call(Action<object> callBack, float delay,object param = null) {
        if (delay <= 0.0f)
        {
            callBack(param);
        }
        else {
            GameObject go = new GameObject("DelayCall");
            DelayCall call = go.AddComponent<DelayCall>();
            call.addCall(callBack,delay, param);
        }
    }

    public void addCall(Action<object> callBack, float delay,object param = null){
        _delay = delay;
        _startTime = Time.time;
        _callback = callBack;
        _param = param;
    }

    void onComplete(){
        Destroy(this.gameObject);

        // Clearing the callback after use means it fires only once, even if Update runs again
        // before the object is destroyed.
        if (_callback != null) {
            _callback(_param);
            _callback = null;
            _param = null;
        }
        
    }

    void Update()
    {
        if (Time.time - _startTime >= _delay) {
            onComplete();
        }
    }
}
