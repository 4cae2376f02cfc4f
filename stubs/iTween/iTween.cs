// Stand-in for the iTween tweening plug-in: z rotation tweens, per-frame moves and stopping, on the engine's frame clock.
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
    public enum EaseType { linear, easeOutSine }

    float fromZ, toZ, duration, elapsed;
    EaseType easeType;
    string onComplete;
    object onCompleteParams;
    GameObject onCompleteTarget;
    bool stopped;

    public static Hashtable Hash(params object[] args)
    {
        var hash = new Hashtable();
        for (int i = 0; i + 1 < args.Length; i += 2) hash[args[i]] = args[i + 1];
        return hash;
    }

    public static void RotateTo(GameObject target, Hashtable args)
    {
        var tween = target.AddComponent<iTween>();
        tween.fromZ = target.transform.eulerAngles.z;
        // Only the z key is read; the real iTween's RotateTo also rotates about x and y and
        // accepts a rotation vector.
        tween.toZ = args["z"] != null ? Convert.ToSingle(args["z"]) : tween.fromZ;
        tween.duration = args["time"] != null ? Convert.ToSingle(args["time"]) : 1f;
        tween.easeType = args["easeType"] is EaseType ease ? ease : EaseType.linear;
        tween.onComplete = args["onComplete"] as string;
        tween.onCompleteParams = args["onCompleteParams"];
        tween.onCompleteTarget = args["onCompleteTarget"] as GameObject ?? target;
    }

    void Update()
    {
        if (stopped) return;
        elapsed += Time.deltaTime;
        float t = duration <= 0f ? 1f : Mathf.Clamp01(elapsed / duration);
        float k = easeType == EaseType.easeOutSine ? Mathf.Sin(t * Mathf.PI / 2f) : t;
        Vector3 e = transform.eulerAngles;
        transform.eulerAngles = new Vector3(e.x, e.y, fromZ + (toZ - fromZ) * k);
        if (t < 1f) return;
        stopped = true;
        if (onComplete != null && onCompleteTarget != null) onCompleteTarget.SendMessage(onComplete, onCompleteParams);
        Destroy(this);
    }

    public static void MoveUpdate(GameObject target, Vector3 position, float time)
    {
        Transform tr = target.transform;
        tr.position = time <= Time.deltaTime ? position : Vector3.Lerp(tr.position, position, Time.deltaTime / time);
    }

    public static void Stop(GameObject target)
    {
        foreach (iTween tween in target.GetComponents<iTween>())
        {
            tween.stopped = true;
            Destroy(tween);
        }
    }
}
