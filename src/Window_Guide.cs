using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The beginner's guide. It has no steps to show in this slice: CheckGuide points at nothing and
/// the button keeps its own click. The steps finished are kept on this machine under the role's uid.
/// </summary>
public static class Window_Guide
{
    private static string Key
    {
        get { return "GuideFinished" + PlayerPrefsBridge.Instance.PlayerData.PlayerUid; }
    }

    private static List<string> FinishedSteps
    {
        get { return new List<string>(PlayerPrefs.GetString(Key).Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries)); }
    }

    public static bool IsStepFinished(int step)
    {
        return FinishedSteps.Contains(step.ToString());
    }

    /// <summary>Would point the step's hand at target, running onGuide when it is tapped; there is no step to show.</summary>
    public static void CheckGuide(int step, Transform target, Button button, Action onGuide, int handStyle = 0)
    {
    }

    /// <summary>The step is finished by the window's own path; then the callback runs.</summary>
    public static void FinishGuideByOut(int step, Action callback)
    {
        List<string> steps = FinishedSteps;
        if (!steps.Contains(step.ToString()))
        {
            steps.Add(step.ToString());
            PlayerPrefs.SetString(Key, string.Join(",", steps));
        }
        callback();
    }
}
