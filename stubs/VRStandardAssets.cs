// Stand-in for Unity's VR sample scripts: what the project calls. The host plays the headset.
using System;
using System.Collections;
using UnityEngine;

namespace VRStandardAssets.Utils;

public class ViewAid : MonoBehaviour
{
    public bool shown;
    public void Show() => shown = true;
    public void Hide() => shown = false;
}

public class Reticle : ViewAid { }

public class SelectionRadial : ViewAid { }

/// <summary>
/// Empty here; the VR sample's raycaster casts a ray from the camera each frame and drives the
/// items' events.
/// </summary>
public class VREyeRaycaster : MonoBehaviour { }

public class VRInteractiveItem : MonoBehaviour
{
    public event Action OnOver, OnOut, OnClick;
    public void Over() => OnOver?.Invoke();
    public void Out() => OnOut?.Invoke();
    public void Click() => OnClick?.Invoke();
}

public class Fader : MonoBehaviour
{
    public float alpha;

    protected IEnumerator Fade(float target)
    {
        Debug.Log($"{GetType().Name} on {gameObject}: alpha to {target}");
        for (int i = 5; i > 0; i--)
        {
            alpha += (target - alpha) / i;
            yield return null;
        }
    }
}

public class UIFader : Fader
{
    public IEnumerator InteruptAndFadeIn() => Fade(1);
    public IEnumerator InteruptAndFadeOut() => Fade(0);
}

public class VRCameraFade : Fader
{
    public IEnumerator BeginFadeOut(bool _) => Fade(1);
}
