/*
 * Marks a stage finished when any Stager, GenericButton or OnHoverRadial on its object or its
 * children raises its finish event, and lets a coroutine wait for that. OnEnable clears the flag
 * and subscribes, and OnDisable unsubscribes, so each activation of the stage starts unfinished.
 * WaitForStageFinished yields one frame at a time until the flag is set.
 */
using System.Collections;
using UnityEngine;

namespace StasiVR.Utils;

/// <summary>
/// Sits on a stage and catches the finish events of what the stage holds, so Stager can wait for it.
/// </summary>
public class CatchFinishEvents : MonoBehaviour
{
    private bool m_Finished;

    private void OnEnable()
    {
        m_Finished = false;
        foreach (var stager in GetComponentsInChildren<Stager>()) stager.OnStageEnded += HandleFinished;
        foreach (var button in GetComponentsInChildren<GenericButton>()) button.OnButtonSelected += HandleFinished;
        foreach (var radial in GetComponentsInChildren<OnHoverRadial>()) radial.OnSelectionComplete += HandleFinished;
    }

    private void OnDisable()
    {
        foreach (var stager in GetComponentsInChildren<Stager>()) stager.OnStageEnded -= HandleFinished;
        foreach (var button in GetComponentsInChildren<GenericButton>()) button.OnButtonSelected -= HandleFinished;
        foreach (var radial in GetComponentsInChildren<OnHoverRadial>()) radial.OnSelectionComplete -= HandleFinished;
    }

    private void HandleFinished(MonoBehaviour sender)
    {
        m_Finished = true;
    }

    /// <summary>
    /// If the flag is already set, the loop never runs and the routine ends on its first step
    /// without yielding.
    /// </summary>
    public IEnumerator WaitForStageFinished()
    {
        while (!m_Finished) yield return null;
    }
}
