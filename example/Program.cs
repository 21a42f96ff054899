// The start: does the engine's part for the scripts in src/. It lays out both scenes, turns each
// word of a typed line into a frame ("start", "restart", or a click on column n) and prints the
// screen after each line.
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
        SceneManager.buildSettings["Title Scenes"] = () => new GameObject("Title").AddComponent<Title_Controller>().startbutton = NewText("StartButton");
        SceneManager.buildSettings["Main Scenes"] = LayOutGame;
        SceneManager.LoadScene("Title Scenes");
        for (string line = ""; line != null; line = Console.ReadLine())
        {
            foreach (var word in line.Split(' ', StringSplitOptions.RemoveEmptyEntries))
            {
                Frame(word);
            }
            // The pause before the next line: half a second of frames.
            for (int i = 0; i < 30; i++)
            {
                PlayerLoop.Frame();
            }
            PrintScreen();
        }
    }

    static Text NewText(string name) => new GameObject(name).AddComponent<Text>();

    static void LayOutGame()
    {
        new GameObject("Main Camera").AddComponent<Camera>().transform.position = new Vector3(0, 0, -10);
        // The columns: one unit wide at x = 1 to 7, covering rows 0 to 5.
        for (int x = 1; x <= 7; x++)
        {
            var column = new GameObject("Column" + x);
            column.transform.position = new Vector3(x, 2.5f, 0);
            column.AddComponent<Collider>().size = new Vector3(1, 6, 1);
        }
        var controller = new GameObject("GameController");
        controller.AddComponent<AudioSource>();
        var game = controller.AddComponent<Game_Controller>();
        game.Stone_Player1 = new GameObject("Stone_Player1");
        game.Stone_Player2 = new GameObject("Stone_Player2");
        game.sound1 = new AudioClip { name = "drop" };
        game.turn = NewText("Turn");
        game.winner = NewText("Winner");
    }

    static void Frame(string word)
    {
        if (word == "start")
        {
            Array.ForEach(Object.FindObjectsOfType<Title_Controller>(), title => title.OnStart());
        }
        if (word == "restart")
        {
            Array.ForEach(Object.FindObjectsOfType<Game_Controller>(), game => game.OnRestart());
        }
        // A click at the middle of column n, as the camera at x = 0 sees it.
        PlayerLoop.Frame(int.TryParse(word, out int n) ? new Vector3(n * 100, 250, 0) : null);
    }

    /// <summary>Every Text that is set, then the game's board, top row first.</summary>
    static void PrintScreen()
    {
        foreach (var text in Object.FindObjectsOfType<Text>().Where(t => !string.IsNullOrEmpty(t.text)))
        {
            Console.WriteLine(text.text);
        }
        if (Object.FindObjectsOfType<Game_Controller>().Length > 0)
        {
            // Each column's stones in the order they were dropped, bottom first.
            var columns = new string[9];
            foreach (var stone in Object.FindObjectsOfType<Transform>().Where(t => t.name.EndsWith("(Clone)")))
            {
                columns[(int)stone.position.x] += stone.name.StartsWith("Stone_Player1") ? "1" : "2";
            }
            for (int row = 5; row >= 0; row--)
            {
                Console.WriteLine(string.Concat(columns.Skip(1).Take(7).Select(c => row < c?.Length ? c[row] : '.')));
            }
        }
        Console.WriteLine();
    }
}
