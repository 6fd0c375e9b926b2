/*
 * Keeps materials and shaders in two parallel lists, where index i of each list belongs to the
 * same entry, plus a separate count field.
 */
using System.Collections.Generic;
using UnityEngine;

public class MatShaderList
{
    public int count = 0;
    public List<Material> mats = new List<Material>();
    public List<Shader> shaders = new List<Shader>();

    public void Add(Material mat, Shader sha)
    {
        count++;
        mats.Add(mat);
        shaders.Add(sha);
    }

    /// <summary>
    /// Count drops on every call, but the lists shrink only when num is inside both lists.
    /// </summary>
    public void RemoveAt(int num)
    {
        count--;
        if (num < mats.Count && num < shaders.Count)
        {
            mats.RemoveAt(num);
            shaders.RemoveAt(num);
        }
    }
}
