/*
 * Keeps every enabled VideoLabel in a static list shared by all instances, so isInView is true
 * while at least one is enabled.
 */
using System.Collections.Generic;
using UnityEngine;

public class VideoLabel : MonoBehaviour
{
    static List<VideoLabel> activeLabels;
    public static bool isInView
    {
        get
        {
            return activeLabels != null && activeLabels.Count > 0;
        }
    }

    void OnEnable()
    {
        if (activeLabels == null)
            activeLabels = new List<VideoLabel>();

        activeLabels.Add(this);
    }
    void OnDisable()
    {
        activeLabels.Remove(this);
    }
}
