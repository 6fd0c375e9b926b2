/*
 * Runs a five-panel tutorial whose steps advance on UInGUI and GameControl events rather than on a
 * timer. Start hides every widget under allPageRoot by zeroing its alpha, then fades in step 1.
 * Entering power mode swaps step 1 for step 2. A resource event while step 2 is active leads to
 * step 5, and pressing help swaps step 5 for step 3. A drop in the first resource value shows step
 * 4, which starts the game and destroys this object. OnDisable removes the handlers added in Start
 * and OnEnable.
 */
using UnityEngine;
using System.Collections;

public class GameTutorial00 : MonoBehaviour {
	
	public GameObject touchBlock;
	public GameObject allPageRoot;
	public GameObject step1Root;
	public GameObject step2Root;
	public GameObject step3Root;
	public GameObject step4Root;
	public GameObject step5Root;
	public GameObject panelHelp;
	public Collider help;
	/// <summary>
	/// Last seen value of the first resource; it starts at 0 and is only ever raised, so a smaller
	/// reading triggers step 4. E.g. 10 then 8 hides step 3 and starts showStep4.
	/// </summary>
	private int preSDKValue;
	
	
	// Use this for initialization
	void Start () {
		UIWidget[] widgets = allPageRoot.transform.GetComponentsInChildren<UIWidget>();
		foreach(UIWidget one in widgets){
			one.color = new Color(one.color.r,one.color.g,one.color.b,0);
		}
		// Help and the touch block stay unusable until showStep2 and showStep3 turn them on.
		help.enabled = false;
		touchBlock.GetComponent<MeshCollider>().enabled = false;
		if(UInGUI.instance != null){
			UInGUI.instance.delegateIntoPowerModel += DelegatePowerModel;
			UInGUI.instance.delegateOnhelp += DelegateOnHelp;
		}
		StartCoroutine(showStep1());
	}
	
	void OnEnable(){
		GameControl.onResourceE += DelegateOnResource;
	}
	
	void OnDisable(){
		if(UInGUI.instance != null){
			UInGUI.instance.delegateIntoPowerModel -= DelegatePowerModel;
			UInGUI.instance.delegateOnhelp -= DelegateOnHelp;
		}
		GameControl.onResourceE -= DelegateOnResource;
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	
	
	
	private void DelegateOnResource(){
		if(step2Root.active){
			StartCoroutine(showStep5());
		}
		// Every resource event also runs this step 4 check, independent of the step 5 branch
		// above.
		int[] result = GameControl.GetAllResourceVal();
		if(preSDKValue > result[0]){
			step3Root.SetActiveRecursively(false);
			StartCoroutine(showStep4());
		}
		else{
			preSDKValue = result[0];
		}
	}
	
	private void DelegatePowerModel(int index){
		if(step1Root.active){
			step1Root.SetActiveRecursively(false);
			StartCoroutine(showStep2());
		}
	}
	
	private void DelegateOnHelp(){
		step5Root.SetActive(false);
		StartCoroutine(showStep3());
	}
	
	private IEnumerator showStep1(){
		step1Root.SetActiveRecursively(true);
		UIWidget[] alls = step1Root.transform.GetComponentsInChildren<UIWidget>();
		foreach(UIWidget one in alls){
			// Each widget fades from the zero alpha set in Start to full alpha over 0.5 seconds.
			TweenColor.Begin(one.gameObject,0.5f,new Color(one.color.r,one.color.g,one.color.b,1));
		}
		yield return new WaitForSeconds(0.5f);
	}
	
	private IEnumerator showStep2(){
		yield return new WaitForSeconds(0.5f);
		step2Root.SetActiveRecursively(true);
		UIWidget[] alls = step2Root.transform.GetComponentsInChildren<UIWidget>();
		foreach(UIWidget one in alls){
			TweenColor.Begin(one.gameObject,0.5f,new Color(one.color.r,one.color.g,one.color.b,1));
		}
		// Help stays disabled until step 2 is hidden by showStep5.
		while(step2Root.active){
			yield return null;
		}
		help.enabled = true;
	}
	
	private IEnumerator showStep3(){
		yield return new WaitForSeconds(1.0f);
		step3Root.SetActiveRecursively(true);
		UIWidget[] alls = step3Root.transform.GetComponentsInChildren<UIWidget>();
		foreach(UIWidget one in alls){
			TweenColor.Begin(one.gameObject,0.5f,new Color(one.color.r,one.color.g,one.color.b,1));
		}
		touchBlock.GetComponent<MeshCollider>().enabled = true;
	}
	
	private IEnumerator showStep4(){
		yield return new WaitForSeconds(1.0f);
		step4Root.SetActiveRecursively(true);
		UIWidget[] alls = step4Root.transform.GetComponentsInChildren<UIWidget>();
		foreach(UIWidget one in alls){
			TweenColor.Begin(one.gameObject,0.5f,new Color(one.color.r,one.color.g,one.color.b,1));
		}
		yield return new WaitForSeconds(5.0f);
		step4Root.SetActiveRecursively(false);
		// Reached only after the five-second pause, so the game starts once step 4 has been shown
		// and hidden.
		UInGUI.instance.GameStart(3);
		Destroy(gameObject);
	}
	
	private IEnumerator showStep5(){
		yield return new WaitForSeconds(3.0f);
		step2Root.SetActiveRecursively(false);
		step5Root.SetActiveRecursively(true);
		UIWidget[] alls = step5Root.transform.GetComponentsInChildren<UIWidget>();
		foreach(UIWidget one in alls){
			TweenColor.Begin(one.gameObject,0.5f,new Color(one.color.r,one.color.g,one.color.b,1));
		}
	}
}
