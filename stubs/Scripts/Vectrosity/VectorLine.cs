// Stand-in for Vectrosity's VectorLine: a line that keeps its points (2D or 3D), colour and
// `active`, and owns a `vectorObject` in the scene named after it. Nothing is drawn here;
// Vector.DrawLine/DrawLine3D take a copy of the points as they are at that call (drawnPoints), which the host can show.
using UnityEngine;

public class VectorLine
{
    public Vector2[] points2;
    public Vector3[] points3;
    public Color color = Color.white;
    public GameObject vectorObject;
    // The points as last drawn; 2D points get z = 0.
    public Vector3[] drawnPoints = new Vector3[0];
    bool isActive = true;

    public VectorLine(string name, Vector2[] points, Material material, float width, LineType lineType)
        : this(name, points, null, width, Color.white)
    {
    }

    public VectorLine(string name, Vector2[] points, Color color, Material material, float width, LineType lineType)
        : this(name, points, null, width, color)
    {
    }

    public VectorLine(string name, Vector3[] points, Material material, float width, LineType lineType)
        : this(name, null, points, width, Color.white)
    {
    }

    VectorLine(string name, Vector2[] points2, Vector3[] points3, float width, Color color)
    {
        this.points2 = points2;
        this.points3 = points3;
        this.color = color;
        vectorObject = new GameObject(name);
        vectorObject.AddComponent<VectorLineObject>().line = this;
    }

    public bool is2D
    {
        get { return points2 != null; }
    }

    public int pointCount
    {
        get { return is2D ? points2.Length : points3.Length; }
    }

    // As in the engine, this reaches the line's object, so it fails once that object is destroyed.
    public bool active
    {
        get { return isActive; }
        set
        {
            isActive = value;
            vectorObject.SetActive(value);
        }
    }
}

// Sits on a line's vectorObject so that whoever finds the object can reach its line.
public class VectorLineObject : MonoBehaviour
{
    public VectorLine line;
}
