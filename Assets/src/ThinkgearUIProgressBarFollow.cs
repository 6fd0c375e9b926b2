/*
 * Moves a marker along with a slider and flashes a light sprite near the top. Each slider change
 * sets the marker's local Y between bottomPosY and topPosY, and crossing 0.8 in either direction
 * starts or stops a color tween. Update keeps the light enabled only while the linked progress bar
 * shows this marker's type.
 */
using UnityEngine;

public class ThinkgearUIProgressBarFollow : MonoBehaviour
{
	/*
	 *必须保证有progress=0(最底部高度)；progress=1(最上方高度)
	 */
	public UISlider progressbar;
	public float bottomPosY;
	public float topPosY;
	
	public UISprite lighting;
	
	private TweenColor tcOfLight;
	private bool isLighting;
	
	public ThinkGearUIProgressBar tgProbar;
	
	public ThinkGearUIProgressBar.ShowType type;
	
	void OnEnable()//添加Listener
	{
		progressbar.onValueChange+=this.OnProgressChange;
	}
	
	void OnDisable()//移除Listener
	{
		progressbar.onValueChange-=this.OnProgressChange;
	}
		
	void Start()
	{
		lighting.enabled=false;
	}
	
	void Update()
	{
		if(tgProbar != null)
		{
			if(tgProbar.currentShowType==type)
			{
				lighting.enabled=true;
			}
			else
			{
				lighting.enabled=false;
			}
		}
	}
	
	private void OnProgressChange(float val)//更改自身的高度
	{
		// Linear mapping: with a bottom of 0, a top of 200 and val 0.5, the marker sits at 100.
		float posY=bottomPosY+(topPosY-bottomPosY)*val;
		transform.localPosition=new Vector3(transform.localPosition.x,posY,transform.localPosition.z);
		
		// isLighting stops the tween from restarting on every change above 0.8. The pulse targets
		// alpha 1 when the sprite is transparent, otherwise alpha 0.
		if(!isLighting&&val>=0.8f)
		{
			isLighting=true;
			if(tgProbar != null)
			{
				if(tgProbar.currentShowType==type)
				{
					lighting.enabled=true;
				}
				else 
				{
					lighting.enabled=false;
				}
			}
			else 
			{
				lighting.enabled=true;
			}
			
			
			tcOfLight=TweenColor.Begin(lighting.gameObject,1.0f,new Color(1,1,1,lighting.color.a==0?1:0));
			tcOfLight.style=UITweener.Style.PingPong;
		}
		else if(isLighting&&val<0.8f)
		{
			isLighting=false;
			tcOfLight=TweenColor.Begin(lighting.gameObject,1.0f,new Color(1,1,1,0));
			tcOfLight.style=UITweener.Style.Once;
		}
	}
}
