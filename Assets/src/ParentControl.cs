/*
 * Runs the parent screen. On start it resets stored password and click state, shows the home
 * panel, then reads the config file to decide between asking the current child's age and listing
 * profiles. Each menu handler hides home, shows the shared panelAll, hides the other menu panels
 * and hands control to that menu's controller, found by object name. A new ParentConfig is made
 * per handler, so every read comes from the file on disk.
 */
using UnityEngine;

public class ParentControl : MonoBehaviour {

	public GameObject panelAll;
	public GameObject panelMenu1;
	public GameObject panelHexagon;
	public GameObject panelMenu2;
	public GameObject panelMenu3;
	public GameObject panelMenu4;
	public GameObject panelHome;
	public GameObject panelLogin;
	public GameObject btExitCAge;
	public GameObject panelUserList;
	public GameObject parentUser;
	public GameObject childUser;
	public GameObject panelErrorData;
	public GameObject panelPass;
	public GameObject panelErrorSetOk;
	public GameObject tipPlane;
	public GameObject bgMubu;
	public GameObject bgBlack;
	
	public UILabel lbCurrentUser;
	public UILabel lbAge;
	
	public GameObject cameraParent;
	
	void Start () {
		// Both stored passwords are cleared when they differ, so only a matching pair survives a
		// restart.
		if(PlayerPrefs.GetString("parent_firstPass")!=PlayerPrefs.GetString("parent_secondPass")){
			PlayerPrefs.SetString("parent_firstPass",string.Empty);
			PlayerPrefs.SetString("parent_secondPass",string.Empty);
		}
		
		// Only the value "clickUnlockTime" is kept. Any other stored click value is cleared.
		if(PlayerPrefs.GetString("parent_event_click")!="clickUnlockTime"){
			PlayerPrefs.SetString("parent_event_click",string.Empty);
		}
		panelAll.SetActiveRecursively(false);
		panelHome.SetActiveRecursively(true);
		panelErrorData.SetActiveRecursively(false);
		panelErrorSetOk.SetActiveRecursively(false);
		
		OnGetUser();
	}

	void OnMenuBack(){
		if(panelErrorData.active){
			panelErrorData.SetActiveRecursively(false);
		}
		
		if(panelErrorSetOk.active){
			panelErrorSetOk.SetActiveRecursively(false);
		}
		
		bgBlack.transform.localPosition=new Vector3(0,0,0);
		
		// Going back from home leaves the parent area by turning its camera off. Going back from
		// any menu returns to home.
		if(panelHome.active){
			cameraParent.SetActive(false);
		}else{
			panelAll.SetActiveRecursively(false);
			panelHome.SetActiveRecursively(true);
		}
	}
	
	void OnCloseTip(){
		tipPlane.SetActiveRecursively(false);
		if(bgMubu.active){
			bgMubu.SetActiveRecursively(false);
		}
	}
	
	void OnParent_Menu1(){
		if(bgMubu.active){
			bgMubu.SetActiveRecursively(false);
		}
		panelHome.SetActiveRecursively(false);
		panelAll.SetActiveRecursively(true);
		
		panelHexagon.SetActiveRecursively(false);
		panelMenu2.SetActiveRecursively(false);
		panelMenu3.SetActiveRecursively(false);
		panelMenu4.SetActiveRecursively(false);
		
		// GameObject.Find only sees active objects, and the lookup throws if no object named
		// "MenuControl1" exists.
		ParentMenu1 menu1=GameObject.Find("MenuControl1").GetComponent<ParentMenu1>();
		menu1.OnStartMenu1();
	}
	
	void OnParent_Menu2(){
		if(bgMubu.active){
			bgMubu.SetActiveRecursively(false);
		}
		panelHome.SetActiveRecursively(false);
		panelAll.SetActiveRecursively(true);
		
		panelMenu1.SetActiveRecursively(false);
		
		panelMenu3.SetActiveRecursively(false);
		panelMenu4.SetActiveRecursively(false);
		
		ParentMenu2 menu2=GameObject.Find("MenuControl2").GetComponent<ParentMenu2>();
		menu2.OnStartMenu2();
	}
	
