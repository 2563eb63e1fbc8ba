// Stand-in for Unity's value types (UnityEngine): vectors, rotations, colours, Mathf, Random.
using N = System.Numerics;

namespace UnityEngine
{
    public record struct Vector3(float x, float y, float z)
    {
        public static Vector3 zero => new(0, 0, 0);
        public static Vector3 one => new(1, 1, 1);
        public static Vector3 up => new(0, 1, 0);
        public static Vector3 down => new(0, -1, 0);
        public static Vector3 right => new(1, 0, 0);
        public static Vector3 forward => new(0, 0, 1);

        public float sqrMagnitude => x * x + y * y + z * z;
        public float magnitude => MathF.Sqrt(sqrMagnitude);
        public Vector3 normalized => magnitude > 1e-5f ? this / magnitude : zero;

        public static Vector3 operator +(Vector3 a, Vector3 b) => new(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator -(Vector3 a) => new(-a.x, -a.y, -a.z);
        public static Vector3 operator *(Vector3 a, float d) => new(a.x * d, a.y * d, a.z * d);
        public static Vector3 operator *(float d, Vector3 a) => a * d;
        public static Vector3 operator /(Vector3 a, float d) => new(a.x / d, a.y / d, a.z / d);

        public static float Dot(Vector3 a, Vector3 b) => a.x * b.x + a.y * b.y + a.z * b.z;
        public static Vector3 Scale(Vector3 a, Vector3 b) => new(a.x * b.x, a.y * b.y, a.z * b.z);

        // A critically damped spring toward target that settles in about smoothTime.
        public static Vector3 SmoothDamp(Vector3 current, Vector3 target, ref Vector3 currentVelocity, float smoothTime)
        {
            var omega = 2 / smoothTime;
            var decay = MathF.Exp(-omega * Time.deltaTime);
            var change = current - target;
            var temp = (currentVelocity + change * omega) * Time.deltaTime;
            currentVelocity = (currentVelocity - temp * omega) * decay;
            return target + (change + temp) * decay;
        }

        public override string ToString() => $"({x:F2}, {y:F2}, {z:F2})";

        internal N.Vector3 N => new(x, y, z);
    }

    public record struct Vector2(float x, float y)
    {
        public static Vector2 operator +(Vector2 a, Vector2 b) => new(a.x + b.x, a.y + b.y);
        public static Vector2 operator *(Vector2 a, float d) => new(a.x * d, a.y * d);
        public static Vector2 operator /(Vector2 a, float d) => new(a.x / d, a.y / d);
    }

    public struct Vector3Int
    {
        public int x, y, z;

        public static Vector3Int FloorToInt(Vector3 v) =>
            new() { x = (int)MathF.Floor(v.x), y = (int)MathF.Floor(v.y), z = (int)MathF.Floor(v.z) };

        public static implicit operator Vector3(Vector3Int v) => new Vector3(v.x, v.y, v.z);
    }

    /// <summary>
    /// A rotation; Euler angles are in degrees and applied about Z, then X, then Y.
    /// </summary>
    public struct Quaternion
    {
        const float Radians = MathF.PI / 180;

        N.Quaternion q;

        Quaternion(N.Quaternion q) => this.q = q;

        public static Quaternion identity => new(N.Quaternion.Identity);

        public static Quaternion Euler(float x, float y, float z) =>
            new(N.Quaternion.CreateFromYawPitchRoll(y * Radians, x * Radians, z * Radians));

        public static Quaternion AngleAxis(float angle, Vector3 axis) =>
            new(N.Quaternion.CreateFromAxisAngle(axis.normalized.N, angle * Radians));

        // World up stays up.
        public static Quaternion LookRotation(Vector3 forward)
        {
            var f = forward.normalized;
            return Euler(-MathF.Asin(f.y) / Radians, MathF.Atan2(f.x, f.z) / Radians, 0);
        }

        public static Quaternion Inverse(Quaternion rotation) => new(N.Quaternion.Inverse(rotation.q));
        public static Quaternion Slerp(Quaternion a, Quaternion b, float t) => new(N.Quaternion.Slerp(a.q, b.q, t));

        public Vector3 eulerAngles
        {
            get
            {
                var f = this * Vector3.forward;
                var z = MathF.Atan2((this * Vector3.right).y, (this * Vector3.up).y);
                return new Vector3(Degrees(-MathF.Asin(Math.Clamp(f.y, -1, 1))), Degrees(MathF.Atan2(f.x, f.z)), Degrees(z));
            }
        }

        static float Degrees(float radians) => (radians / Radians % 360 + 360) % 360;

        public static Quaternion operator *(Quaternion a, Quaternion b) => new(a.q * b.q);

        public static Vector3 operator *(Quaternion rotation, Vector3 point)
        {
            var v = N.Vector3.Transform(point.N, rotation.q);
            return new Vector3(v.X, v.Y, v.Z);
        }
    }

    public struct Matrix4x4
    {
        Vector3 translation, scale;
        Quaternion rotation;

        public static Matrix4x4 TRS(Vector3 pos, Quaternion q, Vector3 s) => new Matrix4x4 { translation = pos, rotation = q, scale = s };

        public Vector3 MultiplyPoint3x4(Vector3 point) => translation + rotation * Vector3.Scale(scale, point);
    }

    public record struct Color(float r, float g, float b, float a = 1)
    {
        public static Color red => new(1, 0, 0);
        public static Color white => new(1, 1, 1);

        public static Color Lerp(Color a, Color b, float t)
        {
            t = Math.Clamp(t, 0, 1);
            return new(a.r + (b.r - a.r) * t, a.g + (b.g - a.g) * t, a.b + (b.b - a.b) * t, a.a + (b.a - a.a) * t);
        }
    }

    public static class Mathf
    {
        public static float Min(float a, float b) => MathF.Min(a, b);
    }

    public record struct Ray(Vector3 origin, Vector3 direction);

    /// <summary>
    /// An axis-aligned box; only its lowest corner is asked for.
    /// </summary>
    public struct Bounds
    {
        public Vector3 min;
    }

    public struct LayerMask
    {
        public int value;

        public static implicit operator LayerMask(int value) => new LayerMask { value = value };
    }

    public static class Random
    {
        static System.Random generator = new();

        public static void InitState(int seed) => generator = new System.Random(seed);

        public static float value => Range(0f, 1f);

        public static float Range(float minInclusive, float maxInclusive) =>
            minInclusive + (maxInclusive - minInclusive) * (float)(generator.Next() / (double)(int.MaxValue - 1));

        public static int Range(int minInclusive, int maxExclusive) =>
            maxExclusive > minInclusive ? generator.Next(minInclusive, maxExclusive) : minInclusive;

        public static Vector2 insideUnitCircle
        {
            get
            {
                var angle = Range(0, 2 * MathF.PI);
                var radius = MathF.Sqrt(value);
                return new Vector2(MathF.Cos(angle) * radius, MathF.Sin(angle) * radius);
            }
        }

        public static Vector3 insideUnitSphere
        {
            get
            {
                var point = new Vector3(Range(-1f, 1f), Range(-1f, 1f), Range(-1f, 1f));
                return point.sqrMagnitude <= 1 ? point : insideUnitSphere;
            }
        }
    }
}
