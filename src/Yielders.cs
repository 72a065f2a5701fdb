/*
 * Caches coroutine yield instructions so callers reuse one object per wait instead of allocating a
 * new one each time.
 */
using System.Collections.Generic;
using UnityEngine;

public static class Yielders{

    static Dictionary<float, WaitForSeconds> _timeInterval = new Dictionary<float, WaitForSeconds>(100);
    static WaitForEndOfFrame _endOfFrame = new WaitForEndOfFrame ();
    static WaitForFixedUpdate _fixedUpdate = new WaitForFixedUpdate ();
    public static WaitForSeconds ExplosionStep = new WaitForSeconds(0.05f);

    public static WaitForEndOfFrame EndOfFrame {
        get {
            return _endOfFrame;
        }
    }

    public static WaitForFixedUpdate FixedUpdate {
        get {
            return _fixedUpdate;
        }
    }

    public static WaitForSeconds Get(float seconds){

        // Keys are exact floats, so two calls with 0.1f share one instance, while 0.1f and a
        // computed 0.1000001f create two. Entries are never removed.
        if(!_timeInterval.ContainsKey(seconds)){

            _timeInterval.Add(seconds, new WaitForSeconds(seconds));
        }
        return _timeInterval[seconds];
    }
}
