// Stand-in for Standard Assets' Grayscale image effect: keeps its settings; nothing is rendered.
using UnityEngine;

namespace UnityStandardAssets.ImageEffects
{
	public class Grayscale : MonoBehaviour
	{
		public Shader shader;
		public float rampOffset;
		public float amount;
	}
}
