/*
 * Runs a single-user logging session on this machine without networking. StartLog begins a log in
 * attention mode and shows the mode and stop buttons. ShowAtt and ShowMed switch the mode and the
 * progress bar. StopLog ends the log, saves it under a fixed key and shows the result, and
 * TestLoadBrainData reads back that same key.
 */
using UnityEngine;

public class ThinkgearCloudSingleLocal : MonoBehaviour 
{
	public GameObject tutorialPrefab;
	
	public GameObject buttonStart;
	public GameObject buttonStop;
	public GameObject buttonAtt;
	public GameObject buttonMed;
	
	/// <summary>
	/// This flag only guards the button reset in StopLog; the log is stopped, saved and shown even
	/// when no run was started.
	/// </summary>
	private bool isStarted;
	
	// Use this for initialization
	void Start () 
	{
		buttonAtt.SetActiveRecursively(false);
		buttonMed.SetActiveRecursively(false);
		buttonStop.SetActiveRecursively(false);
	}
	
	// Update is called once per frame
	void Update () 
	{
	
	}
	
	private void TestLoadBrainData()
	{
		ThinkGearManager.LoadBrainData("test_save_braindata");
		ThinkGearManager.ShowMacroResult();
	}
	
	private void StartLog()
	{
		ThinkGearManager.SetCurrentMacroXP_TYPE(MacroXp.MacroXp_TYPE.AttMode);
		ThinkGearManager.StartLog(0);
		ThinkGearManager.ShowPlayerProgressBar(ThinkGearUIProgressBar.ShowType.ATT);
		
		buttonStart.SetActiveRecursively(false);
		buttonAtt.SetActiveRecursively(true);
		buttonMed.SetActiveRecursively(true);
		buttonStop.SetActiveRecursively(true);
		
		isStarted=true;
	}
	
	private void StopLog()
	{
		if(isStarted)
		{
			buttonAtt.SetActiveRecursively(false);
			buttonMed.SetActiveRecursively(false);
			buttonStart.SetActiveRecursively(true);
			buttonStop.SetActiveRecursively(false);
			isStarted=false;
		}

		ThinkGearManager.StopLog();
		ThinkGearManager.ShowPlayerProgressBar(ThinkGearUIProgressBar.ShowType.NULL);
		
		ThinkGearManager.StopLog();
		
		// This key must match the one TestLoadBrainData loads.
		ThinkGearManager.SaveBrainData("test_save_braindata");
		
		ThinkGearManager.ShowMacroResult();
		
	}
	
	private void ShowAtt()
	{
		ThinkGearManager.SetCurrentMacroXP_TYPE(MacroXp.MacroXp_TYPE.AttMode);
		ThinkGearManager.ShowPlayerProgressBar(ThinkGearUIProgressBar.ShowType.ATT);
	}
	
	private void ShowMed()
	{
		ThinkGearManager.SetCurrentMacroXP_TYPE(MacroXp.MacroXp_TYPE.MedMode);
		ThinkGearManager.ShowPlayerProgressBar(ThinkGearUIProgressBar.ShowType.MED);
	}
	
	private void ShowTutorial()
	{
		ThinkGearManager.ShowPlayerProgressBar(ThinkGearUIProgressBar.ShowType.NULL);
		Instantiate(tutorialPrefab);
	}
}
