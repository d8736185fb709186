using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.iOS;
using UnityStandardAssets.ImageEffects;

public class QualitySettingsManager : MonoBehaviour {

	private List<DeviceGeneration> FastestQualityDevices = new List<DeviceGeneration> {
		DeviceGeneration.iPhone4,
		DeviceGeneration.iPodTouch4Gen,
		DeviceGeneration.iPad2Gen,
		DeviceGeneration.iPhone4S,
		DeviceGeneration.iPad3Gen,
		DeviceGeneration.iPhone5,
		DeviceGeneration.iPodTouch5Gen,
		DeviceGeneration.iPadMini1Gen,
		DeviceGeneration.iPad4Gen,
		DeviceGeneration.iPhone5C,
		DeviceGeneration.iPhone5S
	};

	public static string QualitySettingFastest = "Fastest";
	public static string QualitySettingMedium = "Medium";
	public static string QualitySettingBest = "Best";

	static bool isEditorPlayer() {
		#if !UNITY_EDITOR
		return false;
		#endif
		return false;
	}

	void Awake() {
		string defaultQuality = GetDefaultQuality();
		string savedQuality = PersistenceController.GraphicsQuality(defaultQuality);
		SetQuality(savedQuality);
	}

	string GetDefaultQuality() {
		return QualitySettingMedium;
	}

	public static void CycleQuality() {
		string currentQuality = GetQuality();
		string quality = QualitySettingMedium;
		if (currentQuality == QualitySettingBest) {
			quality = QualitySettingFastest;
		} else if (currentQuality == QualitySettingMedium) {
			quality = QualitySettingBest;
		} else if (currentQuality == QualitySettingFastest) {
			quality = QualitySettingMedium;
		}
		SetQuality(quality);
	}

	public static string GetQuality() {
		return (QualitySettings.names[QualitySettings.GetQualityLevel()]);
	}

	public static void SetQuality(string qualitySettingString) {


		var qualityLevel = Array.IndexOf(QualitySettings.names, qualitySettingString);
		QualitySettings.SetQualityLevel(qualityLevel);
		if (qualitySettingString == QualitySettingBest || qualitySettingString == QualitySettingMedium) {
			Camera.main.GetComponent<ColorCorrectionCurves>().enabled = true;
		} else {
			Camera.main.GetComponent<ColorCorrectionCurves>().enabled = false;
		}

	}

}
