// The single-local scene: one player's session logged on this machine (ThinkgearCloudSingleLocal),
// with its start, stop, attention, meditation, test-load and tutorial buttons, and the scene's
// instance of the headset manager prefab.
using UnityEngine;

namespace Host
{
    public static partial class Scenes
    {
        // The scene: the manager prefab instance and the UI root with the session's buttons.
        static partial void SingleLocalScene()
        {
            Object.Instantiate(Resources.Load("ThinkgearManager"));
            GameObject panel = Kit.Obj("Panel", Kit.Obj("UI Root (2D)"));
            ThinkgearCloudSingleLocal local = Kit.Add<ThinkgearCloudSingleLocal>("SingleLocal", panel);
            GameObject go = local.gameObject;
            local.tutorialPrefab = tutorialPrefab;
            local.buttonStart = Kit.Button("Button Start", panel, go, "StartLog");
            local.buttonStop = Kit.Button("Button Stop", panel, go, "StopLog");
            local.buttonAtt = Kit.Button("Button Att", panel, go, "ShowAtt");
            local.buttonMed = Kit.Button("Button Med", panel, go, "ShowMed");
            Kit.Button("Button TestLoad", panel, go, "TestLoadBrainData");
            Kit.Button("Button Tutorial", panel, go, "ShowTutorial");
        }
    }
}
