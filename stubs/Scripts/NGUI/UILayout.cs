// Stand-in for the NGUI widget kit: layout (UIGrid, UIDraggablePanel, UIRoot). The grid places its active
// children in cells; the draggable panel and the root keep the values the game sets.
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
    public UIScrollBar verticalScrollBar;
    // Set when the content changed; the panel goes back to its start on the next LateUpdate.
    public bool repositionClipping;

    // Back to the start of the content: both scroll bars at 0.
    public void ResetPosition()
    {
        if (horizontalScrollBar != null) horizontalScrollBar.scrollValue = 0f;
        if (verticalScrollBar != null) verticalScrollBar.scrollValue = 0f;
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

public class UIRoot : MonoBehaviour
{
    public int manualHeight = 720;
    public int minimumHeight = 320;
    public int maximumHeight = 1536;
}
