/*
 * Base for the scene tests: its constructor loads the Test scene and steps one frame before any
 * test code runs. The static helpers layer on one another: Box gives a positioned BoxCollider,
 * Body adds a gravity-free Rigidbody, and Beam and Pool build inactive templates from Body. Ground
 * puts its box on layer 8. Parallel execution is turned off for the assembly because tests share
 * the active scene, Input axes and Random state.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts from a fresh scene, no input and a seeded Random, and builds what a scene would hold.
/// </summary>
public abstract class SceneTest
{
    protected SceneTest()
    {
        SceneManager.LoadScene("Test");
        Input.ResetInputAxes();
        Random.InitState(1);
        // SceneManager.LoadScene completes on the next frame, so this step makes the Test scene
        // active before a test builds its objects.
        Engine.Step();
    }

    /// <summary>
    /// Compares vectors by their distance, so each component may be off as long as the total error
    /// stays within the tolerance.
    /// </summary>
    protected static void Near(Vector3 expected, Vector3 actual, float tolerance = 0.01f) =>
        Assert.True((expected - actual).magnitude <= tolerance, $"expected {expected}, got {actual}");

    protected static GameObject Box(Vector3 position, float size = 1, bool trigger = false)
    {
        var box = new GameObject("Box");
        box.transform.position = position;
        var collider = box.AddComponent<BoxCollider>();
        (collider.size, collider.isTrigger) = (Vector3.one * size, trigger);
        return box;
    }

    protected static Rigidbody Body(Vector3 position, float size = 1, bool trigger = false)
    {
        var body = Box(position, size, trigger).AddComponent<Rigidbody>();
        // With gravity off, a body stays where it is placed unless a test sets its velocity;
        // Vehicle turns gravity back on.
        body.useGravity = false;
        return body;
    }

    protected static GameObject Ground()
    {
        // This 20-unit box centred at y = -10 has its top face at y = 0.
        var ground = Box(new Vector3(0, -10, 0), 20);
        ground.layer = 8;
        return ground;
    }

    protected static GameObject Player(Vector3 position)
    {
        var player = new GameObject("Player") { tag = "Player" };
        player.transform.position = position;
        return player;
    }

    protected static GameObject Child(GameObject parent, Vector3 localPosition)
    {
        var child = new GameObject("Child");
        child.transform.parent = parent.transform;
        child.transform.localPosition = localPosition;
        return child;
    }

    // An inactive beam or fireball to clone: a small trigger body with LaserImpact.
    protected static Rigidbody Beam()
    {
        var beam = Body(Vector3.zero, 0.2f, true);
        beam.gameObject.AddComponent<LaserImpact>();
        // Kept inactive so it only acts as a template; Object.Instantiate clones it for a live
        // beam.
        beam.gameObject.SetActive(false);
        return beam;
    }

    // The audio source that PlayAudioClip2D plays through.
    protected static AudioSource Speaker()
    {
        var speaker = new GameObject("Speaker").AddComponent<AudioSource>();
        speaker.gameObject.AddComponent<PlayAudioClip2D>();
        return speaker;
    }

    protected static CubePool Pool(int size)
    {
        var cube = Body(Vector3.zero).gameObject;
        // Inactive for the same reason: the pool's copies are made from it.
        cube.SetActive(false);
        var pool = new GameObject("Pool").AddComponent<CubePool>();
        (pool.cubePrefab, pool.size, pool.cubeParticleSystem) = (cube, size, pool.gameObject.AddComponent<ParticleSystem>());
        return pool;
    }

    // A cube of one colour, its mesh scaled by meshScale.
    protected static GameObject Textured(Color color, float meshScale = 1)
    {
        var cube = GameObject.CreatePrimitive(PrimitiveType.Cube);
        var mesh = cube.GetComponent<MeshFilter>().sharedMesh;
        // Scaling the vertices resizes the mesh itself rather than the transform; a meshScale of 4
        // makes the cube span -2 to 2.
        mesh.vertices = System.Array.ConvertAll(mesh.vertices, v => v * meshScale);
        // A 1 x 1 texture samples the same colour at every UV.
        var texture = new Texture2D(1, 1);
        texture.SetPixel(0, 0, color);
        cube.GetComponent<MeshRenderer>().sharedMaterial.mainTexture = texture;
        return cube;
    }
}
