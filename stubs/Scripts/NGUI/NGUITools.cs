// Stand-in for the NGUI widget kit: NGUITools (AddChild, soundVolume) and NGUIDebug (Log).
using UnityEngine;

public static class NGUITools
{
    // The volume of the kit's interface sounds (0 mutes them).
    public static float soundVolume = 1f;

    // A clone of prefab under parent, at the parent's origin with no rotation and unit scale.
    public static GameObject AddChild(GameObject parent, GameObject prefab)
    {
        GameObject go = Object.Instantiate(prefab) as GameObject;
        if (go != null && parent != null)
        {
            Transform t = go.transform;
            t.parent = parent.transform;
            t.localPosition = Vector3.zero;
            t.localRotation = Quaternion.identity;
            t.localScale = Vector3.one;
        }
        return go;
    }
}

public static class NGUIDebug
{
    public static void Log(string text)
    {
        Debug.Log(text);
    }
}
