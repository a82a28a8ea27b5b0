// A stand-in for the Unity engine (not the engine): vectors, rotations and numbers, only as far as
// the game scripts and the example use them. Left-handed axes, y up, angles in degrees.
using System;

namespace UnityEngine
{
    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        public static Vector3 up => new Vector3(0, 1, 0);
        public static Vector3 down => new Vector3(0, -1, 0);
        public static Vector3 forward => new Vector3(0, 0, 1);
        public float magnitude => Mathf.Sqrt(x * x + y * y + z * z);
        /// <summary>
        /// Only an exactly zero vector comes back as is; Unity returns a zero vector for any
        /// magnitude under a small threshold.
        /// </summary>
        public Vector3 normalized => magnitude == 0 ? this : this * (1 / magnitude);
        public static float Distance(Vector3 a, Vector3 b) => (a - b).magnitude;
        public static Vector3 Lerp(Vector3 a, Vector3 b, float t) => a + (b - a) * Math.Clamp(t, 0, 1);
        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator -(Vector3 a) => a * -1;
        public static Vector3 operator *(Vector3 a, float f) => new Vector3(a.x * f, a.y * f, a.z * f);
        public static Vector3 operator *(float f, Vector3 a) => a * f;
        internal static Vector3 Cross(Vector3 a, Vector3 b) => new Vector3(a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x);
        public override string ToString() => $"({x:F1}, {y:F1}, {z:F1})";
    }

    public struct Quaternion
    {
        public float x, y, z, w;
        Quaternion(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }
        public static Quaternion identity => new Quaternion(0, 0, 0, 1);

        internal static Quaternion AngleAxis(float degrees, Vector3 axis)
        {
            var a = axis.normalized * (float)Math.Sin(degrees * Math.PI / 360);
            return new Quaternion(a.x, a.y, a.z, (float)Math.Cos(degrees * Math.PI / 360));
        }

        // Turns about z, then x, then y.
        public static Quaternion Euler(Vector3 e) =>
            AngleAxis(e.y, Vector3.up) * AngleAxis(e.x, new Vector3(1, 0, 0)) * AngleAxis(e.z, Vector3.forward);

        public static Quaternion operator *(Quaternion a, Quaternion b) => new Quaternion(
            a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
            a.w * b.y - a.x * b.z + a.y * b.w + a.z * b.x,
            a.w * b.z + a.x * b.y - a.y * b.x + a.z * b.w,
            a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);

        internal Vector3 Apply(Vector3 v)
        {
            var u = new Vector3(x, y, z);
            var t = Vector3.Cross(u, v) * 2;
            return v + t * w + Vector3.Cross(u, t);
        }

        // The Euler angles, each in [0, 360), read back from where forward, right and up point.
        internal Vector3 eulerAngles
        {
            get
            {
                Vector3 f = Apply(Vector3.forward), r = Apply(new Vector3(1, 0, 0)), u = Apply(Vector3.up);
                return new Vector3(Degrees(Math.Asin(Math.Clamp(-f.y, -1, 1))), Degrees(Math.Atan2(f.x, f.z)), Degrees(Math.Atan2(r.y, u.y)));
            }
        }

        static float Degrees(double radians)
        {
            var d = (float)((radians * 180 / Math.PI % 360 + 360) % 360);
            return d >= 360 ? 0 : d;
        }
    }

    public static class Mathf
    {
        public const float PI = (float)Math.PI;
        public static float Sqrt(float f) => (float)Math.Sqrt(f);
        public static float Sin(float f) => (float)Math.Sin(f);
        public static float Cos(float f) => (float)Math.Cos(f);
        public static float Abs(float f) => Math.Abs(f);
        public static float Max(float a, float b) => Math.Max(a, b);
        public static float Min(float a, float b) => Math.Min(a, b);
    }

    public static class Random
    {
        static System.Random source = new System.Random();
        /// <summary>
        /// Can give 0 but never 1, since NextDouble stays below 1; Unity's Random.value can return
        /// 1.
        /// </summary>
        public static float value => (float)source.NextDouble();
        public static void InitState(int seed) => source = new System.Random(seed);
    }

    public struct Color
    {
        public float r, g, b, a;
        public static Color red => new Color { r = 1, a = 1 };
    }
}
