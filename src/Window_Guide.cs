using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The beginner's guide: one step at a time is shown on its target as a hand (GuideHand) with its
/// GuideStep row's name. The steps finished are kept on this machine under the role's uid.
/// </summary>
public static class Window_Guide
{
    private static GameObject mHand;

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

    /// <summary>
    /// While the step is not finished its hand points at target; when the step has a button, a tap
    /// on the hand finishes the step and runs onGuide. Without one, the window's own path finishes
    /// it (FinishGuideByOut).
    /// </summary>
    public static void CheckGuide(int step, Transform target, Button button, Action onGuide, int handStyle = 0)
    {
        if (IsStepFinished(step))
        {
            return;
        }
        UnityEngine.Object.Destroy(mHand);
        mHand = new GameObject("GuideHand", typeof(RectTransform));
        mHand.transform.SetParent(target, false);
        mHand.AddComponent<Text>().text = GuideStep.GuideStepFetcher.GetGuideStepNoCopy(step).Name;
        if (button != null)
        {
            mHand.AddComponent<Button>().onClick.AddListener(() => FinishGuideByOut(step, onGuide));
        }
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
        UnityEngine.Object.Destroy(mHand);
        callback();
    }
}
