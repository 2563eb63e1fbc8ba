/*
 * Keeps exactly size cube children, adopting existing children at Awake and creating the rest from
 * the prefab. GetCube hands them out round-robin, activating one with a given collider size and
 * recording its color and size. In play mode, Update copies every active cube's pose, size and
 * color into the particle system each frame so the particles draw the cubes. In edit mode,
 * changing size adds or removes children at once.
 */
using System.Collections.Generic;
using UnityEngine;

[ExecuteInEditMode]
public class CubePool : MonoBehaviour
{
    private struct Cube
    {
        public GameObject obj;
        public Color color;
        public Vector3 size;
    }

    public GameObject cubePrefab;
    public static CubePool instance;

    public int size = 10;

    private Queue<Cube> pool = new Queue<Cube>();

    public ParticleSystem cubeParticleSystem;

    private ParticleSystem.Particle[] particles;

    void Awake()
    {
        instance = this;
        foreach (Transform t in transform)
        {
            pool.Enqueue(new Cube {obj = t.gameObject});
        }
    }

    public void Update()
    {
        while (transform.childCount > size)
        {
            var t = pool.Dequeue().obj.transform;
            t.parent = null;
            DestroyImmediate(t.gameObject);
        }

        while(transform.childCount < size)
        {
            var go = Instantiate(cubePrefab, transform);
            go.SetActive(false);
            pool.Enqueue(new Cube {obj = go});
        }

        if (Application.isPlaying)
        {
            if (particles == null || particles.Length != size)
            {
                particles = new ParticleSystem.Particle[size];
            }

            int ptr = 0;
            foreach (var cube in pool)
            {
                if (cube.obj.activeSelf)
                {
                    particles[ptr].position = cube.obj.transform.position;
                    particles[ptr].remainingLifetime = 1;
                    particles[ptr].rotation3D = cube.obj.transform.eulerAngles;
                    particles[ptr].startSize = 1;
                    particles[ptr].startSize3D = cube.size;
                    particles[ptr].startColor = cube.color;
                    ++ptr;

                }
            }

            cubeParticleSystem.SetParticles(particles, ptr);
        }
    }

    public GameObject GetCube(Vector3 size, Color color)
    {
        // Dequeue then re-enqueue rotates the queue, so the cube handed out least recently is
        // reused even if it is still active.
        var c = pool.Dequeue();
        c.size = size;
        c.color = color;
        // Cube is a struct, so the updated copy has to go back into the queue for Update to see
        // the new size and color.
        pool.Enqueue(c);

        c.obj.GetComponent<BoxCollider>().size = size;
        c.obj.SetActive(true);
        return c.obj;
    }
}
