// Stands in for iTween: MoveTo(GameObject, Hashtable) with easeType, time, position and islocal.
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
    public enum EaseType { linear, easeInOutQuad }

    Vector3 from, to;
    float time = 1, start;
    bool local;
    EaseType ease;

    /// <summary>
    /// Reads only islocal, position, time and easeType; keys that iTween also honours, such as
    /// delay and oncomplete, are ignored.
    /// </summary>
    public static void MoveTo(GameObject target, Hashtable args)
    {
        var t = target.AddComponent<iTween>();
        t.local = args["islocal"] is bool b && b;
        t.from = t.local ? target.transform.localPosition : target.transform.position;
        t.to = (Vector3)args["position"];
        if (args["time"] != null) t.time = Convert.ToSingle(args["time"]);
        if (args["easeType"] is EaseType e) t.ease = e;
        t.start = Time.time;
    }

    void Update()
    {
        float f = time > 0 ? Math.Min(1, (Time.time - start) / time) : 1;
        float k = ease == EaseType.easeInOutQuad ? (f < 0.5f ? 2 * f * f : 1 - 2 * (1 - f) * (1 - f)) : f;
        Vector3 p = Vector3.Lerp(from, to, k);
        if (local) transform.localPosition = p;
        else transform.position = p;
        if (f >= 1) Destroy(this);
    }
}