	void OnParent_Menu3(){
		if(bgMubu.active){
			bgMubu.SetActiveRecursively(false);
		}
		panelHome.SetActiveRecursively(false);
		panelAll.SetActiveRecursively(true);
		
		// Menus 2 to 4 leave panelHexagon as it is. Only menu 1 hides it.
		panelMenu1.SetActiveRecursively(false);
		
		panelMenu2.SetActiveRecursively(false);
		
		panelMenu4.SetActiveRecursively(false);
		
		ParentMenu3 menu3=GameObject.Find("MenuControl3").GetComponent<ParentMenu3>();
		menu3.OnStartMenu3();
	}
	
	void OnParent_Menu4(){
		// Unlike the other menus, menu 4 turns the backdrop on instead of off.
		bgMubu.SetActive(true);
		panelHome.SetActiveRecursively(false);
		panelAll.SetActiveRecursively(true);
		
		panelMenu1.SetActiveRecursively(false);
		
		panelMenu2.SetActiveRecursively(false);
		
		panelMenu3.SetActiveRecursively(false);
		
		ParentMenu4 menu4=GameObject.Find("MenuControl4").GetComponent<ParentMenu4>();
		menu4.OnStartMenu4();
	}
			
	void OnSetAge(){
		int age;
		// Non-numeric text does nothing and leaves the prompt open. Text such as "6" becomes the
		// text of the profile named by currentUser, for example User1.
		if(int.TryParse(lbAge.text.Trim(),out age)){
			ParentConfig playerConfig=new ParentConfig();
			
			string currentUser=playerConfig.GetXMLTxt("currentUser",string.Empty);
			playerConfig.UpdateXML("User",lbAge.text,currentUser);
			
			// With a single player, the prompt and backdrop close. Otherwise the profile list is
			// shown.
			if(playerConfig.GetXMLTxt("singlePlayer",string.Empty)=="true"){
				if(panelLogin.active){
					panelLogin.SetActiveRecursively(false);
				}
				bgMubu.SetActiveRecursively(false);
			}else{
				panelUserList.SetActiveRecursively(true);
				panelLogin.SetActiveRecursively(false);
				GetUserList();
			}
		}		
	}
	
	void OnGetUser(){
		bgMubu.SetActiveRecursively(true);
		ParentConfig playerConfig=new ParentConfig();
		
		string currentUser=playerConfig.GetXMLTxt("currentUser",string.Empty);
		
		// An empty age for the current user opens the age prompt over the backdrop. If the file is
		// missing, singlePlayer reads as empty rather than "true", so the multi-player branch runs
		// and the prompt opens there.
		if(playerConfig.GetXMLTxt("singlePlayer",string.Empty)=="true"){
			if(playerConfig.GetXMLTxt("User",currentUser)==string.Empty){
				panelLogin.SetActiveRecursively(true);
				// In single-player mode, the prompt's exit button is hidden.
				btExitCAge.SetActive(false);
			}else{
				panelLogin.SetActiveRecursively(false);
				bgMubu.SetActive(false);
			}
			panelUserList.SetActive(false);
		}else{
			if(playerConfig.GetXMLTxt("User",currentUser)==string.Empty){
				panelLogin.SetActive(true);
				panelUserList.SetActive(false);
			}else{
				GetUserList();
			}
		}
	}
	
	void GetUserList(){
		ParentConfig playerConfig=new ParentConfig();
		
		panelLogin.SetActive(false);
		panelUserList.SetActive(true);
		
		lbCurrentUser.text=playerConfig.GetXMLTxt("currentUser",string.Empty);
		
		string[] users=playerConfig.GetNodeId();
		if(users!=null){
			// GetComponentsInChildren includes the parent's own Transform at index 0, so the loop
			// starts at 1 and removes only old rows. Destroy takes effect at the end of the frame.
			Transform[] children=parentUser.transform.GetComponentsInChildren<Transform>();
			if(children!=null){
				for(int i=1;i<children.Length;i++){
					Destroy(children[i].gameObject); 
				}
			}
			
			// One row is made per id and age pair, so an array of length 4 gives two rows. The
			// grid is repositioned after each row is added.
			for(int i=0;i<users.Length/2;i++){
				GameObject son=NGUITools.AddChild(parentUser,childUser);
				son.transform.FindChild("btDelete/lbUser").GetComponent<UILabel>().text=users[i*2];
				son.transform.FindChild("btDelete/lbAge").GetComponent<UILabel>().text=users[i*2+1];
				parentUser.GetComponent<UIGrid>().Reposition();
			}
		}
	}
	
}
