/*
 * Snaps a paged draggable panel to whole pages and mirrors the current page in a row of
 * checkboxes. Dragging picks curTrainIndex from the scroll bar. Releasing starts
 * DeltaScrollToTrainPage, which raises delegatePageChange and glides the bar to that page, and
 * pressing again stops the glide.
 */
using UnityEngine;
using System.Collections;

public class TutorialManager2 : MonoBehaviour {
	public UIScrollBar draggablePanelScrollBarTrain;
	
	private float trainScrollGap;
	public UICheckbox[] checkboxTrains;
	public int curTrainIndex;
	public GameObject touchPanelOfTrain;
	public UIDraggablePanel uidraggablepanel;
	
	
	public int maxTrainPageCount=3;
	
	
	
	
	// Use this for initialization
	void Start () {
		uidraggablepanel.ResetPosition();
		// With the default 3 pages the gap is 0.5, so page i sits at scroll value i * 0.5.
		trainScrollGap = 1f/(maxTrainPageCount-1);
		
		checkboxTrains[0].isChecked = true;
		
		
		
	}
	
	private void Next(){
		PlayerPrefs.SetInt("parent_isshow_tutorial", 1);
		Destroy(gameObject);
	}
	
	void OnEnable(){
		
		
		
		UIEventListener.Get(touchPanelOfTrain).onDrag += DelegateTrainPanelDrag;
		UIEventListener.Get(touchPanelOfTrain).onPress += DelegateTrainPanelPress;
		
		delegatePageChange += DelegateChange;
		
		
		
	}
	
	void OnDisable(){
		if(touchPanelOfTrain != null)
			UIEventListener.Get(touchPanelOfTrain).onDrag -= DelegateTrainPanelDrag;
		if(touchPanelOfTrain != null)
			UIEventListener.Get(touchPanelOfTrain).onPress -= DelegateTrainPanelPress;
		
	}
	
	private void DelegateTrainPanelDrag(GameObject go, Vector2 delta){
		int preIndex = curTrainIndex;
		float tempValue = draggablePanelScrollBarTrain.scrollValue/trainScrollGap;
		curTrainIndex = Mathf.FloorToInt(tempValue);
		float limit = delta.x >=0 ? 0.9f : 0.1f;
		// Rounds up only past a direction-based threshold. At scroll 0.3 with gap 0.5 the ratio is
		// 0.6, giving page 1 for a leftward drag (limit 0.1) and page 0 for a rightward one (limit
		// 0.9).
		curTrainIndex = tempValue - curTrainIndex >= limit ? ++curTrainIndex : curTrainIndex;
		checkboxTrains[curTrainIndex].isChecked = true;
	}
	
	public delegate void DelegateInt(int i);
	public DelegateInt delegatePageChange;
	
	
	
	/// <summary>
	/// Started and stopped by name, since StopCoroutine with a string only stops coroutines started
	/// by that name.
	/// </summary>
	private void DelegateTrainPanelPress(GameObject go, bool isPressed){
		if(!isPressed)
			StartCoroutine("DeltaScrollToTrainPage");
		else
			StopCoroutine("DeltaScrollToTrainPage");
	}
	
	
	private IEnumerator DeltaScrollToTrainPage(){
		float targetValue = curTrainIndex * trainScrollGap;
		bool isUndered = draggablePanelScrollBarTrain.scrollValue < targetValue;
		
		if(delegatePageChange != null)
			delegatePageChange(curTrainIndex);
		
		
		while(draggablePanelScrollBarTrain.scrollValue != targetValue){
			if(isUndered){
				// Moves two scroll units per second and clamps at the target, so the loop's exact
				// comparison ends.
				draggablePanelScrollBarTrain.scrollValue += Time.deltaTime*2;
				if (draggablePanelScrollBarTrain.scrollValue > targetValue)
					draggablePanelScrollBarTrain.scrollValue = targetValue;
			}
			else{
				draggablePanelScrollBarTrain.scrollValue -= Time.deltaTime*2;
				if (draggablePanelScrollBarTrain.scrollValue < targetValue)
					draggablePanelScrollBarTrain.scrollValue  = targetValue;
			}
			
			yield return null;
		}
		
	}
	
	
	private void DelegateChange(int index){
		checkboxTrains[index].isChecked = true;
	}
}
