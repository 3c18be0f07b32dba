// The host's part that Unity would play: builds the objects of the two scenes in code, with the names,
// tags, child order and inspector values that the scripts look up, reads one typed command a line,
// runs frames of 1/60 s on the engine stand-in (stubs/UnityEngine) and prints the state after each.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Builds both scenes in code, turns each typed command into held or pressed input plus a number of
/// frames, and prints a one-line summary of the scene after each command.
/// </summary>
public static class Program
{
    /// <summary>
    /// Printed once at start-up; Do also returns it for an unknown or blank command, a missing
    /// argument or a number that does not parse.
    /// </summary>
    const string Usage = "commands: click NAME | keys KEYS N | press KEY | mouse X Y | fire N | wait N | slider NAME V";

    public static void Main()
    {
        Start();
        Console.WriteLine(Usage);
        string line;
        // The loop ends when a script has called Application.Quit or when standard input reaches
        // its end; every line read gets exactly one line of output.
        while (!Application.hasQuit && (line = Console.ReadLine()) != null)
            Console.WriteLine(Do(line));
    }

    public static void Start()
    {
        // SceneManager.Load finds a scene's builder under these keys, so a scene name passed to
        // LoadScene must match one of them.
        SceneManager.scenes["title"] = Title;
        SceneManager.scenes["testScene"] = TestScene;
        SceneManager.Load("title");
    }

