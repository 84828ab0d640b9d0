// Unity's part: builds a scene, runs its frames and plays the user.
using System;
using StasiVR.Utils;
using UnityEngine;
using VRStandardAssets.Utils;

// Builds the camera, the stager and three items, then plays a user: before each item, about three
// simulated seconds pass in 0.1-second frames.
var scene = new ExampleScene();
scene.Stager.OnStageEnded += stager => Console.WriteLine("OnStageEnded");
foreach (var item in scene.Items)
{
    for (float end = Time.time + 3; Time.time < end;) Host.Frame(0.1f);
    // Only Stage 1 is clicked, since its GenericButton reacts to clicks; Stage 2 and Exit are
    // looked at, which their OnHoverRadial times.
    bool click = item == scene.Items[0];
    Console.WriteLine($"The user {(click ? "clicks" : "looks at")} {item.gameObject}");
    if (click) item.Click(); else item.Over();
}
while (GameObject.FindGameObjectWithTag("MainCamera")) Host.Frame(0.1f);

public class ExampleScene
{
    /// <summary>
    /// Field initializers run before the constructor body, so the camera, the stager and the items
    /// already exist when it wires them.
    /// </summary>
    public Camera Camera = Add<Camera>("Main Camera");
    public Stager Stager = Add<Stager>("Stager");
    public VRInteractiveItem[] Items = { Add<VRInteractiveItem>("Stage 1"), Add<VRInteractiveItem>("Stage 2"), Add<VRInteractiveItem>("Exit") };
    public Transform[] Stages;
    public SwitchToScene Exit;

    public ExampleScene()
    {
        var camera = Camera.gameObject;
        camera.tag = "MainCamera";
        // Two child Eye cameras, so GetComponentsInChildren<Camera> on the main camera finds
        // three.
        for (int i = 0; i < 2; i++) Add<Camera>("Eye").transform.SetParent(Camera.transform);
        camera.AddComponent<Reticle>();
        camera.AddComponent<SelectionRadial>();
        camera.AddComponent<VREyeRaycaster>();
        camera.AddComponent<VRCameraFade>();
        // The first two items double as the stages and start inactive, so their scripts get
        // OnEnable only once they are activated.
        foreach (var stage in Stages = new[] { Items[0].transform, Items[1].transform })
        {
            stage.gameObject.SetActive(false);
            stage.gameObject.AddComponent<CatchFinishEvents>();
            stage.gameObject.AddComponent<UIFader>();
        }
        Input<GenericButton>(0);
        Input<OnHoverRadial>(1);
        // SetField writes the private serialized fields by reflection, as the Inspector would.
        Host.SetField(Stager, "m_Stages", Stages);
        Host.SetField(Stager, "m_ShowReticle", true);
        Exit = Items[2].gameObject.AddComponent<SwitchToScene>();
        Host.SetField(Exit, "m_OnHoverRadial", Input<OnHoverRadial>(2));
        Host.SetField(Exit, "m_GenericButton", Input<GenericButton>(2));
        Host.SetField(Exit, "m_SceneName", "Next");
        Host.SetField(Exit, "m_UseTimeout", true);
    }

    private static T Add<T>(string name) where T : Component, new() => new GameObject(name).AddComponent<T>();

    /// <summary>
    /// Adds T to the item and points its private m_InteractiveItem at that item; T must declare
    /// that field, or SetField throws.
    /// </summary>
    private T Input<T>(int item) where T : MonoBehaviour, new()
    {
        var input = Items[item].gameObject.AddComponent<T>();
        Host.SetField(input, "m_InteractiveItem", Items[item]);
        return input;
    }
}
