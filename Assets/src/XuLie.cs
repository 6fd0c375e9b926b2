using UnityEngine;

/// <summary>
/// Loops a texture sequence on this object's material, driven by elapsed game time.
/// </summary>
public class XuLie : MonoBehaviour
{

	public float framesPerSecond = 10f ;  //帧率  每秒几帧  可按照动画修改  越大越快  
     
	public Texture2D[] framesKO;    //动画数组  将动画图片拖在这里

    private Texture2D[] framesLock = new Texture2D[10];
    public Shader shader1;
    public string name1;
    public string name2;

    // Use this for initialization
    void Start()
    {
        shader1 = Shader.Find("Transparent/VertexLit");
        renderer.material.shader = shader1;
    }
    // Update is called once per frame
    void Update()
    {
        
        // At 10 frames per second and 8 frames, 3.75 s gives 37.5, and 37.5 % 8 = 5.5, which shows
        // frame 5.
        float index = Time.time * framesPerSecond;  //定义帧
       
        index = index % framesKO.Length;    //帧间转换
                renderer.material.mainTexture = framesKO[(int)index];   //贴上对应的图片
      
    }

}
