// The host's part that Unity's editor and player would do: builds the three scenes as the editor
// would have set them up, loads Main, plays the input script from standard input and prints the end.
using System;
using System.Globalization;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;

public static class Program
{
    /// <summary>
    /// Reads all of standard input before playing any step, then prints each object still in the
    /// scene and active at the end, with its position to two decimals.
    /// </summary>
    public static void Main()
    {
        Start();
        foreach (string line in Console.In.ReadToEnd().Split('\n'))
            Play(line);
        foreach (GameObject go in Engine.objects)
            if (go.activeSelf)
                Console.WriteLine($"{go.name} ({go.transform.position.x:0.00}, {go.transform.position.y:0.00})");
    }

    // Plays one step of input; a line it can't read is skipped.
    public static void Play(string line)
    {
        // Trim drops the carriage return that a Windows line ending leaves. An empty or unknown
        // line passes neither test below and plays nothing.
        string[] words = line.Trim().Split(' ');
        if (words[0] == "click")
        {
            // The mouse release is held for exactly one frame, so GetMouseButtonUp(0) is true in
            // that frame only.
            Input.held.Add("mouse0up");
            Engine.Frame();
            Input.held.Clear();
        }
        else if (words.Length == 2 && Array.IndexOf(new[] { "left", "right", "up", "down", "wait" }, words[0]) >= 0
            && float.TryParse(words[1], NumberStyles.Float, CultureInfo.InvariantCulture, out float seconds))
        {
            // The key stays held for the whole run. Run rounds the seconds to 60ths, so "down 0.5"
            // plays 30 frames and a negative time plays none.
            Input.held.Add(words[0]);
            Engine.Run(seconds);
            Input.held.Clear();
        }
    }

    // Registers the scenes and loads Main.
    public static void Start()
    {
        // These builders run inside Engine.Frame after the old scene's objects are cleared, so
        // each load builds a fresh set.
        SceneManager.scenes["Main"] = BuildMain;
        SceneManager.scenes["GameOver"] = () => Make("GameOverReset", 0, 0).AddComponent<GameOverReset>();
        SceneManager.scenes["Victory"] = () => Make("Victory", 0, 0).AddComponent<AnimateIn>();
        // LoadScene only records the name. This frame builds Main at its end, and the new scripts'
        // Start and Update first run in the following frame.
        SceneManager.LoadScene("Main");
        Engine.Frame();
    }

    static void BuildMain()
    {
        // Both bullets are kept out of the scene as prefabs, so neither moves, collides nor wakes.
        // Only the clones that the spawners make with Instantiate do.
        GameObject bullet = Bullet("Bullet");
        GameObject homingBullet = Bullet("HomingBullet");
        homingBullet.AddComponent<HomingBullet>();
        GameObject player = Make("Player", 0, -3);
        player.AddComponent<UndertaleHeartTest>();
        // With the bullets' radius of 0.1, a hit needs centres closer than 0.3.
        player.AddComponent<CircleCollider2D>().radius = 0.2f;
        Make("Music", 0, 0).AddComponent<AudioSource>();
        Make("FillBlackScreen", 0, 0).AddComponent<SpriteRenderer>().enabled = false;
        Make("JailCell", 0, 0).AddComponent<SpriteRenderer>();
        GameObject cyberJudge = Make("CyberJudge", 0, 4);
        cyberJudge.AddComponent<Animator>();
        cyberJudge.AddComponent<SpriteRenderer>();
        SuperTextMesh dialogue = Make("Dialogue", 0, 2).AddComponent<SuperTextMesh>();
        // Dialogue and syringe start inactive, so GameObject.Find misses them; the manager reaches
        // them through the references set below.
        dialogue.gameObject.SetActive(false);
        GameObject syringe = Make("Syringe", 0, 3);
        syringe.SetActive(false);
        // Each name must match a private field declared on GameManager, or GetField gives null and
        // the assignment throws. Nested Set calls return their component, so each spawner gets its
        // prefab before the manager gets the spawner.
        Set(Make("GameManager", 0, 0).AddComponent<GameManager>(),
            "HPDisplay", Make("HPDisplay", -5, 4.5f).AddComponent<SuperTextMesh>(),
            "Visor", Set(Make("Visor", 0, 3.5f).AddComponent<VisorBulletSpawner>(), "bulletPrefab", bullet),
            "Heart", Set(Make("Heart", 0, 3).AddComponent<HomingBulletSpawner>(), "homingBulletPrefab", homingBullet),
            "judgementOrb1", Orb("JudgementOrb1", -3, bullet),
            "judgementOrb2", Orb("JudgementOrb2", 3, bullet),
            "syringe", syringe,
            "bulletFlowerLeft", Flower("BulletFlowerLeft", -5, bullet),
            "bulletFlowerRight", Flower("BulletFlowerRight", 5, bullet),
            "prisonLevelDisplay", Make("PrisonLevel", 5, 4.5f).AddComponent<SuperTextMesh>(),
            "dialogue", dialogue,
            "cyberJudge", cyberJudge,
            "chargePrefix", new[] { "Aggravated", "Reckless" },
            "chargeSuffix", new[] { "loitering", "jaywalking" },
            "customCharge", new[] { "dodging the court", "being a heart" },
            "pixelArt", new Material { name = "PixelArt" },
            "psychedelic", new Material { name = "Psychedelic" },
            "endSound", new AudioClip { name = "End" },
            "helmetBreakSound", new AudioClip { name = "HelmetBreak" });
    }

    static GameObject Make(string name, float x, float y)
    {
        GameObject go = new GameObject(name);
        go.transform.position = new Vector3(x, y);
        return go;
    }

    static GameObject Bullet(string name)
    {
        GameObject prefab = new GameObject(name, true);
        prefab.AddComponent<Rigidbody2D>();
        prefab.AddComponent<CircleCollider2D>().radius = 0.1f;
        return prefab;
    }

    static JudgementOrb Orb(string name, float x, GameObject bullet)
    {
        // Hidden after setup, so GameObject.Find cannot see the orbs; they are reached by
        // reference or through Engine.objects.
        JudgementOrb orb = Set(Make(name, x, 2).AddComponent<JudgementOrb>(), "bulletPrefab", bullet);
        orb.gameObject.SetActive(false);
        return orb;
    }

    static BulletFlower Flower(string name, float x, GameObject bullet)
    {
        BulletFlower flower = Make(name, x, 0).AddComponent<BulletFlower>();
        flower.gameObject.AddComponent<AudioSource>();
        return Set(flower, "bulletPrefab", bullet);
    }

    // Fills serialized private fields, as the editor does: name, value, name, value...
    static T Set<T>(T target, params object[] fields)
    {
        // Pairs are read two at a time, so an odd count throws on the missing value.
        for (int i = 0; i < fields.Length; i += 2)
            typeof(T).GetField((string)fields[i], BindingFlags.Instance | BindingFlags.NonPublic).SetValue(target, fields[i + 1]);
        return target;
    }
}
