/*
 * Drives a two-step handbook screen. Show turns on the screen and camera and slides the title
 * group in, OnZhikuDetail swaps it for the detail group, and OnButtonBack steps back from detail
 * to title and then closes everything. Each slide is a one-second tween from y 700 to y 0. The
 * stored tween is destroyed and the group reset to y 700 before it is hidden, so the next slide
 * starts from the top again.
 */
using UnityEngine;

public class GameMainHandBook : MonoBehaviour 
{
	/// <summary>
	/// Set in Awake, so other scripts reach the screen through this field; the last instance to
	/// wake is the one kept.
	/// </summary>
	public static GameMainHandBook instance;
	
	public Camera thisCamera;
	
	public GameObject hbTitleRoot;
	public GameObject hbTitleZhiku;
	public GameObject hbTitleMonian;
	private TweenPosition tpOfZhiku;
	private TweenPosition tpOfMonian;
	
	public GameObject	hbDetailRoot;
	public UILabel		hbDetailNameLabel;
	public UILabel		hbDetailSkillLabel;
	public UISprite[]	hbDetailStarRoots0;
	public UISprite[]	hbDetailStarRoots1;
	public UISprite[]	hbDetailStarRoots2;
	
	private TweenPosition tpOfDetailRoot;
	
	public UISprite spriteType;
	public UILabel titleAtack;
	public UILabel titleSpeed;
	
	void Awake()
	{
		instance = this;
		// The shown entry's name is static and outlives a scene reload; a new handbook shows no card yet.
		GameMainHandBookItem.curItemName = string.Empty;
		
		thisCamera.gameObject.active = false;
		thisCamera.enabled = false;
	}

	void Start() 
	{
		// Hides the whole screen once Awake has run, so it stays off until Show is called.
		this.gameObject.SetActiveRecursively(false);
	}
	
	public void Show()
	{
		this.gameObject.SetActiveRecursively(true);
		// The detail group starts hidden, so OnButtonBack treats the title page as the open one.
		hbDetailRoot.SetActiveRecursively(false);
		thisCamera.enabled = true;
		ShowTitlePage();
	}
	
	/// <summary>
	/// 这个由ButtonBack事件调用
	/// </summary>
	private void OnButtonBack()
	{
		// Detail is checked first: back from detail returns to the title page, and back from the
		// title page closes the screen.
		if( hbDetailRoot.active )
		{
			// Removing the tween stops an unfinished slide from moving the group after the reset
			// below.
			if( tpOfDetailRoot != null )
				Destroy(tpOfDetailRoot);
			
			hbDetailRoot.SetActiveRecursively(false);
			
			hbDetailRoot.transform.localPosition = new Vector3(hbDetailRoot.transform.localPosition.x, 700, hbDetailRoot.transform.localPosition.z);
			
			ShowTitlePage();
		}
		else if( hbTitleRoot.active )
		{
			if( tpOfZhiku != null )
				Destroy(tpOfZhiku);
			if( tpOfMonian != null )
				Destroy(tpOfMonian);
			
			
			hbTitleZhiku.transform.localPosition = new Vector3(hbTitleZhiku.transform.localPosition.x, 700, hbTitleZhiku.transform.localPosition.z);
			
			this.gameObject.SetActiveRecursively(false);
			thisCamera.enabled = false;
		}
	}
	
	private void ShowTitlePage()
	{
		hbTitleRoot.SetActiveRecursively(true);
		// Slides from the current y, which is 700 after a reset, to 0; the handle is kept so the
		// slide can be cancelled.
		tpOfZhiku = TweenPosition.Begin(hbTitleZhiku , 1.0f, new Vector3(hbTitleZhiku.transform.localPosition.x, 0, hbTitleZhiku.transform.localPosition.z));
	}
	
	
	private void OnZhikuDetail()
	{
		if( tpOfZhiku != null )
			Destroy(tpOfZhiku);
		if( tpOfMonian != null )
			Destroy(tpOfMonian);
		
		
		hbTitleZhiku.transform.localPosition = new Vector3(hbTitleZhiku.transform.localPosition.x, 700, hbTitleZhiku.transform.localPosition.z);
		
		hbTitleRoot.SetActiveRecursively(false);
		
		//添加详细信息来显示信息
		hbDetailRoot.SetActiveRecursively(true);
		
		tpOfDetailRoot = TweenPosition.Begin(hbDetailRoot, 1.0f, new Vector3(hbDetailRoot.transform.localPosition.x, 0, hbDetailRoot.transform.localPosition.z));
	}
	
	public void ShowDetailInfo(string itemName, int attackValue, int attackSpeed, int attackRange, string skillInfo)
	{
		// tower type icon
		if(PlayerPrefs.GetString("Language") == "English")
		spriteType.enabled=false;
		
		if(itemName=="MM" || itemName == "SS")
			spriteType.spriteName = "fangsong";
		else
			spriteType.spriteName = "zhuanzhu";
		
		//tower info
		if(itemName == "MM")
		{
			titleAtack.text = Localization.instance.Get("mtdTowerAttackNone");
			titleSpeed.text = Localization.instance.Get("mtdTowerSpeedNone");
		}
		else
		{
			titleAtack.text = Localization.instance.Get("mtdTowerAttack");
			titleSpeed.text = Localization.instance.Get("mtdTowerSpeed");
		}
		// The name and skill text keys are built by appending itemName to a fixed prefix, so itemName
		// must match a suffix in the localization data.
		hbDetailNameLabel.text = Localization.instance.Get("mtdTowerName" + itemName);
		
		// Shows the first attackValue sprites. For example, 2 with five sprites shows indices 0 and 1;
		// 0 or less hides all, and a value at or above the length shows all. Rows attackSpeed and
		// attackRange work the same way.
		for( int i=0; i<hbDetailStarRoots0.Length; i++ )
		{
			if( i < attackValue )
				hbDetailStarRoots0[i].enabled = true;
			else
				hbDetailStarRoots0[i].enabled = false;
		}
		for( int i=0; i<hbDetailStarRoots1.Length; i++ )
		{
			if( i < attackSpeed )
				hbDetailStarRoots1[i].enabled = true;
			else
				hbDetailStarRoots1[i].enabled = false;
		}
		for( int i=0; i<hbDetailStarRoots2.Length; i++ )
		{
			if( i < attackRange )
				hbDetailStarRoots2[i].enabled = true;
			else
				hbDetailStarRoots2[i].enabled = false;
		}
		
		// tower skill info
		hbDetailSkillLabel.text = Localization.instance.Get("mtdTowerInfo" + itemName);
	}
	
}
