// Stand-in for the effect kit's NcEffectBehaviour.PreloadTexture: goes through every renderer of an effect
// object (inactive ones too) and fetches its material's texture, so they are loaded before the effect plays.
using System.Collections.Generic;
using UnityEngine;

public class NcEffectBehaviour : MonoBehaviour
{
    public static List<Texture> PreloadTexture(GameObject effect)
    {
        List<Texture> textures = new List<Texture>();
        foreach (Renderer r in effect.GetComponentsInChildren<Renderer>(true))
        {
            if (r.material != null && r.material.mainTexture != null && !textures.Contains(r.material.mainTexture))
                textures.Add(r.material.mainTexture);
        }
        return textures;
    }
}
