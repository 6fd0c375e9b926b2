/*
 * Drives one user's row in the server grid. SetAtt and SetMed set target values, and Update moves
 * the displayed slider values toward them by Time.deltaTime each frame, which is about one full
 * bar per second. The result button sends a "ShowResult" message, which passes this row's id to
 * the server.
 */
using UnityEngine;

public class ThinkgearCloudServerUserItem : MonoBehaviour 
{
	
	public UILabel labelName;
	public UISlider sliderAtt;
	public UISlider sliderMed;
	public GameObject buttonResult;
	
	public int id;
	
	private ThinkgearCloudServer server;
	
	private float curAtt;
	private float tarAtt;
	private float curMed;
	private float tarMed;
	
	public GameObject rootOfScore;
	public UILabel attscore;
	public UILabel medscore;
	
	// Use this for initialization
	void Start () 
	{
		buttonResult.SetActiveRecursively(false);
		rootOfScore.SetActiveRecursively(false);
		
		UIButtonMessage bm = buttonResult.GetComponent<UIButtonMessage>();
		bm.target=gameObject;
		bm.functionName = "ShowResult";
		
		server = (ThinkgearCloudServer)(FindObjectOfType (typeof(ThinkgearCloudServer)));
	}
	
	// Update is called once per frame
	void Update () 
	{
		// Moving from 0 to a target of 0.5 takes about half a second. After a step up, a value
		// still below 0 is raised to 0; after a step down, a value still above 1 is lowered to 1.
		if(curAtt<=tarAtt)
		{
			curAtt+=Time.deltaTime;
			if(curAtt<0)
				curAtt=0;
			
			sliderAtt.sliderValue=curAtt;
		}
		else if(curAtt>tarAtt)
		{
			curAtt-=Time.deltaTime;
			if(curAtt>1)
				curAtt=1;
			
			sliderAtt.sliderValue=curAtt;
		}
		
		
		if(curMed<=tarMed)
		{
			curMed+=Time.deltaTime;
			if(curMed<0)
				curMed=0;
			
			sliderMed.sliderValue=curMed;
		}
		else if(curMed>tarMed)
		{
			curMed-=Time.deltaTime;
			if(curMed>1)
				curMed=1;
			
			sliderMed.sliderValue=curMed;
		}
		
		
	}
	
	private void ShowResult()
	{
		server.ShowResult(id);
	}
	
	public void SetAtt(float a)
	{
		tarAtt=a;
	}
	
	public void SetMed(float m)
	{
		tarMed=m;
	}
	
	public float GetProgressAtt()
	{
		return curAtt;
	}
	
	public float GetProgressMed()
	{
		return curMed;
	}
	
	public void ShowScore(int att, int med)
	{
		rootOfScore.SetActiveRecursively(true);
		
		attscore.text=att==-1?"null":(att+string.Empty);
		medscore.text=med==-1?"null":(med+string.Empty);
	}
	
	public void DisableScore()
	{
		rootOfScore.SetActiveRecursively(false);
		attscore.text=string.Empty;
		medscore.text=string.Empty;
	}
}
