// Stand-in for Unity's editor and player: builds the menu scene (0) and the game scene (1) in code,
// with blank placeholder sprites, and runs frames on commands typed one a line.
using System;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

public static class Program
{
    public static void Main()
    {
        Start();
        // Frames advance only inside click and wait, unlike Unity's player, which keeps stepping
        // in real time between inputs.
        for (string line; (line = Console.ReadLine()) != null;) Command(line);
    }

    public static void Start()
    {
        new[] { "Player", "Enemy", "Projectile", "Defense", "Build Tile" }.CopyTo(Engine.layers, 8);
        Engine.scenes = new Action[] { Menu, Game };
        Engine.Load(0);
    }

    public static void Command(string line)
    {
        var w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        float value = 0;
        if (w.Length == 1 && w[0] == "click")
        {
            var play = GameObject.Find("Play");
            if (play == null) Console.WriteLine("there is no Play button here");
            else { play.GetComponent<UI_Manager>().LoadGame(); Engine.Step(); }
        }
        else if (w.Length == 2 && w[0] == "press" && Enum.TryParse(w[1], out KeyCode key)) Input.pressed.Add(key);
        else if (w.Length == 3 && w[0] == "axis" && (w[1] == "Horizontal" || w[1] == "Vertical") && float.TryParse(w[2], out value) && Math.Abs(value) <= 1) Input.axes[w[1]] = value;
        else if (w.Length == 2 && w[0] == "wait" && float.TryParse(w[1], out value)) for (var end = Time.time + value - 0.001f; Time.time < end;) Engine.Step();
        else if (w.Length == 1 && w[0] == "show") Show();
        else if (w.Length > 0) Console.WriteLine("unknown command: " + line + " (click, press KEY, axis Horizontal|Vertical VALUE, wait SECONDS, show)");
    }

    static void Show()
    {
        Console.WriteLine($"-- time {Time.time:0.00}");
        foreach (var g in Engine.Live())
        {
            var p = g.transform.position;
            var text = g.GetComponent<Text>()?.text;
            var look = g.GetComponent<Animator>()?.state ?? g.GetComponent<SpriteRenderer>()?.sprite?.name;
            Console.WriteLine($"{g.name} ({p.x:0.00}, {p.y:0.00}) {look}{(text == null ? "" : "\"" + text + "\"")}");
        }
    }

    static GameObject Make(string name, float x, float y, int layer = 0, bool inScene = true)
    {
        var g = new GameObject(name) { layer = layer };
        g.transform.position = new Vector3(x, y, 0);
        if (inScene) Engine.Add(g);
        return g;
    }

    static void Box(GameObject g, float width, float height, bool trigger)
    {
        var box = g.AddComponent<Collider2D>();
        box.size = new Vector2(width, height);
        box.isTrigger = trigger;
    }

    static void Sprite(GameObject g, string sprite) => g.AddComponent<SpriteRenderer>().sprite = new Sprite { name = sprite };

    // A moving thing: sprite, animator, body and a square box.
    static GameObject Body(string name, int layer, float size, bool trigger, bool inScene = true)
    {
        var g = Make(name, 0, 0, layer, inScene);
        Sprite(g, name);
        g.AddComponent<Animator>();
        g.AddComponent<Rigidbody2D>();
        Box(g, size, size, trigger);
        return g;
    }

    static void Set(object component, string field, object value) =>
        component.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(component, value);

    static GameObject Enemy<T>(string name) where T : Component, new()
    {
        var enemy = Body(name, 9, 0.4f, false, false);
        Set(enemy.AddComponent<T>(), "colorToTurnTo", new Color(0.6f, 0.6f, 1));
        return enemy;
    }

    static void Border(string name, float x, float y)
    {
        var border = Make(name, x, y);
        border.AddComponent<Renderer>();
        border.AddComponent<Tilemap_Border>();
        Box(border, 1, 5, false);
    }

    // A defence prefab with its sight line up-right along the lane.
    static GameObject Defense(string name, out Transform sightStart, out Transform sightEnd)
    {
        var defense = Make(name, 0, 0, 11, false);
        Box(defense, 0.4f, 0.4f, true);
        sightStart = Make("sightStart", 0.3f, 0.15f, 0, false).transform;
        sightEnd = Make("sightEnd", 5, 2.5f, 0, false).transform;
        sightStart.SetParent(defense.transform);
        sightEnd.SetParent(defense.transform);
        return defense;
    }

    static void Menu()
    {
        var play = Make("Play", 0, 0);
        play.AddComponent<Text>().text = "Play";
        play.AddComponent<UI_Manager>();
    }

    static void Game()
    {
        var ui = Make("UI_Manager", 0, 0).AddComponent<UI_Manager>();
        var score = Make("Score", -3, 3).AddComponent<Text>();
        score.text = "Score: 0";
        var health = Make("Health", 3, 3).AddComponent<Text>();
        health.text = "Health: 100";
        var image = Make("Game_Over_Image", 0, 0.45f);
        Sprite(image, "Game_Over");
        image.AddComponent<GameOverImage>();
        image.SetActive(false);
        Set(ui, "scoreText", score);
        Set(ui, "healthText", health);
        Set(ui, "gameOverImage", image);

        var player = Body("Player", 8, 0.3f, true);
        player.tag = "Player";
        var playerManager = player.AddComponent<Player_Manager>();
        playerManager.Player = player;
        playerManager.bone = Body("Bone_Thrown", 10, 0.2f, true, false);
        playerManager.bone.AddComponent<Bone_Thrown>();
        Set(Make("Game_Manager", 0, 0).AddComponent<GameManager>(), "playerManager", playerManager);

        var spawner = Make("Enemy_Spawn_Manager", 0, 0).AddComponent<Enemy_Spawn_Manager>();
        Set(spawner, "_enemyGraverobber", Enemy<Enemy_Graverobber>("Enemy_Graverobber"));
        Set(spawner, "_enemyRaider", Enemy<Enemy_Raider>("Enemy_Raider"));
        var batcave = Defense("Defense_Batcave", out var batStart, out var batEnd);
        Sprite(batcave, "Batcave");
        var cave = batcave.AddComponent<Defense_Batcave>();
        (cave.sightStart, cave.sightEnd, cave.bat) = (batStart, batEnd, Body("Defense_Bat", 10, 0.5f, true, false));
        cave.bat.AddComponent<Defense_Bat>();
        var tombstone = Defense("Defense_Tombstone", out var ghostStart, out var ghostEnd);
        tombstone.AddComponent<SpriteRenderer>();
        var tomb = tombstone.AddComponent<Defense_Tombstone>();
        (tomb.sightStart, tomb.sightEnd, tomb.ghost) = (ghostStart, ghostEnd, Body("Defense_Ghost", 10, 0.5f, true, false));
        tomb.ghost.AddComponent<Defense_Ghost>();
        Set(tomb, "spriteArray", new[] { new Sprite { name = "Tombstone_1" }, new Sprite { name = "Tombstone_2" }, new Sprite { name = "Tombstone_3" } });
        (playerManager.batcave, playerManager.tombstone) = (batcave, tombstone);
        foreach (var (x, y) in new[] { (-2.5f, -1f), (-1f, 0.7f), (-1f, -0.3f), (-1f, -1.3f) })
        {
            var tile = Make("Build_Tile", x, y, 12);
            Sprite(tile, "Build_Tile");
            tile.AddComponent<Build_Tile>();
            Box(tile, 0.5f, 0.5f, true);
        }
        Border("Tilemap - Graveyard Border", -4.5f, -2);
        Border("Tilemap - Grass Border", 6, 2.5f);
    }
}
