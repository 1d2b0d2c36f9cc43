// Part of the Ultimate Mobile stand-in, not a vendor type: a hidden object kept across scenes that
// runs the stand-in's deferred answers on the next frame's Update.
using System;
using System.Collections.Generic;
using UnityEngine;

public class UM_ServiceRunner : MonoBehaviour
{
    private static UM_ServiceRunner runner;
    private static readonly List<Action> pending = new List<Action>();

    /// <summary>
    /// Runs the action on the next frame.
    /// </summary>
    public static void Later(Action action)
    {
        pending.Add(action);
        if (runner == null)
        {
            GameObject go = new GameObject("UM_ServiceRunner");
            DontDestroyOnLoad(go);
            runner = go.AddComponent<UM_ServiceRunner>();
        }
    }

    private void Update()
    {
        Action[] actions = pending.ToArray();
        pending.Clear();
        foreach (Action action in actions)
        {
            action();
        }
    }
}
