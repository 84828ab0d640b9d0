// Stand-in for Unity's scene manager: there are no scene files to load.
using System;

namespace UnityEngine.SceneManagement;

public static class SceneManager
{
    public static void LoadScene(string sceneName)
    {
        Console.WriteLine("Loading scene " + sceneName);
        GameObject.All.Clear();
        Coroutine.Running.ForEach(c => c.m_Done = true);
    }
}
