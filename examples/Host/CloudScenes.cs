// The classroom mode's scenes: the teacher's server (one row a pupil) and a pupil's client, each
// with the headset manager prefab (its headset bar and result page).
using UnityEngine;

namespace Host
{
    public static partial class Scenes
    {
        // The server: the pupils' grid in a draggable panel, a row template, the sort buttons.
        static partial void CloudServerScene()
        {
            Object.Instantiate(Resources.Load("ThinkgearManager"));
            GameObject root = Kit.Obj("CloudServer");
            ThinkgearCloudServer server = Kit.Add<ThinkgearCloudServer>("ThinkgearCloudServer", root);
            server.isNeedToRecordResult = true;
            server.userDraggablePanel = Kit.Add<UIDraggablePanel>("UserPanel", root);
            server.userGrid = Kit.Add<UIGrid>("UserGrid", server.userDraggablePanel.gameObject);
            server.userGrid.sorted = true;
            server.userGrid.cellHeight = 60;
            server.userGrid.maxPerLine = 1;
            Kit.Button("SortAtt", root, server.gameObject, "onSortAtt");
            Kit.Button("SortMed", root, server.gameObject, "onSortMed");

            GameObject item = Engine.Asset("UserItem");
            ThinkgearCloudServerUserItem row = item.AddComponent<ThinkgearCloudServerUserItem>();
            row.labelName = Kit.Label("Name", item);
            row.sliderAtt = Kit.Slider("Att", item);
            row.sliderMed = Kit.Slider("Med", item);
            row.buttonResult = Kit.Button("Result", item, item, "ShowResult");
            row.rootOfScore = Kit.Obj("Score", item);
            row.attscore = Kit.Label("AttScore", row.rootOfScore);
            row.medscore = Kit.Label("MedScore", row.rootOfScore);
            server.templateItem = item;
        }

        // The client: name and server address inputs, the connect state and the session buttons.
        static partial void CloudClientScene()
        {
            Object.Instantiate(Resources.Load("ThinkgearManager"));
            GameObject root = Kit.Obj("CloudClient");
            ThinkgearCloudClient client = Kit.Add<ThinkgearCloudClient>("ThinkgearCloudClient", root);
            GameObject go = client.gameObject;
            client.inputName = TextInput("InputName", root);
            client.inputCloudIP = TextInput("InputIP", root);
            client.labelConnectState = Kit.Label("ConnectState", root);
            client.buttonConnect = Kit.Button("Connect", root, go, "ConnectServer");
            client.buttonStart = Kit.Button("Start", root, go, "GameStart");
            client.buttonShowAtt = Kit.Button("Att", root, go, "ShowAtt");
            client.buttonShowMed = Kit.Button("Med", root, go, "ShowMed");
            client.buttonEnd = Kit.Button("End", root, go, "GameEnd");
            client.buttonResult = Kit.Button("Result", root, go, "ShowResult");
        }

        static UIInput TextInput(string name, GameObject parent)
        {
            UIInput input = Kit.Add<UIInput>(name, parent);
            input.gameObject.AddComponent<BoxCollider>();
            input.label = Kit.Label("Label", input.gameObject);
            return input;
        }
    }
}
