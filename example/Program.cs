// The start: does the engine's part for a small level. It builds what the scene files would hold, then
// takes typed lines, SECONDS [NAME=VALUE ...], sets those inputs, runs that much time and reports.
using System;
using System.Globalization;
using System.Linq;
using TMPro;
using TMPro.Examples;
using UnityEngine;
using UnityEngine.SceneManagement;
using Object = UnityEngine.Object;

public static class Program
{
    const int LevelLayer = 8;

    static GameObject player;
    static TMP_Text dialog;

    public static void Main()
    {
        SceneManager.sceneLoaded += (scene, mode) => Build(scene.name);
        SceneManager.LoadScene("Title");
        Engine.Step();
        Report();
        for (var line = Console.ReadLine(); line != null; line = Console.ReadLine())
        {
            var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            var settings = words.Skip(1).Select(w => w.Split('=')).ToList();
            if (words.Length == 0 || !Number(words[0], out var seconds) || seconds < 0 || settings.Any(s => s.Length != 2 || !Number(s[1], out _)))
            {
                Console.WriteLine($"cannot read \"{line}\": expected SECONDS [NAME=VALUE ...]");
                continue;
            }
            settings.ForEach(s => Input.SetAxis(s[0], float.Parse(s[1], CultureInfo.InvariantCulture)));
            Engine.Run(seconds);
            Report();
        }
    }

    static bool Number(string text, out float value) => float.TryParse(text, CultureInfo.InvariantCulture, out value);

    static void Report()
    {
        var enemies = Object.FindObjectsOfType<EnemyAI>();
        Console.WriteLine($"t={Time.time:F2} scene={SceneManager.GetActiveScene().name} " +
            $"player={(player is null ? "-" : player ? player.transform.position : "destroyed")} " +
            $"enemies={enemies.Length} awake={enemies.Count(e => e.enabled)} beams={Object.FindObjectsOfType<LaserImpact>().Length} " +
            $"cubes={(CubePool.instance ? CubePool.instance.GetComponentsInChildren<Rigidbody>().Length : 0)} dialog=\"{(dialog ? dialog.text : "")}\"");
    }

    // The stand-in of the scene files; "Win" and "GameOver" hold nothing.
    static void Build(string scene)
    {
        (player, dialog) = (null, null);
        if (scene == "Title")
        {
            var title = new GameObject("Title").AddComponent<ChangeWorldOnInput>();
            (title.input, title.world) = ("Submit", "Level");
        }
        else if (scene == "Level")
        {
            BuildLevel();
        }
    }

