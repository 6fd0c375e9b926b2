// Stand-in for Vectrosity's Vector helpers: colour, curve and text points computed into a line, "drawing"
// (taking the points as they are now into the line's drawnPoints), the 2D lines' camera object "VectorCam"
// and the 3D lines' camera, and destroying a line with its object. No pixels are produced.
using System.Collections.Generic;
using UnityEngine;

public static class Vector
{
    // Seven-segment glyphs, segments a..g: top, upper right, lower right, bottom, lower left, upper left, middle.
    static readonly Dictionary<char, string> glyphs = new Dictionary<char, string>
    {
        { '0', "abcdef" }, { '1', "bc" }, { '2', "abged" }, { '3', "abgcd" }, { '4', "fgbc" },
        { '5', "afgcd" }, { '6', "afgedc" }, { '7', "abc" }, { '8', "abcdefg" }, { '9', "abcdfg" },
        { '-', "g" }
    };
    const float glyphWidth = 0.6f;
    const float glyphAdvance = 0.9f;

    static Camera vectorCam;
    static Camera camera3D;

    public static void SetColor(VectorLine line, Color color)
    {
        line.color = color;
    }

    // Fills the line with a cubic Bezier curve of `segments` segments (segments + 1 points). The curve
    // points are anchor 1, control 1, anchor 2, control 2.
    public static void MakeCurveInLine(VectorLine line, Vector2[] curvePoints, int segments)
    {
        Vector2 anchor1 = curvePoints[0], control1 = curvePoints[1], anchor2 = curvePoints[2], control2 = curvePoints[3];
        for (int i = 0; i <= segments; i++)
        {
            float t = (float)i / segments;
            float u = 1f - t;
            line.points2[i] = anchor1 * (u * u * u) + control1 * (3f * u * u * t) + control2 * (3f * u * t * t) + anchor2 * (t * t * t);
        }
    }

    // Replaces the line's points with the segments of the text in a seven-segment font, `size` high, the
    // first character's top left corner at startPos; each segment gives two points.
    public static void MakeTextInLine(VectorLine line, string text, Vector2 startPos, float size)
    {
        List<Vector2> points = new List<Vector2>();
        float x = startPos.x;
        float top = startPos.y;
        float w = glyphWidth * size;
        float mid = top - size * 0.5f;
        float bottom = top - size;
        foreach (char c in text)
        {
            string segs;
            if (glyphs.TryGetValue(c, out segs))
            {
                foreach (char s in segs)
                {
                    switch (s)
                    {
                        case 'a': points.Add(new Vector2(x, top)); points.Add(new Vector2(x + w, top)); break;
                        case 'b': points.Add(new Vector2(x + w, top)); points.Add(new Vector2(x + w, mid)); break;
                        case 'c': points.Add(new Vector2(x + w, mid)); points.Add(new Vector2(x + w, bottom)); break;
                        case 'd': points.Add(new Vector2(x, bottom)); points.Add(new Vector2(x + w, bottom)); break;
                        case 'e': points.Add(new Vector2(x, bottom)); points.Add(new Vector2(x, mid)); break;
                        case 'f': points.Add(new Vector2(x, mid)); points.Add(new Vector2(x, top)); break;
                        case 'g': points.Add(new Vector2(x, mid)); points.Add(new Vector2(x + w, mid)); break;
                    }
                }
            }
            x += glyphAdvance * size;
        }
        line.points2 = points.ToArray();
    }

    // 2D lines are drawn by the vector camera, made on first use.
    public static void DrawLine(VectorLine line)
    {
        GetVectorCam();
        TakePoints(line);
    }

    public static void DrawLine3D(VectorLine line)
    {
        TakePoints(line);
    }

    public static void SetCamera3D(Camera camera)
    {
        camera3D = camera;
    }

    public static void SetVectorCamDepth(int depth)
    {
        GetVectorCam();
    }

    public static void DestroyLine(ref VectorLine line)
    {
        if (line == null)
            return;
        Object.Destroy(line.vectorObject);
        line = null;
    }

    static Camera GetVectorCam()
    {
        if (vectorCam == null)
        {
            GameObject go = new GameObject("VectorCam");
            vectorCam = go.AddComponent<Camera>();
        }
        return vectorCam;
    }

    static void TakePoints(VectorLine line)
    {
        Vector3[] drawn = new Vector3[line.pointCount];
        for (int i = 0; i < drawn.Length; i++)
            drawn[i] = line.is2D ? new Vector3(line.points2[i].x, line.points2[i].y, 0f) : line.points3[i];
        line.drawnPoints = drawn;
    }
}
