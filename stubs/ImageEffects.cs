// Stand-in for Unity's Standard Assets image effects (UnityStandardAssets.ImageEffects PostEffectsBase and Blur):
// no shaders run here; the effects keep their settings and blit through.
using UnityEngine;

namespace UnityStandardAssets.ImageEffects
{
	public class PostEffectsBase : MonoBehaviour
	{
		protected bool isSupported = true;

		public virtual bool CheckResources() => isSupported;

		protected bool CheckSupport(bool needDepth) => isSupported = true;

		// A material for the shader, made once; no shader means no support.
		protected Material CheckShaderAndCreateMaterial(Shader s, Material m)
		{
			if (s == null)
			{
				isSupported = false;
				return null;
			}
			return m != null && m.shader == s ? m : new Material(s);
		}

		protected void ReportAutoDisable() => print("The image effect " + GetType().Name + " is not supported.");
	}

	public class Blur : PostEffectsBase
	{
		public int iterations = 3;
		public float blurSpread = 0.6f;

		void OnRenderImage(RenderTexture source, RenderTexture destination) => Graphics.Blit(source, destination);
	}
}
