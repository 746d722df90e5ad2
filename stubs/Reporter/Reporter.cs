// Stand-in for the in-game logs viewer asset: collects the log lines and draws them (here, to
// the player's output).
using System.Collections.Generic;
using UnityEngine;

public class Reporter : MonoBehaviour
{
    readonly List<string> lines = new List<string>();

    void OnEnable() => Debug.Logged += lines.Add;
    void OnDisable() => Debug.Logged -= lines.Add;

    public void OnGUIDraw()
    {
        foreach (string line in lines) Debug.Output.WriteLine("[log] " + line);
        lines.Clear();
    }
}
