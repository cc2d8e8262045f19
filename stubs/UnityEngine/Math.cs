// A stand-in for the Unity engine: vectors, rotations and time. The rotation math is handed on to System.Numerics.
using System;
using Numerics = System.Numerics;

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

        internal Vector3(Numerics.Vector3 v) : this(v.X, v.Y, v.Z) { }

        internal Numerics.Vector3 Numeric => new Numerics.Vector3(x, y, z);

        public static Vector3 up => new Vector3(0, 1, 0);

        public static Vector3 Lerp(Vector3 a, Vector3 b, float t) => new Vector3(Numerics.Vector3.Lerp(a.Numeric, b.Numeric, Mathf.Clamp01(t)));

        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.Numeric + b.Numeric);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.Numeric - b.Numeric);

        /// <summary>Approximate, as the engine's: within 1e-5 of each other.</summary>
        public static bool operator ==(Vector3 a, Vector3 b) => Numerics.Vector3.DistanceSquared(a.Numeric, b.Numeric) < 1e-10f;
        public static bool operator !=(Vector3 a, Vector3 b) => !(a == b);
        public override bool Equals(object other) => other is Vector3 v && this == v;
        public override int GetHashCode() => Numeric.GetHashCode();

        public override string ToString() => FormattableString.Invariant($"({x:F2}, {y:F2}, {z:F2})");
    }

    public struct Quaternion
    {
        private const float Deg2Rad = MathF.PI / 180;
        public float x, y, z, w;

        private Quaternion(Numerics.Quaternion q)
        {
            x = q.X;
            y = q.Y;
            z = q.Z;
            w = q.W;
        }

        private Numerics.Quaternion Numeric => new Numerics.Quaternion(x, y, z, w);

        public static Quaternion identity => new Quaternion(Numerics.Quaternion.Identity);

        /// <summary>Degrees; turns about z, then x, then y.</summary>
        public static Quaternion Euler(float x, float y, float z) =>
            new Quaternion(Numerics.Quaternion.CreateFromYawPitchRoll(y * Deg2Rad, x * Deg2Rad, z * Deg2Rad));

        public static Quaternion AngleAxis(float angle, Vector3 axis) =>
            new Quaternion(Numerics.Quaternion.CreateFromAxisAngle(Numerics.Vector3.Normalize(axis.Numeric), angle * Deg2Rad));

        public static Quaternion Inverse(Quaternion q) => new Quaternion(Numerics.Quaternion.Inverse(q.Numeric));

        public static Quaternion Lerp(Quaternion a, Quaternion b, float t) =>
            new Quaternion(Numerics.Quaternion.Lerp(a.Numeric, b.Numeric, Mathf.Clamp01(t)));

        public static Quaternion operator *(Quaternion a, Quaternion b) => new Quaternion(a.Numeric * b.Numeric);
        public static Vector3 operator *(Quaternion q, Vector3 v) => new Vector3(Numerics.Vector3.Transform(v.Numeric, q.Numeric));

        /// <summary>Degrees from 0 to 360, read back in the order Euler builds them; a float may round up to 360.</summary>
        public Vector3 eulerAngles
        {
            get
            {
                // Entries of the rotation matrix, row then column.
                double m12 = 2 * (y * z - w * x);
                double ax = Math.Asin(Math.Clamp(-m12, -1, 1));
                double ay = Math.Atan2(2 * (x * z + w * y), 1 - 2 * (x * x + y * y));
                double az = Math.Atan2(2 * (x * y + w * z), 1 - 2 * (x * x + z * z));
                if (Math.Abs(m12) > 0.99999)
                {
                    // Straight up or down, y and z turn about the same axis: all of it is given to y.
                    ay = Math.Atan2(-2 * (x * z - w * y), 1 - 2 * (y * y + z * z));
                    az = 0;
                }
                return new Vector3(Degrees(ax), Degrees(ay), Degrees(az));
            }
        }

        private static float Degrees(double radians)
        {
            return (float)((radians * 180 / Math.PI % 360 + 360) % 360);
        }
    }

    public static class Mathf
    {
        public static float Clamp01(float t) => Math.Clamp(t, 0, 1);

        public static float Abs(float f) => Math.Abs(f);

        /// <summary>The shortest turn from current to target, in degrees within [-180, 180).</summary>
        public static float DeltaAngle(float current, float target) => ((target - current) % 360 + 540) % 360 - 180;

        public static float Lerp(float a, float b, float t) => a + (b - a) * Clamp01(t);
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; }
    }
}
