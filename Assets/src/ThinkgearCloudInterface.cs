/*
 * Contract of Unity RPC handlers exchanging user IDs, names, float readings and log start and
 * stop.
 */
using UnityEngine;

public interface ThinkgearCloudInterface {

	/// <summary>
	/// Unity fills netInfo with details of the sending player.
	/// </summary>
	[RPC]
	void NewUserConnected(string name,NetworkMessageInfo netInfo);
	
	[RPC]
	void InitializedClient(int id, string sName);

	[RPC]
	void UpdateUser(int id, float att, float med, int type);

	[RPC]
	void ClientStartNewLog(int id);

	[RPC]
	void ClientStopLog(int id, int sAtt, int sMed);
}
