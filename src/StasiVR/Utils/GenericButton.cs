/*
 * Turns a click on the linked VRInteractiveItem into OnButtonSelected, passing itself. It listens
 * only while enabled, so m_InteractiveItem must be set before the first OnEnable.
 */
using System;
using UnityEngine;
using VRStandardAssets.Utils;

namespace StasiVR.Utils;

/// <summary>
/// Raises OnButtonSelected when the user clicks m_InteractiveItem.
/// </summary>
public class GenericButton : MonoBehaviour
{
    [SerializeField] private VRInteractiveItem m_InteractiveItem;

    public event Action<GenericButton> OnButtonSelected;

    private void OnEnable()
    {
        m_InteractiveItem.OnClick += HandleClick;
    }

    private void OnDisable()
    {
        m_InteractiveItem.OnClick -= HandleClick;
    }

    private void HandleClick()
    {
        if (OnButtonSelected != null) OnButtonSelected(this);
    }
}
