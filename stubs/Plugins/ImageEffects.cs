// Stand-in for Unity's Standard Assets image effects (UnityStandardAssets.ImageEffects): the camera effects the game switches and sets; nothing is drawn.
namespace UnityStandardAssets.ImageEffects
{
	public class Vortex : UnityEngine.MonoBehaviour
	{
		public float angle = 50f;
	}

	public class ColorCorrectionCurves : UnityEngine.MonoBehaviour
	{
		public float saturation = 1f;
	}
}
