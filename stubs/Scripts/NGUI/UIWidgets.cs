// Stand-in for the NGUI widget kit: the widgets (UIWidget, UILabel, UISprite, UISlicedSprite, UIFilledSprite,
// UITexture). Nothing is drawn here; each widget keeps the state the game sets and reads (colour, text,
// sprite name, texture), so the host can show it.
using UnityEngine;

public abstract class UIWidget : MonoBehaviour
{
    [SerializeField] Color mColor = Color.white;

    public Color color { get { return mColor; } set { mColor = value; } }

    public float alpha { get { return mColor.a; } set { mColor.a = value; } }

    // Snaps the widget to whole pixels.
    public virtual void MakePixelPerfect()
    {
        Vector3 pos = transform.localPosition;
        transform.localPosition = new Vector3(Mathf.Round(pos.x), Mathf.Round(pos.y), pos.z);
    }
}

public class UILabel : UIWidget
{
    [SerializeField] string mText = "";

    public string text { get { return mText; } set { mText = value ?? ""; } }
}

public class UISprite : UIWidget
{
    [SerializeField] string mSpriteName = "";

    public string spriteName { get { return mSpriteName; } set { mSpriteName = value; } }
}

public class UISlicedSprite : UISprite { }

public class UIFilledSprite : UISprite { }

public class UITexture : UIWidget
{
    [SerializeField] Material mMaterial;
    [SerializeField] Texture mTexture;

    // A widget without a material gets its own on first use.
    public Material material
    {
        get { if (mMaterial == null) mMaterial = new Material((Shader)null); return mMaterial; }
        set { mMaterial = value; }
    }

    public Texture mainTexture
    {
        get { return mTexture != null ? mTexture : (mMaterial != null ? mMaterial.mainTexture : null); }
        set { mTexture = value; }
    }

    // Scales the widget to the texture's size in pixels.
    public override void MakePixelPerfect()
    {
        Texture tex = mainTexture;
        if (tex != null && tex.width > 0 && tex.height > 0)
            transform.localScale = new Vector3(tex.width, tex.height, 1f);
        base.MakePixelPerfect();
    }
}
