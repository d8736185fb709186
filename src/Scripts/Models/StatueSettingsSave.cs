/*
 * Flattens statue settings into four item tags for saving and rebuilds them through
 * StatueItem.StatueItemWithTag. The constructor reads a tag from each of pose, handwear, headwear
 * and material, so all four must be set.
 */
using System;
using UnityEngine;

[Serializable]
public class StatueSettingsSave
{
    public string poseTag;
    public string handwearTag;
    public string headwearTag;
    public string materialTag;

    public StatueSettingsSave (StatueSettings settings)
    {
        poseTag = settings.pose.tag;
        handwearTag = settings.handwear.tag;
        headwearTag = settings.headwear.tag;
        materialTag = settings.material.tag;
    }

    public StatueSettings StatueSettings ()
    {
        return new StatueSettings {
            pose = StatueItem.StatueItemWithTag (poseTag),
            handwear = StatueItem.StatueItemWithTag (handwearTag),
            headwear = StatueItem.StatueItemWithTag (headwearTag),
            material = StatueItem.StatueItemWithTag (materialTag)
        };
    }
}
