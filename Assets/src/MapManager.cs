/*
 * Publishes itself as the static instance and fills maps from the saved PLAYER XML file, or on
 * first run writes the inspector maps to a new file. Map 0 level 0 is unlocked first, so a new
 * file saves it unlocked; a loaded file replaces it.
 */
using UnityEngine;
using System.Collections.Generic;

public class MapManager : MonoBehaviour {
	public  static MapManager instance;
	
	
	[SerializeField]
	public List<ModelMap> maps;
	
	void Awake () {
		instance = this;
		maps[0].levels[0].isLocked = false;
		XMLCreator.PlayerData userXMLManager = new XMLCreator.PlayerData();
		if(!userXMLManager.LoadPlayer("PLAYER")){
			XMLCreator.PlayerData.PlayerDataXML xmlData = new XMLCreator.PlayerData.PlayerDataXML();
			xmlData.maps = new ModelMap[maps.Count];
			for(int i = 0; i < maps.Count; i++){
				xmlData.maps[i] = maps[i];
			}
			userXMLManager.SetData(xmlData);
			userXMLManager.CreatePlayer("PLAYER");
		}
		else{
			maps.Clear();
			for(int i = 0; i < userXMLManager.GetData().maps.Length; i++){
				maps.Add(userXMLManager.GetData().maps[i]);
			}
		}
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
