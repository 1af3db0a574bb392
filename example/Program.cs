// Plays the Unity player's part: builds the first scene, runs frames, and clicks the buttons named
// on standard input, one a line. After each click it prints the open windows.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Object = UnityEngine.Object;

public static class Program
{
    public static void Main()
    {
        SceneManager.LoadScene("launch");
        GameObject gameScene = new GameObject("GameScene");
        gameScene.tag = "GameScene";
        gameScene.AddComponent<ApplicationManager>();
        gameScene.AddComponent<Script125>();
        RunFrames();

        string line;
        while ((line = Console.ReadLine()) != null)
        {
            Button button = Object.FindObjectsOfType<Button>().FirstOrDefault(b => b.gameObject.name == line.Trim());
            if (button == null)
            {
                Console.WriteLine("no button " + line);
                continue;
            }
            button.onClick.Invoke();
            RunFrames();
        }
        Player.Quit();
    }

    private static void RunFrames()
    {
        for (int i = 0; i < 10; i++)
        {
            Player.Frame();
        }
        Console.WriteLine("windows: " + string.Join(" ", Object.FindObjectsOfType<UIWindowBase>().Select(w => w.GetType().Name)));
    }
}
