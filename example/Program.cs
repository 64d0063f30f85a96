// Does Unity's part for the game, as its player, scenes, prefabs and Inspector would: registers the levels,
// builds the prefabs, sets the scripts' [SerializeField] fields, and runs frames from standard input.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using HurtLogic;
using HurtLogic.EditorComponents;
using UnityEngine;

public static class Program
{
    public static void Main(string[] args)
    {
        // The first argument names the level to load, "Start" when none is given; a name not in
        // Engine.Levels makes FindIndex give −1, and Engine.LoadLevel's Levels[index] then throws.
        Start(args.Length > 0 ? args[0] : "Start");

        string line;
        // Each line of standard input is one command, and the loop ends when input does.
        while ((line = Console.ReadLine()) != null)
        {
            // Write rather than WriteLine, because Status already ends each of its lines through
            // AppendLine and an empty answer should print nothing.
            Console.Write(Run(line));
        }
    }

    // Registers the levels in Unity's build order, then loads the named one. The prefabs are made before any
    // level loads, so that no scene holds them.
    public static void Start(string level)
    {
        // The F2 numbers in Status and float.Parse in Run both use the current culture, so pinning
        // it to the invariant one keeps "0.02" from reading or printing as "0,02".
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        GameObject player = Player();
        // The radii size each enemy's Body collider in scene units; the Brute keeps a hidden
        // HurtGraphic, the Panda a hidden DeadGraphic, and the Boss none.
        GameObject brute = Enemy<BruteScript>(0.16f, "HurtGraphic");
        GameObject panda = Enemy<PandaScript>(0.12f, "DeadGraphic");
        GameObject boss = Enemy<BossScript>(0.32f, null);

        // The list's order is the build index that Application.loadedLevel holds: Start is 0, Game
        // 1, Editor 2. Each load of Game reuses the four prefabs made above.
        Engine.Levels = new List<KeyValuePair<string, Action>>
        {
            new KeyValuePair<string, Action>("Start", () => new GameObject("PressStart").AddComponent<PressStartScript>()),
            new KeyValuePair<string, Action>("Game", () => Game(player, brute, panda, boss)),
            new KeyValuePair<string, Action>("Editor", Editor),
        };
        Engine.LoadLevel(Engine.Levels.FindIndex(l => l.Key == level));
    }

    static void Game(GameObject player, GameObject brute, GameObject panda, GameObject boss)
    {
        // Fill gives the world its Material and sound fields first, and the prefab fields are then
        // set by reflection, as the Inspector would set them; a misspelt name makes Field give
        // null, and SetValue then throws.
        WorldScript world = Fill(new GameObject("World").AddComponent<WorldScript>());
        Field(world, "PlayerPrefab").SetValue(world, player);
        Field(world, "BrutePrefab").SetValue(world, brute);
        Field(world, "PandaPrefab").SetValue(world, panda);
        Field(world, "BossPrefab").SetValue(world, boss);

        CameraScript camera = new GameObject("Camera").AddComponent<CameraScript>();
        // The tint sits 0.1 along the camera's local z, and its material is assigned rather than
        // read, so the renderer shares the RedTint material whose colour Status reports.
        GameObject redTint = Child(camera.gameObject, "RedTintScreen", new Vector3(0, 0, 0.1f));
        redTint.AddComponent<Renderer>().material = new Material { name = "RedTint" };
        Field(camera, "World").SetValue(camera, world);
        Field(camera, "RedTintScreen").SetValue(camera, redTint);
    }