    static void BuildLevel()
    {
        Box("Ground", new Vector3(0, -0.5f, 10), new Vector3(20, 1, 40)).gameObject.layer = LevelLayer;
        Box("Wall", new Vector3(-4, 1, 10), new Vector3(1, 2, 20)).gameObject.layer = LevelLayer;
        var pool = new GameObject("CubePool").AddComponent<CubePool>();
        (pool.cubePrefab, pool.size, pool.cubeParticleSystem) = (Prefab(Body(Box("PoolCube", Vector3.zero, Vector3.one))).gameObject, 30, pool.gameObject.AddComponent<ParticleSystem>());
        new GameObject("Speaker").AddComponent<AudioSource>().gameObject.AddComponent<PlayAudioClip2D>();

        var dialogSystem = new GameObject("Dialog").AddComponent<DialogSystem>();
        dialog = dialogSystem.text = dialogSystem.gameObject.AddComponent<TextMeshProUGUI>();
        dialogSystem.gameObject.AddComponent<VertexShakeB>();
        dialogSystem.audioSource = dialogSystem.gameObject.AddComponent<AudioSource>();
        var dialogTrigger = Box("DialogZone", Vector3.up, new Vector3(4, 2, 4), true).gameObject.AddComponent<DialogTrigger>();
        (dialogTrigger.line, dialogTrigger.clip) = ("Shoot the blob, then drive on.", new AudioClip("voice"));

        player = Body(Box("Player", Vector3.zero, Vector3.one)).gameObject;
        (player.tag, player.GetComponent<BoxCollider>().center, player.GetComponent<Rigidbody>().drag) = ("Player", Vector3.up / 2, 2);
        player.AddComponent<AudioSource>();
        var health = player.AddComponent<Health>();
        (health.maxHealth, health.hurtSound, health.deathSound) = (3, new AudioClip("hurt"), new AudioClip("death"));
        var movement = player.AddComponent<PlayerMovement>();
        (movement.levelLayer, movement.acceleration, movement.angularAcceleration) = (1 << LevelLayer, 8, 4);
        player.AddComponent<GameOverOnDestroy>().scene = "GameOver";
        var beam = Prefab(Body(Box("Beam", Vector3.zero, Vector3.one * 0.2f, true)));
        beam.useGravity = false;
        beam.gameObject.AddComponent<LaserImpact>().destructionDelay = 0.2f;
        beam.gameObject.AddComponent<TimedDeath>().time = 1;
        var gun = Place(new GameObject("Gun"), player.transform, new Vector3(0, 0.5f, 0.6f)).AddComponent<LaserGun>();
        (gun.laserBeamPrefab, gun.sound) = (beam, new AudioClip("laser"));
        var sensor = Box("Sensor", new Vector3(0, 0.5f, 2), new Vector3(6, 2, 8), true, player.transform).gameObject;
        sensor.tag = "Player";
        sensor.AddComponent<EnemyTriggerer>();

        var blob = Box("Blob", new Vector3(0, 0, 8), Vector3.one);
        blob.center = Vector3.up / 2;
        Body(blob);
        var model = Place(GameObject.CreatePrimitive(PrimitiveType.Cube), blob.transform, Vector3.up / 2);
        model.transform.localScale = Vector3.one / 4;
        Object.DestroyImmediate(model.GetComponent<BoxCollider>());
        var mesh = model.GetComponent<MeshFilter>().sharedMesh;
        mesh.vertices = mesh.vertices.Select(v => v * 4).ToArray();
        var texture = new Texture2D(1, 1);
        texture.SetPixel(0, 0, new Color(0.2f, 0.8f, 0.3f));
        model.GetComponent<MeshRenderer>().sharedMaterial.mainTexture = texture;
        var blobHealth = blob.gameObject.AddComponent<Health>();
        (blobHealth.maxHealth, blobHealth.deathSound) = (3, new AudioClip("splat"));
        blob.gameObject.AddComponent<DamagePlayer>();
        blob.gameObject.AddComponent<AudioSource>();
        var blobMovement = blob.gameObject.AddComponent<BlobMovement>();
        (blobMovement.sound, blobMovement.enabled) = (new AudioClip("squelch"), false);

        new GameObject("Camera").AddComponent<Follow>().target = player.transform;
        Box("Goal", new Vector3(0, 1, 18), new Vector3(20, 2, 2), true).gameObject.AddComponent<GameWinOnTrigger>().delay = 1;
    }

    static BoxCollider Box(string name, Vector3 position, Vector3 size, bool trigger = false, Transform parent = null)
    {
        var box = Place(new GameObject(name), parent, position).AddComponent<BoxCollider>();
        (box.size, box.isTrigger) = (size, trigger);
        return box;
    }

    static Rigidbody Body(BoxCollider box) => box.gameObject.AddComponent<Rigidbody>();

    static GameObject Place(GameObject obj, Transform parent, Vector3 localPosition)
    {
        (obj.transform.parent, obj.transform.localPosition) = (parent, localPosition);
        return obj;
    }

    // Kept inactive, so that only its clones take part.
    static Rigidbody Prefab(Rigidbody body)
    {
        body.gameObject.SetActive(false);
        return body;
    }
}
