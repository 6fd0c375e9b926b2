// Stand-in for the tower-defence kit's ResourceManager: the scene's stock of the five tower resources
// (index 0..4 = SDK, MM, DD, SS, BJ), starting from the counts set on it; GameControl gains and spends them.
using UnityEngine;

public class ResourceManager : MonoBehaviour
{
    public static ResourceManager resourceManager;

    public int[] resources = new int[5];

    void Awake()
    {
        resourceManager = this;
    }
}
