// Stand-in for Unity's built-in components and assets (UnityEngine); nothing is drawn or heard.
namespace UnityEngine
{
    public sealed class AudioClip : Object
    {
        // (host) A named clip with no sound in it.
        public AudioClip(string name) => this.name = name;
    }

    /// <summary>
    /// Keeps each one-shot in oneShots for the host.
    /// </summary>
    public sealed class AudioSource : Behaviour
    {
        public AudioClip clip;
        public readonly List<(AudioClip clip, float volume)> oneShots = new();

        public bool isPlaying { get; private set; }

        public void Play() => isPlaying = true;
        public void Stop() => isPlaying = false;
        public void PlayOneShot(AudioClip clip, float volumeScale = 1) => oneShots.Add((clip, volumeScale));
    }

    public sealed class Light : Behaviour
    {
        public float intensity = 1;
    }

    public record struct Keyframe(float time, float value);

    public sealed class AnimationCurve
    {
        readonly Keyframe[] keys;

        public AnimationCurve(params Keyframe[] keys) => this.keys = keys;

        public float Evaluate(float time)
        {
            if (time <= keys[0].time)
            {
                return keys[0].value;
            }
            for (var i = 1; i < keys.Length; i++)
            {
                if (time <= keys[i].time)
                {
                    var (a, b) = (keys[i - 1], keys[i]);
                    return a.value + (b.value - a.value) * (time - a.time) / (b.time - a.time);
                }
            }
            return keys[^1].value;
        }
    }

    public sealed class Material : Object
    {
        public Color color = Color.white;
        public Texture mainTexture;

        internal Material Copy() => (Material)MemberwiseClone();
    }

    public sealed class MeshRenderer : Component
    {
        public Material sharedMaterial;
        bool ownMaterial;

        public Material material
        {
            get
            {
                if (!ownMaterial)
                {
                    sharedMaterial = sharedMaterial.Copy();
                    ownMaterial = true;
                }
                return sharedMaterial;
            }
        }
    }

    public sealed class MeshFilter : Component
    {
        public Mesh sharedMesh;
    }

    public sealed class Mesh : Object
    {
        public Vector3[] vertices = { };
        public int[] triangles;
        public Vector2[] uv;
        public Vector3[] normals;

        public Bounds bounds => new Bounds { min = new Vector3(vertices.Min(v => v.x), vertices.Min(v => v.y), vertices.Min(v => v.z)) };

        internal static Mesh Cube()
        {
            var axes = new[] { Vector3.right, Vector3.up, Vector3.forward };
            var mesh = new Mesh { vertices = new Vector3[24], normals = new Vector3[24], uv = new Vector2[24], triangles = new int[36] };
            for (var i = 0; i < 24; i++)
            {
                var (face, s, t) = (i / 4, i % 4 is 1 or 2 ? 1 : 0, i % 4 / 2);
                mesh.normals[i] = axes[face % 3] * (face < 3 ? 1 : -1);
                mesh.vertices[i] = mesh.normals[i] * 0.5f + axes[(face + 1) % 3] * (s - 0.5f) + axes[(face + 2) % 3] * (t - 0.5f);
                mesh.uv[i] = new Vector2(s, t);
            }
            for (var i = 0; i < 36; i++)
            {
                mesh.triangles[i] = i / 6 * 4 + new[] { 0, 1, 2, 0, 2, 3 }[i % 6];
            }
            return mesh;
        }
    }

    public class Texture : Object
    {
    }

    public sealed class Texture2D : Texture
    {
        readonly int width, height;
        readonly Color[] pixels;

        public Texture2D(int width, int height)
        {
            (this.width, this.height) = (width, height);
            pixels = new Color[width * height];
        }

        public void SetPixel(int x, int y, Color color) => pixels[y * width + x] = color;

        // Bilinear between the four nearest pixel centres, clamped at the edges.
        public Color GetPixelBilinear(float u, float v)
        {
            var (x, y) = (u * width - 0.5f, v * height - 0.5f);
            var (x0, y0) = ((int)MathF.Floor(x), (int)MathF.Floor(y));
            Color Pixel(int i, int j) => pixels[Math.Clamp(j, 0, height - 1) * width + Math.Clamp(i, 0, width - 1)];
            return Color.Lerp(
                Color.Lerp(Pixel(x0, y0), Pixel(x0 + 1, y0), x - x0),
                Color.Lerp(Pixel(x0, y0 + 1), Pixel(x0 + 1, y0 + 1), x - x0),
                y - y0);
        }
    }

    public sealed class ParticleSystem : Component
    {
        Particle[] particles = { };
        bool emitting = true;
        float rate = 10;

        public EmissionModule emission => new EmissionModule { system = this };

        public void SetParticles(Particle[] source, int size) => particles = source.Take(size).ToArray();

        public int GetParticles(Particle[] target)
        {
            particles.CopyTo(target, 0);
            return particles.Length;
        }

        public struct EmissionModule
        {
            internal ParticleSystem system;

            public bool enabled
            {
                get => system.emitting;
                set => system.emitting = value;
            }

            public MinMaxCurve rateOverTime
            {
                get => system.rate;
                set => system.rate = value.constant;
            }
        }

        public struct MinMaxCurve
        {
            public float constant;

            public static implicit operator MinMaxCurve(float constant) => new MinMaxCurve { constant = constant };
        }

        public struct Particle
        {
            public Vector3 position, rotation3D, startSize3D;
            public float remainingLifetime, startSize;
            public Color startColor;
        }
    }
}
