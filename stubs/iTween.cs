// Small working replacement for the iTween tweening library, written from its one caller (waveController):
// Hash, and MoveBy with the keys "y" and "time", looping ping-pong with sine easing in and out.
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
    public enum EaseType { easeInOutSine }

    Vector3 from;
    float height, time, startTime;

    public static Hashtable Hash(params object[] args)
    {
        Hashtable hash = new Hashtable();
        for (int i = 0; i < args.Length; i += 2)
            hash[args[i]] = args[i + 1];
        return hash;
    }

    // Moves the object up by y over time seconds, then back down, forever.
    public static void MoveBy(GameObject target, Hashtable args)
    {
        iTween tween = target.AddComponent<iTween>();
        tween.from = target.transform.position;
        tween.height = Convert.ToSingle(args["y"]);
        tween.time = Convert.ToSingle(args["time"]);
        tween.startTime = Time.time;
    }

    void Update()
    {
        float t = (Time.time - startTime) / time % 2;
        if (t > 1) t = 2 - t;
        transform.position = from + Vector3.up * (height * (1 - MathF.Cos(t * MathF.PI)) / 2);
    }
}
