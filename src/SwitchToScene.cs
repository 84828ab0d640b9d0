/*
 * Leaves the current scene through a camera fade, either when a hover radial or button reports a
 * selection or when an optional timeout runs out. Afterwards it loads the named scene or quits the
 * application.
 */
using UnityEngine;
using VRStandardAssets.Utils;
using UnityEngine.SceneManagement;
using System.Collections;
using System.Collections.Generic;
using StasiVR.Utils;

public class SwitchToScene : MonoBehaviour
{
    [SerializeField] private string m_SceneName;                    // The name of the scene to be loaded.

    private Camera m_Camera;
    [SerializeField] private OnHoverRadial          m_OnHoverRadial;
    [SerializeField] private GenericButton          m_GenericButton;
    [SerializeField] private bool m_UseTimeout;
    private float m_StartTime;
    [SerializeField] private bool m_TrackTime;
    /// <summary>
    /// Seconds from the recorded start time until the automatic fade.
    /// </summary>
    [SerializeField] private float m_Timeout = 15.0f;

    private void OnEnable()
    {
        // Subscribe to events
        m_OnHoverRadial.OnSelectionComplete += HandleSelectionComplete;
        m_GenericButton.OnButtonSelected    += HandleButtonClicked;
    }


    private void OnDisable()
    {
        // Unsubscribe from events
        m_OnHoverRadial.OnSelectionComplete -= HandleSelectionComplete;
        m_GenericButton.OnButtonSelected    -= HandleButtonClicked;
    }

    private void Start()
    {
        m_Camera = GameObject.FindGameObjectWithTag ("MainCamera").GetComponent<Camera>();
        if (m_UseTimeout == true) {
            m_StartTime = Time.time;
            // If m_TrackTime is set in the inspector without m_UseTimeout, m_StartTime stays 0, so
            // the timeout counts from when Time.time was zero.
            m_TrackTime = true;
        }
    }

    private void Update ()
    {
        if (m_TrackTime == true) {
            float currentTime = Time.time;
            // With a start at 2.0 s and a 15 s timeout, the fade starts on the first frame after
            // 17.0 s; clearing the flag first stops it from starting again.
            if (currentTime > m_StartTime + m_Timeout) {
                m_TrackTime = false;
                StartCoroutine (FadeToScene ());
            }
        }
    }


    private void HandleSelectionComplete (OnHoverRadial radial)
    {
        StartCoroutine (FadeToScene ());
    }


    private void HandleButtonClicked (GenericButton button)
    {
        StartCoroutine (FadeToScene ());
    }


    private IEnumerator FadeToScene ()
    {
        // Clearing the flag here stops a pending timeout from starting a second fade after a
        // manual selection.
        m_TrackTime = false;
        yield return StartCoroutine (m_Camera.GetComponent<VRCameraFade> ().BeginFadeOut (true));

        // An empty name or "Quit" closes the application instead of loading a scene.
        if (m_SceneName == string.Empty || m_SceneName == "Quit") {
            Application.Quit ();
            yield break;
        }
        SceneManager.LoadScene (m_SceneName);
    }
}
