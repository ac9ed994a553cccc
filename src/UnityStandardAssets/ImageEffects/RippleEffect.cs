/*
 * Post-processes the camera image by drawing each frame through a material built from
 * fishEyeShader, feeding it a vector made from frequency, the screen aspect ratio and time; if
 * CheckResources fails, the frame is copied unchanged.
 */
using UnityEngine;

namespace UnityStandardAssets.ImageEffects
{
	[ExecuteInEditMode]
	[RequireComponent(typeof(Camera))]
	[AddComponentMenu("Image Effects/Displacement/RippleEffect")]
	public class RippleEffect : PostEffectsBase
	{
		public float time;
		public float frequency = 0.5f;

		public Shader fishEyeShader;
		private Material fisheyeMaterial;

		public override bool CheckResources()
		{	
			CheckSupport(false);
			fisheyeMaterial = CheckShaderAndCreateMaterial(fishEyeShader, fisheyeMaterial);

			if (!isSupported)
				ReportAutoDisable();
			return isSupported;
		}

		void OnRenderImage (RenderTexture source, RenderTexture destination)
		{	
			if(CheckResources()==false)
			{
				Graphics.Blit(source, destination);
				return;
			}

			float k = 0.15625f;

			float ratio = source.width*1.0f/(source.height*1.0f);
			// Example: a 1920x1080 source gives ratio 1.78, so frequency 0.5 puts 0.5*1.78*k in x
			// and z.
			fisheyeMaterial.SetVector("intensity", new Vector4(frequency * ratio * k, time * k, frequency * ratio * k, time * k) );

			Graphics.Blit(source, destination, fisheyeMaterial);
		}
	}
}
