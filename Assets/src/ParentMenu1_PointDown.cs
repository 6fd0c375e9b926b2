/*
 * Broadcasts its index when clicked, so the chart highlights that point.
 */
using UnityEngine;

public class ParentMenu1_PointDown : MonoBehaviour
{
    public int index;

    void Start()
    {
       
    }

    void OnClick()
    {
        Messenger.Broadcast<int>("OnPointSmall", index);
    }
}
