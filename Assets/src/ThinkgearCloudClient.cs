/*
 * Runs the client side of a multi-user brainwave session over Unity's legacy networking. It
 * connects to a server by IP and sends a user name. It then waits for the server to answer with an
 * id and a final name. After that it forwards each headset reading from HeadsetLogger to the
 * server, and marks the start and end of each logging run with messages that carry the id. Every
 * subscribe and unsubscribe of DelegateHeadsetLogger goes through the isDelegated flag.
 * Disconnecting resets the buttons so that only Connect is offered.
 */
using UnityEngine;

[RequireComponent (typeof(NetworkView))]
public class ThinkgearCloudClient : MonoBehaviour,ThinkgearCloudInterface {

	private string userName = "PlayerName";
	private float userAtt;
	private float userMed;
	/// <summary>
	/// Id assigned by the server in InitializedClient. It stays -1 until then and is sent with
	/// every outgoing update, start and stop message.
	/// </summary>
	private int serverID = -1;
	private bool isInitialized;
	
	private bool useNat;
	private string remoteGUID = string.Empty;
	private string remoteIP = "192.168.0.100";
	private int remotePort = 25001;
	
	private bool isConnecting;
	
	public UIInput inputName;
	public UIInput inputCloudIP;
	public UILabel labelConnectState;
	
	private HeadsetLogger headsetLogger;
	/// <summary>
	/// True while DelegateHeadsetLogger is subscribed to headsetLogger.delegateRecord. It is
	/// checked before each += and -= so the handler is never added twice or removed when absent.
	/// </summary>
	private bool isDelegated;
	
	public GameObject buttonConnect;
	
	public GameObject buttonStart;
	public GameObject buttonShowAtt;
	public GameObject buttonShowMed;
	public GameObject buttonEnd;
	
	public GameObject buttonResult;
	
	// Use this for initialization
	void Start () {
		
		if(Localization.instance!=null)
		{
			Localization.instance.currentLanguage="Chinese";
		}
		
		headsetLogger = (HeadsetLogger)(FindObjectOfType (typeof(HeadsetLogger)));
		
		buttonStart.SetActiveRecursively(false);
		buttonEnd.SetActiveRecursively(false);
		buttonShowAtt.SetActiveRecursively(false);
		buttonShowMed.SetActiveRecursively(false);
		buttonResult.SetActiveRecursively(false);
	}
	
	void OnDisable () {
		if(isDelegated)
		{
			isDelegated = false;
			headsetLogger.delegateRecord -= DelegateHeadsetLogger;
		}
	}
	
	void OnConnectedToServer()
	{
		isConnecting = false;
		// An empty name field falls back to "Player". The server may still rename the user, and it
		// sends the final name back in InitializedClient.
		userName = string.IsNullOrEmpty(inputName.text)?"Player":inputName.text;
		networkView.RPC("NewUserConnected",RPCMode.Server,userName);
		
		// The address and name fields are locked once connected and unlocked again on a failed
		// connect or a disconnect.
		inputCloudIP.collider.enabled = false;
		inputName.collider.enabled = false;
	}
	
	void OnFailedToConnect(NetworkConnectionError error)
	{
		isConnecting = false;
		buttonConnect.SetActiveRecursively(true);
		labelConnectState.text=string.Empty;
		
		Debug.Log("Could not connect to server: "+ error);
		
		inputCloudIP.collider.enabled = true;
		inputName.collider.enabled = true;
	}
	
	void OnDisconnectedFromServer(NetworkDisconnection info)
	{
		if(info==NetworkDisconnection.LostConnection)
		{
			Debug.Log("Lost connection to the server");
		}
		else //disconnected From Server
		{
			Debug.Log("Successfully diconnected from the server");
		}
		
		inputCloudIP.collider.enabled = true;
		inputName.collider.enabled = true;
		
		// Without a server only Connect is offered again.
		buttonConnect.SetActiveRecursively(true);
		buttonStart.SetActiveRecursively(false);
		buttonShowAtt.SetActiveRecursively(false);
		buttonShowMed.SetActiveRecursively(false);
		buttonEnd.SetActiveRecursively(false);
		
		isInitialized = false;
		
		if(isDelegated)
		{
			isDelegated = false;
			headsetLogger.delegateRecord -= DelegateHeadsetLogger;
		}
	}
	
	

