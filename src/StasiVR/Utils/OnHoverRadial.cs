/*
 * Times how long the user keeps looking at the linked item. HandleOver shows the camera's
 * SelectionRadial and records the start time, HandleOut hides it and clears the time, and Update
 * raises OnSelectionComplete once m_SelectionDuration has passed.
 */
using System;
using UnityEngine;
using VRStandardAssets.Utils;

namespace StasiVR.Utils;

/// <summary>
/// Shows the radial while the user looks at m_InteractiveItem; a long enough look raises OnSelectionComplete.
/// </summary>
public class OnHoverRadial : MonoBehaviour
{
    [SerializeField] private VRInteractiveItem m_InteractiveItem;
    [SerializeField] private float m_SelectionDuration = 2.0f;

    private SelectionRadial m_Radial;
    private float? m_LookStartTime;

    public event Action<OnHoverRadial> OnSelectionComplete;

    private void OnEnable()
    {
        m_InteractiveItem.OnOver += HandleOver;
        m_InteractiveItem.OnOut  += HandleOut;
    }

    private void OnDisable()
    {
        m_InteractiveItem.OnOver -= HandleOver;
        m_InteractiveItem.OnOut  -= HandleOut;
    }

    private void Start()
    {
        m_Radial = GameObject.FindGameObjectWithTag("MainCamera").GetComponent<SelectionRadial>();
    }

    private void Update()
    {
        // While m_LookStartTime is null the lifted sum is null and the comparison is false. A look
        // starting at 5.0 fires on the first Update at or after 7.0, and clearing the time makes
        // it fire once per look.
        if (Time.time >= m_LookStartTime + m_SelectionDuration)
        {
            m_LookStartTime = null;
            if (OnSelectionComplete != null) OnSelectionComplete(this);
        }
    }

    private void HandleOver()
    {
        m_Radial.Show();
        m_LookStartTime = Time.time;
    }

    private void HandleOut()
    {
        m_Radial.Hide();
        m_LookStartTime = null;
    }
}
