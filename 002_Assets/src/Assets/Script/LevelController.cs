/*
 * Persistent scene switcher that keeps a stack of the scenes each switch left, so backLastLevel
 * can return to them. Loads through the Loading scene store the target, and OnLevelWasLoaded
 * starts it asynchronously once Loading is up; the clearing variants empty the stack first.
 */
using UnityEngine;
using System.Collections.Generic;

public class LevelController : MonoBehaviour
{
    public static StaticMissionContent.Mission nextMission;
    public object transmitObject;

    const string loadingScen = "Loading";
    static LevelController instance;
    Stack<string> levelStack = new Stack<string>();
    string levelAfterLoading;

    public static LevelController GetInstance()
    {
        // Unity's bool test is false for a destroyed object too, so a lost instance is recreated;
        // DontDestroyOnLoad keeps the stack and OnLevelWasLoaded alive across scenes.
        if (!instance)
        {
            GameObject go = new GameObject("LevelController");
            DontDestroyOnLoad(go);
            instance = go.AddComponent<LevelController>();
        }
        return instance;
    }

    public void loadLevel(string name)
    {
        // Example: from Menu, loadLevel("Map") pushes Menu; from Map,
        // loadLevelWithLoadingScen("Game") pushes Map, so backLastLevel in Game returns to Map.
        // Loading itself is never pushed.
        levelStack.Push(Application.loadedLevelName);
        Application.LoadLevel(name);
    }

    public void loadLevelAsync(string name)
    {
        levelStack.Push(Application.loadedLevelName);
        Application.LoadLevelAsync(name);
    }

    public void loadLevelWithLoadingScen(string name)
    {
        levelStack.Push(Application.loadedLevelName);
        levelAfterLoading = name;
        Application.LoadLevel(loadingScen);
    }

    public void loadLevelWithClearStack(string name)
    {
        levelStack.Clear();
        Application.LoadLevel(name);
    }

    public void loadLevelWithClearAndLoadingScen(string name)
    {
        levelStack.Clear();
        levelAfterLoading = name;
        Application.LoadLevel(loadingScen);
    }

    // Back to the scene this one was opened from; with none left, the current scene starts again.
    public void backLastLevel()
    {
        // Ignored mid-load so a repeated call cannot pop a second entry.
        if (Application.isLoadingLevel) return;
        Application.LoadLevel(levelStack.Count > 0 ? levelStack.Pop() : Application.loadedLevelName);
    }

    void OnLevelWasLoaded(int level)
    {
        if (Application.loadedLevelName == loadingScen && levelAfterLoading != null)
        {
            Application.LoadLevelAsync(levelAfterLoading);
            levelAfterLoading = null;
        }
    }
}
