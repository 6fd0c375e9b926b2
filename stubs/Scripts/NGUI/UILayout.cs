// Stand-in for the NGUI widget kit: layout (UIGrid, UIDraggablePanel, UIDragPanelContents, UIPanel, UIRoot). The
// grid places its active children in cells; a drag on the panel's contents scrolls the draggable panel; the
// panel and the root keep the values the game sets.
using System.Collections.Generic;
using UnityEngine;

public class UIGrid : MonoBehaviour
{
    public enum Arrangement { Horizontal, Vertical }

    public Arrangement arrangement = Arrangement.Horizontal;
    public int maxPerLine = 0;
    public float cellWidth = 200f;
    public float cellHeight = 200f;
    public bool sorted = false;

    void Start()
    {
        Reposition();
    }

    // Lays the active children out cell by cell (in name order when sorted), maxPerLine to a line
    // (0: one line), keeping each child's z.
    public void Reposition()
    {
        List<Transform> children = new List<Transform>();
        for (int i = 0; i < transform.childCount; ++i)
        {
            Transform t = transform.GetChild(i);
            if (t.gameObject.activeSelf) children.Add(t);
        }
        if (sorted) children.Sort((a, b) => string.Compare(a.name, b.name));

        int x = 0, y = 0;
        foreach (Transform t in children)
        {
            float z = t.localPosition.z;
            t.localPosition = arrangement == Arrangement.Horizontal
                ? new Vector3(cellWidth * x, -cellHeight * y, z)
                : new Vector3(cellWidth * y, -cellHeight * x, z);
            if (++x >= maxPerLine && maxPerLine > 0)
            {
                x = 0;
                ++y;
            }
        }
    }
}

public class UIDraggablePanel : MonoBehaviour
{
    public UIScrollBar horizontalScrollBar;
    // Set when the content changed; the panel goes back to its start on the next LateUpdate.
    public bool repositionClipping;

    // Back to the start of the content: the scroll bar at 0.
    public void ResetPosition()
    {
        if (horizontalScrollBar != null) horizontalScrollBar.scrollValue = 0f;
    }

    // The content follows a horizontal drag: the horizontal scroll bar goes from 0 to 1 while the part of the
    // content hidden beyond the panel's clip width (its widgets' extent less the view) passes by; a drag to the
    // left scrolls on.
    public void Drag(Vector2 delta)
    {
        UIPanel panel = GetComponent<UIPanel>();
        if (horizontalScrollBar == null || panel == null) return;
        float min = float.MaxValue, max = float.MinValue;
        foreach (UIWidget w in GetComponentsInChildren<UIWidget>(true))
        {
            float x = w.transform.position.x - transform.position.x, half = w.transform.lossyScale.x / 2f;
            min = Mathf.Min(min, x - half);
            max = Mathf.Max(max, x + half);
        }
        float hidden = (max - min) / transform.lossyScale.x - panel.clipRange.z;
        if (hidden > 0f) horizontalScrollBar.scrollValue -= delta.x / hidden;
    }

    void LateUpdate()
    {
        if (repositionClipping)
        {
            repositionClipping = false;
            ResetPosition();
        }
    }
}

// Forwards the drags on its object (a collider over a panel's content) to the draggable panel.
public class UIDragPanelContents : MonoBehaviour
{
    public UIDraggablePanel draggablePanel;

    void OnDrag(Vector2 delta)
    {
        if (enabled && draggablePanel != null) draggablePanel.Drag(delta);
    }
}

// The panel's view: clipRange holds its centre (x, y) and size (z wide, w high).
public class UIPanel : MonoBehaviour
{
    public Vector4 clipRange;
}

public class UIRoot : MonoBehaviour
{
    public int manualHeight = 720;
    public int minimumHeight = 320;
    public int maximumHeight = 1536;
}
