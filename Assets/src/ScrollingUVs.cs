/*
 * Once timer reaches canMoveTime, scrolls a texture on one of the renderer's materials each frame
 * by adding uvAnimationRate times the frame time to the offset.
 */
using UnityEngine;

public class ScrollingUVs : MonoBehaviour
{

		public int materialIndex = 0;
		public bool onec = false; 
		public Vector2 uvAnimationRate = new Vector2(1.0f, 0.0f);
		public float canMoveTime;
		public float timer = 0;
		public string textureName = "_MainTex";
		Vector2 uvOffset = Vector2.zero;
	
		void LateUpdate()
		{
				timer += Time.deltaTime;
				if (timer >= canMoveTime) {
						// With onec set, the offset stops growing once x reaches 1, so a rate of
						// (1,0) scrolls once over about a second.
						if (onec) {
								if (uvOffset.x < 1) {
										uvOffset += (uvAnimationRate * Time.deltaTime);
								}

								if (renderer.enabled) {
										renderer.materials [materialIndex].SetTextureOffset(textureName, uvOffset);
								}
						} else {
								uvOffset += (uvAnimationRate * Time.deltaTime);

								if (renderer.enabled) {
										renderer.materials [materialIndex].SetTextureOffset(textureName, uvOffset);
								}
						}
				}
		}
}
