/*
 * Runs a fixed sequence of stage objects one after another under shared camera settings. Start
 * looks up the main camera and its helper components and applies the avatar, reticle and radial
 * flags once. It then runs each stage in array order, waiting for each to finish before starting
 * the next, and raises OnStageEnded after the last one. RunStage shows a stage, fades it in and
 * out when it has a UIFader, and waits on its CatchFinishEvents in between.
 */
using System;
using System.Collections;
using StasiVR.Utils;
using UnityEngine;
using VRStandardAssets.Utils;

namespace StasiVR.Utils
{
    public class Stager : MonoBehaviour
    {
        [SerializeField] private bool m_ShowAvatars;
        [SerializeField] private bool m_ShowReticle;
        [SerializeField] private bool m_ShowRadial;
        /// <summary>
        /// Stages in the order they are run; each is expected to carry a CatchFinishEvents
        /// component.
        /// </summary>
        [SerializeField] private Transform[] m_Stages;

        private Camera           m_Camera;
        private Camera[]         m_EyeCameras;
        private Camera           m_RenderCamera;
        private Reticle          m_Reticle;
        private SelectionRadial  m_Radial;
        private VREyeRaycaster   m_Raycaster;

        /// <summary>
        /// Raised once, after every stage has finished; with an empty stage array it fires right
        /// after setup.
        /// </summary>
        public event Action<Stager> OnStageEnded;

        private IEnumerator Start()
        {
            m_Camera     = GameObject.FindGameObjectWithTag("MainCamera").GetComponent<Camera>();
            // GetComponentsInChildren also returns the main camera itself, so its mask is set
            // twice below; both writes give the same value.
            m_EyeCameras = m_Camera.transform.GetComponentsInChildren<Camera>();
            m_Reticle    = m_Camera.GetComponent<Reticle>();
            m_Radial     = m_Camera.GetComponent<SelectionRadial>();
            m_Raycaster  = m_Camera.GetComponent<VREyeRaycaster>();

            SetStageProperties();

            // This pass only logs a warning; the loop below still runs every stage.
            for (int i = 0; i < m_Stages.Length; i++)
            {
                var catchFinishEvents = m_Stages[i].GetComponent<CatchFinishEvents>();
                if (!catchFinishEvents)
                    Debug.LogWarning("Stage transform is missing CatchFinishEvents component");
            }

            for (int i = 0; i < m_Stages.Length; i++)
            {
                // Waiting on each nested coroutine keeps stages strictly sequential.
                yield return StartCoroutine(RunStage(m_Stages[i]));
            }

            if (OnStageEnded != null) OnStageEnded(this);
        }

        public void SetStageProperties()
        {
            if (m_ShowAvatars)
            {
                // A layer index n maps to mask bit 1 << n; for layer 9 that is 512. OR sets the
                // bit, and AND with its complement clears it.
                m_Camera.cullingMask |= 1 << LayerMask.NameToLayer("Avatars");
                foreach (Camera eyeCamera in m_EyeCameras)
                {
                    eyeCamera.cullingMask |= 1 << LayerMask.NameToLayer("Avatars");
                }
            }
            else
            {
                m_Camera.cullingMask &= ~(1 << LayerMask.NameToLayer("Avatars"));
                foreach (Camera eyeCamera in m_EyeCameras)
                {
                    eyeCamera.cullingMask &= ~(1 << LayerMask.NameToLayer("Avatars"));
                }
            }

            if (m_ShowReticle)
            {
                Debug.Log("Show reticle in " + gameObject.ToString());
                m_Reticle.Show();
            }
            else
            {
                Debug.Log("Hide reticle in " + gameObject.ToString());
                m_Reticle.Hide();
            }
            // Gaze raycasting is turned on and off together with the reticle.
            m_Raycaster.enabled = m_ShowReticle;

            if (m_ShowRadial)
            {
                Debug.Log("Show radial in " + gameObject.ToString());
                m_Radial.Show();
            }
            else
            {
                Debug.Log("Hide radial in " + gameObject.ToString());
                m_Radial.Hide();
            }
        }

        private IEnumerator RunStage(Transform currentStage)
        {
            // Activated before any fade so the stage is visible during fade-in; it is deactivated
            // only after fade-out completes.
            currentStage.gameObject.SetActive(true);

            if (currentStage.GetComponent<UIFader>() != null)
            {
                yield return StartCoroutine(currentStage.GetComponent<UIFader>().InteruptAndFadeIn());
            }

            yield return StartCoroutine(currentStage.GetComponent<CatchFinishEvents>().WaitForStageFinished());

            if (currentStage.GetComponent<UIFader>() != null)
            {
                yield return StartCoroutine(currentStage.GetComponent<UIFader>().InteruptAndFadeOut());
            }

            currentStage.gameObject.SetActive(false);

        }
    }
}
