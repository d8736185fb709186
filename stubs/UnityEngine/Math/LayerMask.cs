// Stand-in for Unity's UnityEngine.LayerMask (only the members that the game, the start or the tests call).
namespace UnityEngine
{
	public struct LayerMask
	{
		// Unity's built-in layers; the user layers (8-31) come from the project's settings.
		static readonly string[] names = new string[32] {
			"Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "",
			"", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "" };

		// Not Unity API: how the start names a user layer, as the project's Tag Manager does.
		public static void SetLayerName(int layer, string layerName) { names[layer] = layerName; }

		public static int NameToLayer(string layerName)
		{
			if (string.IsNullOrEmpty(layerName)) return -1;
			return System.Array.IndexOf(names, layerName);
		}
	}
}