    /// <summary>Runs one typed command and returns the state after it.</summary>
    public static string Do(string line)
    {
        // Runs of spaces are ignored. A blank line leaves the array empty, so FirstOrDefault gives
        // null and the switch falls to Usage.
        string[] a = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        // A count that is left out means one frame; at 60 frames a second, "wait 60" is one second
        // of game time. Text that is not a number throws FormatException, which becomes Usage.
        int Count(int i) => a.Length > i ? int.Parse(a[i]) : 1;
        try
        {
            switch (a.FirstOrDefault())
            {
                case "click":
                    // Find only sees live objects, meaning active in the hierarchy, not destroyed
                    // and not part of a prefab. A button inside a hidden panel therefore reports
                    // "no active button".
                    Button button = GameObject.Find(a[1])?.GetComponent<Button>();
                    if (button == null) return "no active button " + a[1];
                    // Several buttons share the same ChangeGameScene listener, so this selection
                    // is the only thing that differs between their clicks. It has to be set before
                    // the listeners run.
                    EventSystem.current.currentSelectedGameObject = button.gameObject;
                    button.onClick.Invoke();
                    // A LoadScene call from a listener only records the scene; the load happens at
                    // the end of this frame.
                    Frames(1);
                    break;
                case "keys":
                    // Each character becomes one held key, so "keys wd 61" holds w and d for 61
                    // frames. Arrow-key names cannot be given this way. All held keys are released
                    // afterwards.
                    Input.held.UnionWith(a[1].Select(c => c.ToString()));
                    Frames(Count(2));
                    Input.held.Clear();
                    break;
                case "press":
                    // Engine.Frame clears the pressed set at the end of every frame, so a press
                    // counts for exactly one Update. Update still runs while timeScale is 0, so a
                    // press can also end a pause.
                    Input.down.Add(a[1]);
                    Frames(1);
                    break;
                case "mouse":
                    // Screen units equal world units, and no frame runs, so the change shows only
                    // on the next command that runs frames.
                    Input.mousePosition = new Vector3(float.Parse(a[1]), float.Parse(a[2]), 0);
                    break;
                case "fire":
                    // The left button stays down for N frames; how many shots that gives depends
                    // on the fire rate.
                    Input.mouseHeld = true;
                    Frames(Count(1));
                    Input.mouseHeld = false;
                    break;
                case "wait":
                    Frames(Count(1));
                    break;
                case "slider":
                    // Setting the value fires no event, so the change only reaches a script
                    // through the frame that follows. An unknown slider name throws
                    // NullReferenceException, which the filter below does not catch.
                    GameObject.Find(a[1]).GetComponent<Slider>().value = float.Parse(a[2]);
                    Frames(1);
                    break;
                default:
                    return Usage;
            }
        }
        catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException)
        {
            return Usage;
        }
        return State();
    }

    static void Frames(int n)
    {
        // The loop stops early once a script quits, so frames left in a long wait are not run.
        for (int i = 0; i < n && !Application.hasQuit; i++)
            Engine.Frame(1 / 60f);
    }

    static string State()
    {
        // Both scenes build a SoundManager, so this lookup holds in either scene.
        AudioSource source = GameObject.Find("SoundManager").GetComponent<AudioSource>();
        string s = $"{SceneManager.GetActiveScene().name} timeScale {Time.timeScale}";
        string music = $"music {source.clip?.name} {(source.isPlaying ? "playing" : "stopped")}";
        GameObject player = GameObject.Find("player");
        // No live player means the title scene, which is summed up by its music and the sprite of
        // its music button.
        if (player == null)
            return $"{s} | {music} | button {GameObject.Find("music").GetComponent<Image>().sprite.name}";
        Text ammo = GameObject.Find("ammo").GetComponent<Text>(), level = GameObject.FindGameObjectWithTag("levelCount").GetComponent<Text>();
        // An enemy counts as melee when it has a MeleeEnemy component; every other enemy is shown
        // as ranged.
        var enemies = GameObject.FindGameObjectsWithTag("Enemy").Select(e =>
            $"{(e.GetComponent<MeleeEnemy>() != null ? "melee" : "ranged")} {(Vector2)e.transform.position} {e.GetComponent<EnemyHealth>().getCurrentHealth()}");
        var pickups = GameObject.FindGameObjectsWithTag("pickup").Select(p => $"{Held(p).type()} {(Vector2)p.transform.position}");
        // A panel is listed only while it is active. The death panel also shows the score text.
        var panels = new[] { "menuPanel", "died", "levelUp" }.Where(p => GameObject.Find(p) != null)
            .Select(p => p == "died" ? "died score " + GameObject.Find("score").GetComponent<Text>().text : p);
        // Health is the x scale of the bar's third child, fill. That path depends on the child
        // order TestScene builds: playerSprite, then healthBar, which holds bar, which holds back,
        // frame and fill.
        return $"{s} | player {(Vector2)player.transform.position} {player.transform.GetChild(0).GetComponent<SpriteRenderer>().color} health {player.transform.GetChild(1).GetChild(0).GetChild(2).localScale.x:0.##}"
            + $" | ammo {ammo.text} {ammo.color} | kills {GameObject.FindGameObjectWithTag("killcount").GetComponent<Text>().text}"
            + $" | level {level.text} {level.color} xp {GameObject.FindGameObjectWithTag("XpBar").transform.localScale.x:0.##}"
            + $" | enemies [{string.Join(", ", enemies)}] | pickups [{string.Join(", ", pickups)}] | shown [{string.Join(", ", panels)}]"
            + $" | circle {(Vector2)GameObject.Find("CircleGameObject").transform.position} | {music} back {source.volume} effect {SoundManagerScript.audioSourceFX?.volume} last {SoundManagerScript.audioSourceFX?.lastOneShot?.name}";
    }

    /// <summary>The item a pickup holds.</summary>
    public static Item Held(GameObject pickup) =>
        (Item)typeof(ItemDrop).GetField("thisItem", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(pickup.GetComponent<ItemDrop>());

    static void Title()
    {
        var change = Make("Canvas").AddComponent<ChangeScene>();
        GameObject sound = Make("SoundManager");
        sound.AddComponent<AudioSource>();
        var manager = sound.AddComponent<SoundManagerScript>();
        manager.OnSprite = new Sprite { name = "OnSprite" };
        manager.OffSprite = new Sprite { name = "OffSprite" };
        // The music button's only listener is titleBackground, and its image starts on OnSprite.
        manager.but = Button("music", manager.titleBackground);
        manager.but.image.sprite = manager.OnSprite;
        Button("start", change.ChangeGameScene);
        // Start and Back share one listener, which tells them apart by the selection that Do sets.
        Button("Back", change.ChangeGameScene);
        Button("quit", change.QuitGame);
    }

    static void TestScene()
    {
        // Prefabs, outside the scene.
        GameObject bullet = Body(Prefab("bullet", "playerBullet"), 0.1f);
        bullet.AddComponent<Projectile>();
        GameObject hit = Body(Prefab("hit"), 0.2f);
        // The melee enemy's shot. Add writes fields by name, so "speed" must match a field of
        // EnemyMelee.
        Add<EnemyMelee>(hit, ("speed", 30f));
        GameObject enemyBullet = Body(Prefab("enemyBullet", "enemyBullet"), 0.1f);
        enemyBullet.AddComponent<EnemyProjectile>();
        GameObject pickup = Body(Prefab("pickup", "pickup"), 0.3f);
        pickup.AddComponent<ItemDrop>();
        pickup.AddComponent<SpriteRenderer>();
        // Instantiate remaps references only inside the copied hierarchy. A spawned enemy
        // therefore keeps pointing at these shot and pickup prefabs rather than at copies.
        GameObject melee = Enemy<MeleeEnemy>("meleeEnemy", hit, pickup), ranged = Enemy<RangedEnemy>("rangedEnemy", enemyBullet, pickup);

        Text ammo = Label("ammo", "30");
        Label("kills", "0", "killcount");
        Label("level", "1", "levelCount");

        GameObject player = Make("player");
        player.AddComponent<Rigidbody2D>();
        Add<Movement>(player, ("speed", 10f));
        player.AddComponent<PlayerHealth>();
        // Added first, so it is child 0 of the player; State and the tests depend on that.
        GameObject sprite = Make("playerSprite", player.transform, tag: "playerSprite");
        sprite.AddComponent<Collider2D>().radius = 0.5f;
        sprite.AddComponent<SpriteRenderer>();
        sprite.AddComponent<Animator>();
        var aiming = Add<Aiming>(sprite, ("projectile", bullet), ("maxAmmo", 30), ("firerate", 0.2f), ("ammoCounter", ammo));
        // The muzzle sits 0.7 up in the sprite's local frame, so it turns with the sprite.
        Make("muzzle", sprite.transform, 0, 0.7f);
        // The health bar becomes the player's child 1, at 1 above its centre, and fill is the
        // bar's child 2.
        Transform bar = Make("bar", Make("healthBar", player.transform, 0, 1).transform).transform;
        foreach (string part in new[] { "back", "frame", "fill" })
            Make(part, bar);

        GameObject levelUp = Make("levelUp");
        // While inactive it cannot be found by name until a script shows it.
        levelUp.SetActive(false);
        var xpFields = new List<(string, object)> { ("levelUpSprite", levelUp), ("aiming", aiming) };
        // Spawners sit at the four corners of ±15 and at the top centre. Even indices (spawn1,
        // spawn3, spawn5) get the melee enemy, odd ones the ranged enemy, each every 3 s.
        float[] x = { -15, 15, -15, 15, 0 }, y = { 15, 15, -15, -15, 15 };
        for (int i = 0; i < 5; i++)
        {
            GameObject spawn = Make("spawn" + (i + 1), null, x[i], y[i]);
            Add<EnemySpawner>(spawn, ("enemy", i % 2 == 0 ? melee : ranged), ("spawnTime", 3f));
            xpFields.Add(("spawn" + (i + 1), spawn));
        }
        // Made after the spawners, so that they start before it turns spawners 3 to 5 off.
        Add<expBar>(Make("xpBar", tag: "XpBar"), xpFields.ToArray());
        // Walls: four large circles whose near edges bound the arena at 20 from the centre.
        foreach (var (wx, wy) in new[] { (0, 70), (0, -70), (70, 0), (-70, 0) })
        {
            GameObject wall = Make("wall", null, wx, wy);
            wall.AddComponent<obstacles>();
            // A centre at 70 minus a radius of 50 puts the near edge at 20.
            wall.AddComponent<Collider2D>().radius = 50;
        }
        Make("CircleGameObject", null, 0, -5).AddComponent<control>();

        GameObject menu = Make("menu");
        var change = menu.AddComponent<ChangeScene>();
        var inGame = menu.AddComponent<inGameMenu>();
        inGame.menuPanel = Make("menuPanel");
        // Buttons placed inside panels can only be clicked while their panel is shown.
        Button("backToTitle", change.ChangeGameScene, inGame.menuPanel.transform);
        inGame.died = Make("died");
        Button("Restart", change.ChangeGameScene, inGame.died.transform);
        inGame.scoring = Label("score", "0", parent: inGame.died.transform);
        // The panels are hidden only after their children are made; a hidden parent makes its
        // children non-live as well.
        inGame.menuPanel.SetActive(false);
        inGame.died.SetActive(false);
        inGame.player = player;

        GameObject sound = Make("SoundManager");
        sound.AddComponent<AudioSource>();
        var manager = sound.AddComponent<SoundManagerScript>();
        manager.backVolume = Make("backVolume").AddComponent<Slider>();
        manager.effectVolume = Make("effectVolume").AddComponent<Slider>();
    }

    /// <summary>
    /// The parent is set before localPosition, so x and y are measured from the parent; the default
    /// is the scene root.
    /// </summary>
    static GameObject Make(string name, Transform parent = null, float x = 0, float y = 0, string tag = "Untagged")
    {
        var go = new GameObject(name) { tag = tag };
        go.transform.SetParent(parent);
        go.transform.localPosition = new Vector3(x, y, 0);
        return go;
    }

    static GameObject Prefab(string name, string tag = "Untagged")
    {
        GameObject go = Make(name, tag: tag);
        // The flag on the root makes the whole hierarchy non-live, so it gets no Start or Update
        // and Find skips it, but Instantiate can still copy it.
        go.isPrefab = true;
        return go;
    }

    static GameObject Body(GameObject go, float radius)
    {
        go.AddComponent<Rigidbody2D>();
        go.AddComponent<Collider2D>().radius = radius;
        return go;
    }

    static GameObject Enemy<T>(string name, GameObject shot, GameObject pickup) where T : MonoBehaviour, new()
    {
        // The Enemy tag, a 0.5 radius and a projectile field on T are the same for both enemy
        // kinds.
        GameObject enemy = Body(Prefab(name, "Enemy"), 0.5f);
        Add<T>(enemy, ("projectile", shot));
        enemy.AddComponent<EnemyHealth>().ItemPickup = pickup;
        return enemy;
    }

    static Text Label(string name, string text, string tag = "Untagged", Transform parent = null)
    {
        Text label = Make(name, parent, tag: tag).AddComponent<Text>();
        label.text = text;
        return label;
    }

    static Button Button(string name, Action onClick, Transform parent = null)
    {
        GameObject go = Make(name, parent);
        Button button = go.AddComponent<Button>();
        // The image sits on the button's own object; the music button swaps its sprite.
        button.image = go.AddComponent<Image>();
        button.onClick.AddListener(onClick);
        return button;
    }

    /// <summary>Sets inspector values, private serialized fields too, as the engine's loader does.</summary>
    static T Add<T>(GameObject go, params (string field, object value)[] values) where T : Component, new()
    {
        // GetField searches T, public or private, but not private fields of base classes. A name
        // it does not find gives null, and SetValue then throws.
        T c = go.AddComponent<T>();
        foreach (var (field, value) in values)
            typeof(T).GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(c, value);
        return c;
    }
}
