// Stand-in for Unity's math types (UnityEngine), not the engine: Vector3, Quaternion, Mathf and Color
// with the members the scripts call. Rotations use System.Numerics, with Unity's Euler order
// (z, then x, then y).
using System;

namespace UnityEngine
{
    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public static Vector3 up => new Vector3(0, 1, 0);
        public static Vector3 down => new Vector3(0, -1, 0);
        /// <summary>
        /// Any axis other than 0 or 1 reads z; Unity throws for an index outside 0 to 2.
        /// </summary>
        public float this[int axis] => axis == 0 ? x : axis == 1 ? y : z;
        public float magnitude => (float)Math.Sqrt(x * x + y * y + z * z);
        /// <summary>
        /// A zero vector divides by zero into NaN components; Unity returns the zero vector when
        /// the magnitude is that small.
        /// </summary>
        public Vector3 normalized => this / magnitude;

        public static float Distance(Vector3 a, Vector3 b) => (a - b).magnitude;
        public static Vector3 Scale(Vector3 a, Vector3 b) => new Vector3(a.x * b.x, a.y * b.y, a.z * b.z);
        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator -(Vector3 a) => new Vector3(-a.x, -a.y, -a.z);
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
        public static Vector3 operator /(Vector3 a, float d) => new Vector3(a.x / d, a.y / d, a.z / d);
        /// <summary>
        /// Compares exactly; Unity's == counts vectors as equal when they are within about 1e-5 of
        /// each other.
        /// </summary>
        public static bool operator ==(Vector3 a, Vector3 b) => a.x == b.x && a.y == b.y && a.z == b.z;
        public static bool operator !=(Vector3 a, Vector3 b) => !(a == b);
        public override bool Equals(object other) => other is Vector3 v && this == v;
        public override int GetHashCode() => (x, y, z).GetHashCode();
        public override string ToString() => FormattableString.Invariant($"({x:F2}, {y:F2}, {z:F2})");
    }

    public struct Quaternion
    {
        System.Numerics.Quaternion value;

        Quaternion(System.Numerics.Quaternion value)
        {
            this.value = value;
        }

        public static Quaternion identity => new Quaternion(System.Numerics.Quaternion.Identity);

        public static Quaternion LookRotation(Vector3 forward) => new Quaternion(System.Numerics.Quaternion.CreateFromYawPitchRoll(
            (float)Math.Atan2(forward.x, forward.z), (float)Math.Atan2(-forward.y, Math.Sqrt(forward.x * forward.x + forward.z * forward.z)), 0));

        public static float Angle(Quaternion a, Quaternion b) =>
            (float)(2 * Math.Acos(Math.Min(Math.Abs(System.Numerics.Quaternion.Dot(a.value, b.value)), 1f)) * 180 / Math.PI);

        public static Quaternion Lerp(Quaternion a, Quaternion b, float t) => new Quaternion(System.Numerics.Quaternion.Lerp(a.value, b.value, Math.Clamp(t, 0f, 1f)));
        public static Quaternion Inverse(Quaternion rotation) => new Quaternion(System.Numerics.Quaternion.Inverse(rotation.value));
        public static Quaternion operator *(Quaternion a, Quaternion b) => new Quaternion(a.value * b.value);

        public static Vector3 operator *(Quaternion rotation, Vector3 point)
        {
            System.Numerics.Vector3 rotated = System.Numerics.Vector3.Transform(new System.Numerics.Vector3(point.x, point.y, point.z), rotation.value);
            return new Vector3(rotated.X, rotated.Y, rotated.Z);
        }

        public Vector3 eulerAngles
        {
            get
            {
                Vector3 forward = this * new Vector3(0, 0, 1), right = this * new Vector3(1, 0, 0), up = this * Vector3.up;
                return new Vector3(Degrees(Math.Asin(Math.Clamp(-forward.y, -1f, 1f))), Degrees(Math.Atan2(forward.x, forward.z)), Degrees(Math.Atan2(right.y, up.y)));
            }
        }

        static float Degrees(double radians) => (float)((radians * 180 / Math.PI + 360) % 360);
    }

    public static class Mathf
    {
        public const float PI = (float)Math.PI;
        public static float Cos(float f) => (float)Math.Cos(f);
        public static float Sin(float f) => (float)Math.Sin(f);
        public static float Sqrt(float f) => (float)Math.Sqrt(f);
        public static float Pow(float f, float p) => (float)Math.Pow(f, p);
        public static int FloorToInt(float f) => (int)Math.Floor(f);
    }

    public struct Color
    {
        public float r, g, b, a;

        public Color(float r, float g, float b, float a = 1)
        {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }

        public static Color white => new Color(1, 1, 1);
        public static Color yellow => new Color(1, 0.92f, 0.016f);
    }
}
