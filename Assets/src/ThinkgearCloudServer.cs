/*
 * Hosts the session. A small OnGUI panel starts a server on a fixed port. Each connecting client
 * gets a ThinkgearUser record and a row in a grid of UI items, which shows that client's live
 * attention and meditation values. Two Hashtables share the records: userTable maps the numeric id
 * to the user, and userIdTable maps the unique display name to that id, so name lookups go through
 * both tables. Clients drive their state by RPC: NewUserConnected first, then repeated UpdateUser
 * calls between ClientStartNewLog and ClientStopLog. A disconnect removes the record and its row.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[RequireComponent (typeof(NetworkView))]
public class ThinkgearCloudServer : MonoBehaviour,ThinkgearCloudInterface {
	
	private bool useNat = false;
	private int listenPort = 25001;
	
	private string serverGUID = string.Empty;
	
	private bool isShowUI=true;
	
	//tg cloud
	private Hashtable userTable = new Hashtable();
	/// <summary>
	/// Keyed by the final de-duplicated user name; the value is that user's id in userTable.
	/// </summary>
	private Hashtable userIdTable = new Hashtable();
	
	public GameObject templateItem;
	public UIDraggablePanel userDraggablePanel;
	public UIGrid userGrid;
	
	public bool isNeedToRecordResult;
	
	private HeadsetLogger headsetLogger;
	
	// Use this for initialization
	void Start () {
		
		if(Localization.instance!=null)
		{
			Localization.instance.currentLanguage="Chinese";
		}
		
		headsetLogger=(HeadsetLogger)(FindObjectOfType (typeof(HeadsetLogger)));
	}
	
	void OnGUI()
	{
		GUILayout.BeginHorizontal();
		// The toggle caption names the action it performs: "Close" while the panel is shown,
		// "Show" while it is hidden.
		if(isShowUI)isShowUI = GUILayout.Toggle(isShowUI,"Close");
		else isShowUI = GUILayout.Toggle(isShowUI,"Show");
		
		if(isShowUI)
		{
			if(Network.peerType == NetworkPeerType.Disconnected)
			{
				if(GUILayout.Button("Start Serve"))
				{
					StartServer();
				}
			}
			else if(Network.peerType == NetworkPeerType.Server)
			{
				if(useNat)
				{
					GUILayout.Label("GUID: " + Network.player.guid + " - ");
				}
	
				GUILayout.Label("Local IP/port: " +Network.player.ipAddress + "/" + Network.player.port);
				GUILayout.Label(" - External IP/port: " + Network.player.externalIP + "/" + Network.player.externalPort);
			}
		}
		GUILayout.EndHorizontal();
	}
	
	void OnServerInitialized()
	{
		if(useNat)
		{
			Debug.Log("==> GUID is " + Network.player.guid + ". Use this on clients to connect with NAT punchthrough.");
			serverGUID = Network.player.guid;
		}
		
		Debug.Log("==> Local IP/port is " + Network.player.ipAddress + "/" + Network.player.port + ". Use this on clients to connect directly.");
	}
	
	void OnDisconnectedFromServer(NetworkDisconnection info)
	{
		Debug.Log("Local server connection disconnected");
	}
	
	void OnPlayerDisconnected(NetworkPlayer player)
	{
		Debug.Log("Clean up after player " + player);
		
		RemoveFromList(player);
		
		Network.RemoveRPCs(player);
		Network.DestroyPlayerObjects(player);
	}
	
	
	
	
	/// <summary>
	/// Creates the user record and its UI row and returns the new id. The id is 0 for the first
	/// user, otherwise one more than the largest id in use. For example, with ids 0 and 3 present
	/// the next id is 4, so ids freed below the maximum are not reused.
	/// </summary>
	private int AddToList(string name,NetworkPlayer player)
	{
		Debug.Log("player guid = "+ player.guid);
		
		ThinkgearUser user=new ThinkgearUser(name,player);
		
		GameObject obj = GameObject.Instantiate(templateItem) as GameObject;
		ThinkgearCloudServerUserItem iController = obj.GetComponent<ThinkgearCloudServerUserItem>();
		
		iController.labelName.text=name;
		
		if(userTable.Count == 0)//第一个，ID=0
		{
			iController.id=0;
		}
		else
		{
			int max=0;
			foreach(int idKey in userTable.Keys)
			{
				if(max<idKey)
				{
					max=idKey;
				}
			}
			max++;
			iController.id=max;
		}
		
		iController.sliderAtt.sliderValue=0;
		iController.sliderMed.sliderValue=0;
		
		//parent and position reset
		obj.transform.parent = userGrid.transform;
		// Setting the parent keeps the world scale, which changes the local scale, so the local
		// scale is reset to 1 before the grid lays out the item.
		obj.transform.localScale = new Vector3(1,1,1);
		
		// The sort code later overwrites this name with a score and then calls Reposition.
		obj.name= ("a"+iController.id);
		
		userGrid.Reposition();
		userDraggablePanel.ResetPosition();
		
		user.uiObject=obj;
		user.uiController=iController;
		
		user.serverID = iController.id;
		
		userTable.Add(iController.id,user);
		
		return iController.id;
	}
	
	
	private bool RemoveFromList(NetworkPlayer player)
	{
		Debug.Log("remove player guid = "+ player.guid);
		
		// Users are matched by network GUID. The method returns right after removing from
		// userTable, so the foreach never advances over the changed collection.
		foreach(ThinkgearUser user in userTable.Values)
		{
			if(user.networkPlayer.guid.Equals(player.guid))
			{
				GameObject.Destroy(user.uiObject.gameObject);
				userGrid.Reposition();
				userDraggablePanel.ResetPosition();
				
				
				NGUIDebug.Log("remove name = "+user.name);
				if(userIdTable.ContainsKey(user.name))
				{
					userIdTable.Remove(user.name);
				}
				NGUIDebug.Log("remove id = "+user.serverID);
				userTable.Remove(user.serverID);
				
				return true;
			}
		}
		
		Debug.Log("This one donot exist !?");
		
		return false;
	}
	
	
	[RPC]
	public void NewUserConnected(string name, NetworkMessageInfo netInfo)
	{
		// AddToList runs before the name check, so the record is first created with the requested
		// name and renamed below.
		int id=AddToList(name, netInfo.sender);
		
		// The character 1 is appended until the name is free. A second "Player" becomes "Player1",
		// and a third becomes "Player11".
		while(userIdTable.ContainsKey(name))
		{
			name+=1;
		}
		
		userIdTable.Add(name,id);
		((ThinkgearUser)userTable[id]).name=name;
		
		((ThinkgearUser)userTable[id]).uiController.labelName.text=name;
		
		// Only the sender receives its id and final name, which it needs before it can send
		// updates.
		networkView.RPC("InitializedClient",netInfo.sender,id,name);
	}
	
	[RPC]
	public void InitializedClient(int id, string sName)
	{
		Debug.Log("It should not call in server...");
	}

	[RPC]
	public void UpdateUser(int id,float att,float med,int type)
	{
		((ThinkgearUser)userTable[id]).att=att;
		((ThinkgearUser)userTable[id]).med=med;
		
		if(isNeedToRecordResult)
		{
			MacroXp.MacroLogDetails md = new MacroXp.MacroLogDetails();
			md.att=att;
			md.med=med;
			// Type 0 is recorded as attention mode; any other value is recorded as meditation
			// mode.
			md.mode=type==0?MacroXp.MacroXp_TYPE.AttMode:MacroXp.MacroXp_TYPE.MedMode;
			
			if(((ThinkgearUser)userTable[id]).macroLogDetails!=null)
			{
				((ThinkgearUser)userTable[id]).macroLogDetails.Add(md);
			}
		}

		// Values are scaled by 0.01 to give the slider target, so a reading of 75 moves the bar
		// toward 0.75.
		if(((ThinkgearUser)userTable[id]).uiController!=null)
		{
			((ThinkgearUser)userTable[id]).uiController.SetAtt(att*0.01f);
		}
		
		if(((ThinkgearUser)userTable[id]).uiController!=null)
		{
			((ThinkgearUser)userTable[id]).uiController.SetMed(med*0.01f);
		}
	}
	
	[RPC]
	public void ClientStartNewLog(int id)
	{
		// A new run empties the stored details, hides the previous score and result button, and
		// shows the sliders again.
		if(((ThinkgearUser)userTable[id]).macroLogDetails!=null)
		{
			((ThinkgearUser)userTable[id]).macroLogDetails.Clear();
		}
		
		if(((ThinkgearUser)userTable[id]).uiController!=null)
		{
			((ThinkgearUser)userTable[id]).uiController.buttonResult.SetActiveRecursively(false);
			((ThinkgearUser)userTable[id]).uiController.sliderAtt.gameObject.SetActiveRecursively(true);
			((ThinkgearUser)userTable[id]).uiController.sliderMed.gameObject.SetActiveRecursively(true);
			
			((ThinkgearUser)userTable[id]).uiController.DisableScore();
		}
	}
	
	[RPC]
	public void ClientStopLog(int id, int sAtt, int sMed)
	{
		if(((ThinkgearUser)userTable[id]).uiController!=null)
		{
			((ThinkgearUser)userTable[id]).uiController.buttonResult.SetActiveRecursively(true);
			
			((ThinkgearUser)userTable[id]).uiController.sliderAtt.gameObject.SetActiveRecursively(false);
			((ThinkgearUser)userTable[id]).uiController.sliderMed.gameObject.SetActiveRecursively(false);
			
			
			if(((ThinkgearUser)userTable[id]).macroLogDetails!=null)
			{
				((ThinkgearUser)userTable[id]).scoreAtt=sAtt;
				((ThinkgearUser)userTable[id]).scoreMed=sMed;
				
				// The row is renamed to the score used by the current sort mode. A score of -1 is
				// written as "null", and the grid is repositioned afterwards.
				if(isSortedAtt)
				{
					((ThinkgearUser)userTable[id]).uiObject.name= sAtt==-1?"null":(sAtt+string.Empty);
				}
				else
				{
					((ThinkgearUser)userTable[id]).uiObject.name= sMed==-1?"null":(sMed+string.Empty);
				}
			}
			
			((ThinkgearUser)userTable[id]).uiController.ShowScore(sAtt,sMed);
			userGrid.Reposition();
		}
	}
	
	
	
	//------------------------------------------------
	public float GetAttByPlayerName(string name)
	{
		if(userIdTable.ContainsKey(name))
		{
			// The name is resolved to an id through userIdTable and then to the record; an unknown
			// name is logged and gives 0.
			return ((ThinkgearUser)userTable[(int)userIdTable[name]]).att;
		}
		
		Debug.Log("Not contain the player name = "+name);
		return 0;
	}
	
	public float GetMedByPlayerName(string name)
	{
		if(userIdTable.ContainsKey(name))
		{
			return ((ThinkgearUser)userTable[(int)userIdTable[name]]).med;
		}
		
		Debug.Log("Not contain the player name = "+name);
		return 0;
	}
	
	//--------------------------------
	private bool isSortedAtt = true;
	
	private void onSortMed()
	{
		isSortedAtt = false;
		
		Sorted(isSortedAtt);
	}
	
	private void onSortAtt()
	{
		isSortedAtt = true;
		
		Sorted(isSortedAtt);
	}
	
	private void Sorted(bool isAtt)
	{
		if(isAtt)
		{
			foreach(int id in userTable.Keys)
			{
				// Users whose chosen score is still -1 keep their current object name.
				if(((ThinkgearUser)userTable[id]).scoreAtt!=-1)
				{
					((ThinkgearUser)userTable[id]).uiObject.name=((ThinkgearUser)userTable[id]).scoreAtt+string.Empty;
				}
			}
		}
		else
		{
			foreach(int id in userTable.Keys)
			{
				if(((ThinkgearUser)userTable[id]).scoreMed!=-1)
				{
					((ThinkgearUser)userTable[id]).uiObject.name=((ThinkgearUser)userTable[id]).scoreMed+string.Empty;
				}
			}
		}
		userGrid.Reposition();
	}
	
	//-------------------------------
	
	public void ShowResult(int id)
	{
		// The chosen user's stored details are handed to the HeadsetLogger before
		// ThinkGearManager.ShowMacroResult is called.
		if(headsetLogger!=null)
		{
			headsetLogger.SetMacroLogDetails(((ThinkgearUser)userTable[id]).macroLogDetails);
			ThinkGearManager.ShowMacroResult();
		}
	}
	
	//--------------------------------
	
	void StartServer()
	{
		if(Network.peerType == NetworkPeerType.Disconnected)
		{
			// Accepts up to 32 connections on listenPort, with NAT punchthrough only when useNat
			// is set.
			Network.InitializeServer(32,listenPort,useNat);
		}
	}
	
	//--------------------------------
	public class ThinkgearUser
	{
		
		public int serverID;
		public string name;
		public float att;
		public float med;
		
		public int scoreAtt;
		public int scoreMed;
		
		public NetworkPlayer networkPlayer;
		
		public List<MacroXp.MacroLogDetails> macroLogDetails;
		
		public GameObject uiObject;
		public ThinkgearCloudServerUserItem uiController;
		
		public ThinkgearUser(string name,NetworkPlayer player)
		{
			this.name=name;
			networkPlayer=player;
			att=0;
			med=0;
			
			// -1 marks a score not yet received.
			scoreAtt=-1;
			scoreMed=-1;
			
			macroLogDetails=new List<MacroXp.MacroLogDetails>();
		}
		
		public override string ToString()
		{
			return "Name = "+name+"   NetworkPlayer = "+networkPlayer;
		}
		
	}
}
