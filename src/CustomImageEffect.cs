using UnityEngine;

[ExecuteInEditMode]
public class CustomImageEffect : MonoBehaviour {

		public Material EffectMaterial;

		void OnRenderImage(RenderTexture src,RenderTexture dst)
		{		
				// Without a material nothing is copied to dst this frame.
				if (EffectMaterial != null) {
						Graphics.Blit (src, dst, EffectMaterial);
				}
		}
		
}