	private void ConnectServer()
	{
		if(useNat)
		{
			if(string.IsNullOrEmpty(remoteGUID))
			{
				Debug.LogWarning("Invalid GUID given, must be a valid one as reported by Network.player.guid or returned in a HostData struture from the master server");
				
			}
			else
			{
				isConnecting = true;
				Network.Connect(remoteGUID);
			}
		}
		else
		{
			// An empty IP field falls back to the default address. The port is always reset to
			// 25001, the same value as the server's listenPort.
			remoteIP = string.IsNullOrEmpty(inputCloudIP.text)?"192.168.0.100":inputCloudIP.text;
			remotePort = 25001;
			
			if(!string.IsNullOrEmpty(remoteIP)&&remotePort!=0)
			{
				isConnecting = true;
				// Hiding Connect while the attempt runs prevents a second connect from being
				// issued; OnFailedToConnect shows the button again.
				buttonConnect.SetActiveRecursively(false);
				
				buttonResult.SetActiveRecursively(false);
				
				labelConnectState.text=("Connecting....");
				
				Network.Connect(remoteIP,remotePort);
			}
		}
	}
	
	
	private void GameStart()
	{
		ThinkGearManager.ShowPlayerProgressBar(ThinkGearUIProgressBar.ShowType.ATT);
		ThinkGearManager.SetCurrentMacroXP_TYPE(MacroXp.MacroXp_TYPE.AttMode);
		
		buttonStart.SetActiveRecursively(false);
		buttonShowAtt.SetActiveRecursively(true);
		buttonShowMed.SetActiveRecursively(true);
		buttonEnd.SetActiveRecursively(true);
		
		buttonResult.SetActiveRecursively(false);
		
		// The server clears its stored details for this id before the new readings arrive.
		networkView.RPC("ClientStartNewLog",RPCMode.Server,serverID);
		

		// GameEnd unsubscribes, so readings stop after a run and must be re-subscribed here for
		// the next one.
		if(!isDelegated)
		{
			isDelegated = true;
			headsetLogger.delegateRecord+=DelegateHeadsetLogger;
		}
		ThinkGearManager.StartLog(1);
	}
	
	private void GameEnd()
	{
		ThinkGearManager.StopLog();
		
		buttonResult.SetActiveRecursively(true);
		
		buttonStart.SetActiveRecursively(true);
		buttonShowAtt.SetActiveRecursively(false);
		buttonShowMed.SetActiveRecursively(false);
		buttonEnd.SetActiveRecursively(false);

		// Both scores are computed locally from the logger's collected details and sent to the
		// server as integers, together with the id.
		int score_att= MacroXp.CountAttScore(headsetLogger.MacroLogDetails);
		int score_med= MacroXp.CountMedScore(headsetLogger.MacroLogDetails);

		networkView.RPC("ClientStopLog",RPCMode.Server,serverID, score_att, score_med);
		
		if(isDelegated)
		{
			isDelegated = false;
			headsetLogger.delegateRecord -= DelegateHeadsetLogger;
		}
		
		NGUIDebug.Log("serverID = "+serverID);
	}
	
	private void ShowAtt()
	{
		ThinkGearManager.ShowPlayerProgressBar(ThinkGearUIProgressBar.ShowType.ATT);
		ThinkGearManager.SetCurrentMacroXP_TYPE(MacroXp.MacroXp_TYPE.AttMode);
	}
	
	private void ShowMed()
	{
		ThinkGearManager.ShowPlayerProgressBar(ThinkGearUIProgressBar.ShowType.MED);
		ThinkGearManager.SetCurrentMacroXP_TYPE(MacroXp.MacroXp_TYPE.MedMode);
	}
	
	private void ShowResult()
	{
		ThinkGearManager.ShowPlayerProgressBar(ThinkGearUIProgressBar.ShowType.NULL);
		ThinkGearManager.ShowMacroResult();
	}
	
	
	
	/// <summary>
	/// The server-side RPCs exist here only as stubs that log, so the class still provides every
	/// method of the shared interface.
	/// </summary>
	[RPC]
	public void NewUserConnected(string name, NetworkMessageInfo netInfo)
	{
		Debug.Log("It should not call in Client...");
	}
	
	[RPC]
	public void InitializedClient(int id, string sName)
	{
		// The server may have appended characters to a duplicate name, so the accepted name
		// replaces the local one and is written back into the input field.
		if(!userName.Equals(sName))
		{
			userName = sName;
			inputName.text = userName;
		}
		
		serverID = id;
		isInitialized = true;
		
		labelConnectState.text=string.Empty;
		buttonStart.SetActiveRecursively(true);
		
		// Subscribing here streams readings to the server as soon as it knows this client, even
		// before Start is pressed.
		if(!isDelegated)
		{
			isDelegated = true;
			headsetLogger.delegateRecord+=DelegateHeadsetLogger;
		}
	}
	
	[RPC]
	public void UpdateUser(int id,float att,float med,int type)
	{
		Debug.Log("It should not call in Client...");
	}
	
	[RPC]
	public void ClientStartNewLog(int id)
	{
		Debug.Log("It should not call in Client...");
	}
	
	[RPC]
	public void ClientStopLog(int id, int sAtt, int sMed)
	{
		Debug.Log("It should not call in Client...");
	}
	
	void DelegateHeadsetLogger(float att, float med, int type)
	{
		userAtt = att;
		userMed = med;
		// Each reading is relayed with this client's id. The type is passed through unchanged; the
		// server treats 0 as attention mode and any other value as meditation mode.
		networkView.RPC("UpdateUser",RPCMode.Server,serverID,userAtt,userMed,type);
	}
}
