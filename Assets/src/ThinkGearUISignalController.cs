/*
 * Shows one of five child sprites named "Signal Sprite0" to "Signal Sprite4" by signal level, with
 * an optional status label; ThinkGearUI passes 4 for quality 0 down to 0 for no connection. While
 * level 0 is shown, a coroutine swaps sprite 0's image through dynamicSignla0SpriteNames every
 * half second.
 */
using UnityEngine;
using System.Collections;

public class ThinkGearUISignalController : MonoBehaviour
{
    //dynamic try to connecting sprite names
    public string[] dynamicSignla0SpriteNames;
    private int curDynamicSignal0Index;
	
    // headset state label - tryconnect/light 1/light 2/light 3/connected
    public UILabel headsetStateLabel;
    
    public UISprite[] signals;
    

    //is dynamic signal 0 by try to connecting
    private bool isDynamicTryToConnecting;

	
    void Awake ()
    {
        // Rebuilt from the children, replacing any inspector assignment.
        signals = new UISprite[5];
        for (int i=0; i<5; i++)
        {
            signals[i] = transform.FindChild("Signal Sprite" + i).GetComponent<UISprite>();
        }
        SetSignal(0);
    }

    public void SetSignal (int index)
    {
        //turn on singal gm according to index
        if (index >= 0)
        {
            for (int i=0; i<5; i++)
            {
                if (i == index)
                {
                    signals[i].gameObject.SetActiveRecursively(true);


                }
                else
                {
                    signals[i].gameObject.SetActiveRecursively(false);
                }
            }
        }
		
        //dynamic signal gm when try to connecting
        if (index == 0 && !isDynamicTryToConnecting)
        {
            isDynamicTryToConnecting = true;
            signals[0].gameObject.SetActiveRecursively(true);
            StartCoroutine("DynamicDisconnect");

        }
        else if (isDynamicTryToConnecting && index > 0)
        {
            isDynamicTryToConnecting = false;
            StopCoroutine("DynamicDisconnect");
        }
    }
    //set text of signal
    public void SetStateText (string s)
    {
        if (headsetStateLabel != null)
            headsetStateLabel.text = s;
        else
            return;
    }
	
    IEnumerator DynamicDisconnect()
    {
        while (isDynamicTryToConnecting)
        {
            signals[0].spriteName = dynamicSignla0SpriteNames[curDynamicSignal0Index];
            // The index wraps after the last name and persists between runs, so with three names
            // the order is 0, 1, 2, 0.
            if (curDynamicSignal0Index < dynamicSignla0SpriteNames.Length - 1)
            {
                curDynamicSignal0Index++;
            }
            else
            {
                curDynamicSignal0Index = 0;
            }
            yield return new WaitForSeconds(0.5f);
        }

    }
	
}
