/*
 * xUnit tests that build a fresh ExampleScene for each test, capture console output and drive the
 * scene with Host.Frame. The constructor first calls LoadScene, which empties the object list and
 * ends leftover coroutines, then runs one frame so every active script gets OnEnable and Start.
 * Time.time is not reset, so the tests rely only on elapsed times.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using VRStandardAssets.Utils;
using Xunit;

public class Tests
{
    const string Fade = "VRCameraFade on Main Camera: alpha to 1\n", Load = Fade + "Loading scene Next\n";
    readonly StringWriter m_Log = new();
    readonly ExampleScene m_Scene;

    public Tests()
    {
        SceneManager.LoadScene("");
        m_Scene = new ExampleScene();
        Console.SetOut(m_Log);
        Run(0.1f);
    }

    /// <summary>
    /// Steps 0.1-second frames for the given time, checking before each frame that at most one
    /// stage is active. It returns the log from the camera fade on, or an empty string if no fade
    /// was logged.
    /// </summary>
    string Run(float seconds)
    {
        for (float end = Time.time + seconds; Time.time < end; Host.Frame(0.1f))
            Assert.True(m_Scene.Stages.Count(s => s.gameObject.activeSelf) < 2);
        string log = m_Log.ToString();
        return log.Contains(Fade) ? log[log.IndexOf(Fade)..] : "";
    }

    [Fact]
    public void StagesShowInTurnTillAClickAndALookEndThem()
    {
        int ended = 0;
        m_Scene.Stager.OnStageEnded += stager => ended++;
        // The click finishes stage 1 and stage 2 shows; the four-second look outlasts the
        // two-second selection duration, so the stager ends once.
        Run(1);
        m_Scene.Items[0].Click();
        Run(2);
        Assert.True(m_Scene.Stages[1].gameObject.activeSelf);
        Assert.Equal(0, ended);
        m_Scene.Items[1].Over();
        Run(4);
        Assert.Equal(1, ended);
    }

    [Theory]
    [InlineData(false, true, false)]
    [InlineData(true, false, true)]
    public void ViewAidsFollowTheFlags(bool avatars, bool reticle, bool radial)
    {
        var camera = m_Scene.Camera;
        var cameras = camera.GetComponentsInChildren<Camera>();
        // Each camera starts at the mask the call is expected to replace, so the assert only
        // passes if SetStageProperties writes it.
        foreach (var c in cameras) c.cullingMask = avatars ? 5 : 261;
        Host.SetField(m_Scene.Stager, "m_ShowAvatars", avatars);
        Host.SetField(m_Scene.Stager, "m_ShowReticle", reticle);
        Host.SetField(m_Scene.Stager, "m_ShowRadial", radial);
        m_Scene.Stager.SetStageProperties();
        Assert.All(cameras, c => Assert.Equal(avatars ? 261 : 5, c.cullingMask));
        Assert.Equal(reticle, camera.GetComponent<Reticle>().shown);
        Assert.Equal(reticle, camera.GetComponent<VREyeRaycaster>().enabled);
        Assert.Equal(radial, camera.GetComponent<SelectionRadial>().shown);
    }

    [Theory]
    [InlineData(false, "Next", Load)]
    [InlineData(true, "Next", Load)]
    [InlineData(false, "Quit", Fade + "Application quits\n")]
    public void AClickOrAFullLookAtTheExitSwitches(bool look, string sceneName, string log)
    {
        Host.SetField(m_Scene.Exit, "m_SceneName", sceneName);
        Run(12.8f);
        if (look) m_Scene.Items[2].Over(); else m_Scene.Items[2].Click();
        Assert.Equal(log, Run(3));
    }

    [Fact]
    public void ALookCutShortSwitchesNothingTillTheTimeoutDoesOnce()
    {
        // The 1.5-second look stops short of the two-second duration, so no switch is expected
        // until the following second.
        m_Scene.Items[2].Over();
        Run(1.5f);
        m_Scene.Items[2].Out();
        Assert.Equal("", Run(13.2f));
        Assert.Equal(Load, Run(1));
    }
}
