/*
 * Blurs the rendered frame by copying it into a smaller temporary texture, running BlurMaterial
 * over it Iterations times, then copying the result to the output.
 */
using UnityEngine;

[ExecuteInEditMode]
public class BoxBlur : MonoBehaviour
{
		public Material BlurMaterial;

		[Range(0,10)]
		public int Iterations;

		[Range(0,4)]
		public int DownRes;

		void OnRenderImage(RenderTexture src,RenderTexture dst)
		{
				// Each DownRes step halves a side: a 1920 wide frame at DownRes 2 becomes 480.
				var wid = src.width>>DownRes;
				var hig = src.height>>DownRes;

				var rt = RenderTexture.GetTemporary(wid,hig);

				Graphics.Blit(src,rt);

				for (int i =0; i< Iterations; i++) {
						var cp = RenderTexture.GetTemporary(wid,hig);
						Graphics.Blit(rt,cp,BlurMaterial);
						RenderTexture.ReleaseTemporary(rt);
						rt = cp;
				}

				Graphics.Blit(rt,dst);

				RenderTexture.ReleaseTemporary(rt);
		}
		 
}
