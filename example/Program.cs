// Host: the keyboard from standard input and the screen as text, one frame at a time.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.PlayerLoop;

public static class Program
{
    /// <summary>
    /// Each line names the keys held in one frame (KeyCode names); a number at its end holds
    /// them for that many frames.
    /// </summary>
    public static void Main()
    {
        Scene.Load();
        var keyNames = Enum.GetNames<KeyCode>();
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries).ToList();
            var frames = 1;
            if (words.Count > 0 && int.TryParse(words[^1], out var count))
            {
                frames = count;
                words.RemoveAt(words.Count - 1);
            }

            var unknown = words.FirstOrDefault(word => !keyNames.Contains(word));
            if (unknown != null)
            {
                Console.Error.WriteLine($"unknown key: {unknown}");
                continue;
            }

            var keys = words.Select(Enum.Parse<KeyCode>).ToArray();
            for (var i = 0; i < frames; i++)
                Engine.Frame(keys);

            var player = GameController.instance.activePlayer;
            var playerText = player ? $"{player.name} {(Vector2)player.transform.position}" : "-";
            var tutorial = GameController.instance.tutorialText.text.Replace("\r\n", " / ");
            Console.WriteLine($"{Time.time:F2}s camera {(Vector2)CameraController.instance.transform.position} {playerText} \"{tutorial}\"");
        }
    }
}
