// The start: it plays the engine's part through the stand-in. It builds the levels and the form prefabs, then
// runs the frames of each line typed (README.md).
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;

public static class Example
{
    // The sprites of forms 1, 2 and 3: square, flat and tall.
    static readonly Vector2[] forms = { new Vector2(1, 1), new Vector2(2, 0.5f), new Vector2(0.5f, 2) };

    public static GameObject player, map, menu;
    public static GmaeManager manager;

    public static void Main()
    {
        Begin();
        for (string line; Application.isPlaying && (line = Console.ReadLine()) != null;) Console.WriteLine(Run(line));
    }

    // Registers the prefabs and plays the first frame of build index 0.
    public static void Begin()
    {
        for (int i = 0; i < forms.Length; i++)
        {
            var prefab = new GameObject().AddComponent<SpriteRenderer>();
            prefab.sprite = new Sprite { name = "Status" + (i + 1), size = forms[i] };
            Resources.assets[prefab.sprite.name] = prefab.gameObject;
        }
        SceneManager.builder = Build;
        Time.timeScale = 1;
        SceneManager.LoadScene(0);
        Engine.Frame(new KeyCode[0]);
    }

    // Clicks a line's buttons, runs its frames and gives the state after them.
    public static string Run(string line)
    {
        var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        int times = words.Length > 0 && int.TryParse(words[0], out var count) ? count : 1;
        var keys = new List<KeyCode>();
        foreach (var word in words)
        {
            if (word == "Resume") manager.ResumeGame();
            else if (word == "Pause") manager.OnPause();
            else if (word == "Quit") manager.QuitGame();
            else if (!int.TryParse(word, out _)) keys.Add(Enum.Parse<KeyCode>(word));
        }
        for (int i = 0; i < times; i++) Engine.Frame(keys);
        return $"{SceneManager.GetActiveScene().name} player {player.transform.position} "
            + $"{player.GetComponent<SpriteRenderer>().sprite.name} map {map.transform.position.x:F2} "
            + $"menu {(menu.activeSelf ? "shown" : "hidden")} timeScale {Time.timeScale}";
    }

    // Both levels have this layout.
    static string Build(int index)
    {
        player = Place("Player", 0, 0);
        var controller = player.AddComponent<CharacterController>();
        controller.rb2D = player.AddComponent<Rigidbody2D>();
        player.AddComponent<SpriteRenderer>();
        controller.moveSpeed = 5;
        controller.statusMax = forms.Length;
        controller.statusTrigger = forms.Select(size => Place("Status", 0, 0, player, size)).ToArray();
        foreach (var detector in controller.statusTrigger) detector.AddComponent<NextStatusDetec>();

        map = Place("Untagged", 0, 0);
        map.AddComponent<Rigidbody2D>();
        // The wall's gap is 1.2 high: forms 1 and 2 fit through it, form 3 does not.
        Place("Map", 6, 3.1f, map, new Vector2(1, 5)).GetComponent<Collider2D>().isTrigger = false;
        Place("Map", 6, -3.1f, map, new Vector2(1, 5)).GetComponent<Collider2D>().isTrigger = false;
        Place("Untagged", 12, 0, map, new Vector2(1, 10)).AddComponent<NextLevel>();
        Place("Untagged", -9, 0, null, new Vector2(1, 10)).AddComponent<Edge>();

        menu = Place("Untagged", 0, 0);
        menu.AddComponent<Animator>();
        menu.SetActive(false);
        manager = Place("Untagged", 0, 4.5f, null, new Vector2(18, 1)).AddComponent<GmaeManager>();
        manager.map = map.GetComponent<Rigidbody2D>();
        manager.gameMenu = menu;
        manager.transition = Place("Untagged", 0, 0).AddComponent<Animator>();
        manager.levelMax = 2;
        return "Level" + (index + 1);
    }

    // An object at (x, y), with a trigger box if a size is given.
    static GameObject Place(string tag, float x, float y, GameObject parent = null, Vector2? box = null)
    {
        var o = new GameObject { tag = tag };
        o.transform.parent = parent?.transform;
        o.transform.position = new Vector2(x, y);
        if (box is Vector2 size)
        {
            var collider = o.AddComponent<BoxCollider2D>();
            collider.size = size;
            collider.isTrigger = true;
        }
        return o;
    }
}
