// The build settings' scene list, and parts that several scenes share.
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;

static class Scenes
{
    public static void Register()
    {
        SceneManager.RegisterScene(0, "Start", Scene0.Build);
        SceneManager.RegisterScene(1, "Intro", Scene1.Build);
        SceneManager.RegisterScene(2, "Main", Scene2.Build);
        SceneManager.RegisterScene(3, "reparse", ToolScenes.Reparse);
        SceneManager.RegisterScene(4, "stringtest", ToolScenes.StringTest);
        SceneManager.RegisterScene(5, "testcalculation", ToolScenes.TestCalculation);
        SceneManager.RegisterScene(6, "testpurchase", ToolScenes.TestPurchase);
        SceneManager.RegisterScene(7, "treeanalyzer", ToolScenes.TreeAnalyzer);
    }

    // Each scene with UI carries its own event system.
    public static void EventSystem()
    {
        GameObject go = B.Root("EventSystem");
        go.Add<UnityEngine.EventSystems.EventSystem>();
    }
}
