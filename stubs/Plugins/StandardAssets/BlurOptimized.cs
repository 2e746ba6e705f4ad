// Stand-in for Standard Assets' BlurOptimized image effect: keeps its settings; nothing is rendered.
using UnityEngine;

namespace UnityStandardAssets.ImageEffects
{
	public class BlurOptimized : MonoBehaviour
	{
		public int downsample = 1;
		public float blurSize = 3f;
		public int blurIterations = 2;
		public Shader blurShader;
		public float amount;
	}
}
