// Stand-in for the iTween tween asset: ScaleTo reaches the given x/y/z scale after "time"
// seconds (easing is not modelled), as a component on the tweened object, like the asset.
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
    public enum EaseType { linear, easeOutExpo }

    Vector3 from, to;
    float duration, elapsed;

    public static Hashtable Hash(params object[] args)
    {
        var table = new Hashtable();
        for (int i = 0; i + 1 < args.Length; i += 2) table[args[i]] = args[i + 1];
        return table;
    }

    /// <summary>A new scale tween on an object replaces the one it already runs.</summary>
    public static void ScaleTo(GameObject target, Hashtable args)
    {
        foreach (iTween old in target.GetComponents<iTween>()) Destroy(old);
        Vector3 s = target.transform.localScale;
        var to = new Vector3(Value(args, "x", s.x), Value(args, "y", s.y), Value(args, "z", s.z));
        float time = Value(args, "time", 1f);
        if (time <= 0 || !target.activeInHierarchy)
        {
            target.transform.localScale = to;
            return;
        }
        iTween tween = target.AddComponent<iTween>();
        tween.from = s;
        tween.to = to;
        tween.duration = time;
    }

    static float Value(Hashtable args, string key, float fallback) => args.ContainsKey(key) ? Convert.ToSingle(args[key]) : fallback;

    void Update()
    {
        elapsed += Time.deltaTime;
        transform.localScale = Vector3.Lerp(from, to, elapsed / duration);
        if (elapsed >= duration)
        {
            transform.localScale = to;
            Destroy(this);
        }
    }
}