    // Lays out the level file's collision objects and spawn points with the editor's components, and
    // EditorMainScript to export them.
    static void Editor()
    {
        LevelGeometry geometry = new LevelGeometry();
        List<LevelSpawnPoint> spawnPoints = new List<LevelSpawnPoint>();
        LevelFile.Import(ref geometry, ref spawnPoints);

        new GameObject("EditorMain").AddComponent<EditorMainScript>();
        foreach (CollisionObject collisionObject in geometry.CollisionObjects)
        {
            GameObject collection = new GameObject("CollisionObjectCollection");
            collection.AddComponent<CollisionObjectCollection>();
            // Level coordinates are hundredths of a scene unit, with level Y on scene z: a point
            // at (-400, 400) becomes (-4, 0, 4).
            foreach (PointF point in collisionObject.Points)
                Child(collection, "Point", new Vector3(point.X * 0.01f, 0, point.Y * 0.01f));
        }

        GameObject spawnPointCollection = new GameObject("SpawnPointCollection");
        spawnPointCollection.AddComponent<SpawnPointCollection>();
        foreach (LevelSpawnPoint point in spawnPoints)
        {
            GameObject spawnPoint = Child(spawnPointCollection, point.Type.ToString(), new Vector3(point.Position.X * 0.01f, 0, point.Position.Y * 0.01f));
            // Level rotation is in radians and turns about Vector3.down, so a rotation of 1
            // becomes about 57.3 degrees.
            spawnPoint.transform.rotation = Quaternion.AngleAxis(point.Rotation * 180 / (float)Math.PI, Vector3.down);
            spawnPoint.AddComponent<SpawnPoint>().Type = point.Type;
            spawnPoint.AddComponent<CharacterScript>();
        }
    }

    static GameObject Player()
    {
        GameObject player = new GameObject("Player");
        PlayerScript script = player.AddComponent<PlayerScript>();
        player.AddComponent<CharacterScript>();
        // W walks the player along −forward, so it faces −z, which puts its left hand at +x and
        // its right hand at −x.
        Field(script, "FistLeft").SetValue(script, Fist(player, "FistLeft", 0.08f));
        Field(script, "FistRight").SetValue(script, Fist(player, "FistRight", -0.08f));
        return player;
    }

    // A fist ahead of the player, where W walks it: along its transform's −forward.
    static FistScript Fist(GameObject player, string name, float x)
    {
        // The fist sits 0.12 ahead on −z. Because it is a trigger, Engine.Frame sends
        // OnTriggerEnter once the two centres are closer than the summed radii, for example 0.05 +
        // 0.12 = 0.17 against a Panda's Body.
        GameObject fist = Child(player, name, new Vector3(x, 0, -0.12f));
        SphereCollider collider = fist.AddComponent<SphereCollider>();
        collider.isTrigger = true;
        collider.radius = 0.05f;
        return fist.AddComponent<FistScript>();
    }

    // An enemy: its script, a Body that the fists hit, its Graphic and maybe a hidden second one, and a voice.
    static GameObject Enemy<T>(float radius, string hiddenGraphic) where T : MonoBehaviour, new()
    {
        GameObject enemy = new GameObject(typeof(T).Name);
        // Fill must run before Graphic, which reads the material field that Fill sets.
        T script = Fill(enemy.AddComponent<T>());
        Field(script, "AudioSource").SetValue(script, enemy.AddComponent<AudioSource>());

        GameObject body = Child(enemy, "Body", new Vector3(0, 0, 0));
        body.tag = "Body";
        body.AddComponent<SphereCollider>().radius = radius;

        Graphic(script, "Graphic", "NormalTexture");
        // The hidden graphic's material field is found by swapping "Graphic" for "Texture", so
        // DeadGraphic takes DeadTexture and HurtGraphic takes HurtTexture.
        if (hiddenGraphic != null) Graphic(script, hiddenGraphic, hiddenGraphic.Replace("Graphic", "Texture")).SetActive(false);
        return enemy;
    }

    static GameObject Graphic(MonoBehaviour script, string name, string material)
    {
        GameObject graphic = Child(script.gameObject, name, new Vector3(0, 0, 0));
        // The setter shares the script's material with the renderer, and the script's field of the
        // same name as the child then points at that child.
        graphic.AddComponent<Renderer>().material = (Material)Field(script, material).GetValue(script);
        Field(script, name).SetValue(script, graphic);
        return graphic;
    }

    static GameObject Child(GameObject parent, string name, Vector3 position)
    {
        GameObject child = new GameObject(name);
        child.transform.parent = parent.transform;
        child.transform.localPosition = position;
        return child;
    }

