// Stand-in for the tower-defence kit's Platform (a build platform on the map); the game only holds one
// (OccupiedPlatform). A tap on it builds the tower chosen in the in-game UI (GameControl.TapMap).
using UnityEngine;

public class Platform : MonoBehaviour
{
    void OnClick()
    {
        GameControl.TapMap();
    }
}
