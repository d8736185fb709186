// Stand-in for Unity's UnityEngine.iOS: the device generations the game names.
namespace UnityEngine.iOS
{
	public enum DeviceGeneration
	{
		Unknown,
		iPhone4,
		iPodTouch4Gen,
		iPad2Gen,
		iPhone4S,
		iPad3Gen,
		iPhone5,
		iPodTouch5Gen,
		iPadMini1Gen,
		iPad4Gen,
		iPhone5C,
		iPhone5S
	}
}