    static FieldInfo Field(object script, string name)
    {
        // A missing field gives null rather than throwing, and Status relies on this through ?. to
        // pass over behaviours that have no Enemy field.
        return script.GetType().GetField(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
    }

    // Blank placeholders for the art and sounds: each Material and AudioClip list named after the field it fills.
    static T Fill<T>(T script)
    {
        // Fields are taken from T, not from the object's runtime type, and only fields of exactly
        // Material or List<AudioClip> are filled. A sound list gets one clip named after its
        // field, so a hit prints a line such as "sound HitPandaSounds".
        foreach (FieldInfo field in typeof(T).GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
        {
            if (field.FieldType == typeof(Material)) field.SetValue(script, new Material { name = field.Name });
            if (field.FieldType == typeof(List<AudioClip>)) field.SetValue(script, new List<AudioClip> { new AudioClip { name = field.Name } });
        }

        return script;
    }

    // "N [keys…] [mouse=X]" runs N frames with those keys held and Mouse X at X, then tells the status;
    // "gizmos" draws every behaviour's gizmos, as the editor's Scene view does.
    public static string Run(string line)
    {
        string[] words = line.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0) return "";

        if (words[0] == "gizmos")
        {
            // The loop walks a snapshot, because a list that changes inside its own foreach would
            // throw.
            foreach (MonoBehaviour behaviour in Engine.Behaviours.ToArray())
                Engine.Send(behaviour, "OnDrawGizmos");
            return "";
        }

        List<KeyCode> keys = new List<KeyCode>();
        float mouseX = 0;
        foreach (string word in words.Skip(1))
        {
            // Each word after the count is a key name, matched to KeyCode ignoring case, so
            // "space" gives Space; an unknown name throws.
            if (word.StartsWith("mouse=")) mouseX = float.Parse(word.Substring(6));
            else keys.Add((KeyCode)Enum.Parse(typeof(KeyCode), word, true));
        }

        // The keys stay held through all N frames of 0.02 s each, and Input compares every frame
        // with the one before it. A key therefore goes down only on the first frame of the first
        // line that holds it: "2 Q" followed by "20 Q S" presses Q once. A count of 0 or less runs
        // no frame but still returns the status.
        for (int i = int.Parse(words[0]); i > 0; i--)
            Engine.Frame(0.02f, keys, mouseX);

        return Status();
    }

    static string Status()
    {
        StringBuilder status = new StringBuilder();
        status.AppendLine("level " + Engine.Levels[Application.loadedLevel].Key);

        WorldScript world = Engine.Behaviours.OfType<WorldScript>().FirstOrDefault();
        CameraScript camera = Engine.Behaviours.OfType<CameraScript>().FirstOrDefault();
        // Until the world script has its World, the status holds the level line alone.
        if (world == null || world.World == null) return status.ToString();

        HurtLogic.Player player = world.World.Player;
        status.AppendLine($"player {player.Position.X:F2} {player.Position.Y:F2} rotation {player.Rotation:F2} damage {player.DamangeTaken}/{player.DamangeLimit}");
        // The tint is read from sharedMaterial, because reading material would swap a copy into
        // the renderer.
        status.AppendLine($"camera {camera.transform.position} tint {((GameObject)Field(camera, "RedTintScreen").GetValue(camera)).renderer.sharedMaterial.color}");

        foreach (MonoBehaviour script in Engine.Behaviours)
        {
            // Only behaviours with a field named Enemy that holds a HurtLogic.Enemy get a line.
            HurtLogic.Enemy enemy = Field(script, "Enemy")?.GetValue(script) as HurtLogic.Enemy;
            if (enemy == null) continue;

            // This picks the first renderer on an active object, searching depth first. The enemy
            // and its Body have no renderer, so the result is Graphic while that is shown, and the
            // other graphic only once Graphic is hidden; if none is active, First throws.
            GameObject graphic = script.GetComponentsInChildren<Renderer>().First(r => r.gameObject.activeSelf).gameObject;
            status.AppendLine($"{enemy.Type} {enemy.Position.X:F2} {enemy.Position.Y:F2} {enemy.StateMachine.CurrentState?.GetType().Name} sees {HurtLogic.Enemy.IsSeeingPlayer(enemy, world.World)} graphic {graphic.name} {graphic.renderer.sharedMaterial.name}");
        }

        return status.ToString();
    }
}
