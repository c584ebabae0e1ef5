// Stand-in for the Unity engine (Vector3, Quaternion, Mathf, Color, Rect): not the real engine.
// Quaternion.Euler follows Unity's order: Z first, then X, then Y.
using System;
using System.Globalization;

namespace UnityEngine
{
    public struct Vector3
    {
        public float x;
        public float y;
        public float z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public static Vector3 zero { get { return new Vector3(0f, 0f, 0f); } }
        public static Vector3 one { get { return new Vector3(1f, 1f, 1f); } }
        public static Vector3 forward { get { return new Vector3(0f, 0f, 1f); } }
        public static Vector3 right { get { return new Vector3(1f, 0f, 0f); } }

        public float sqrMagnitude
        {
            get { return x * x + y * y + z * z; }
        }

        public float magnitude
        {
            get { return MathF.Sqrt(sqrMagnitude); }
        }

        public static Vector3 Normalize(Vector3 value)
        {
            float fLength = value.magnitude;
            return fLength > 1E-05f ? value / fLength : zero;
        }

        public static float Distance(Vector3 a, Vector3 b)
        {
            return (a - b).magnitude;
        }

        public static Vector3 Lerp(Vector3 a, Vector3 b, float t)
        {
            t = Mathf.Clamp01(t);
            return new Vector3(a.x + (b.x - a.x) * t, a.y + (b.y - a.y) * t, a.z + (b.z - a.z) * t);
        }

        internal static Vector3 Scale(Vector3 i_a, Vector3 i_b)
        {
            return new Vector3(i_a.x * i_b.x, i_a.y * i_b.y, i_a.z * i_b.z);
        }

        // Component-wise; a zero divisor gives zero.
        internal static Vector3 Divide(Vector3 i_a, Vector3 i_b)
        {
            return new Vector3(i_b.x == 0f ? 0f : i_a.x / i_b.x, i_b.y == 0f ? 0f : i_a.y / i_b.y, i_b.z == 0f ? 0f : i_a.z / i_b.z);
        }

        public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
        public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
        public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }
        public static Vector3 operator *(float d, Vector3 a) { return new Vector3(a.x * d, a.y * d, a.z * d); }
        public static Vector3 operator /(Vector3 a, float d) { return new Vector3(a.x / d, a.y / d, a.z / d); }

        /// <summary>
        /// Exact comparison, as in Unity's Vector3.Equals; this stub has no == or != operators,
        /// whereas Unity's == treats vectors closer than a small tolerance as equal.
        /// </summary>
        public override bool Equals(object other)
        {
            return other is Vector3 v && x == v.x && y == v.y && z == v.z;
        }

        public override int GetHashCode()
        {
            return HashCode.Combine(x, y, z);
        }

        public override string ToString()
        {
            return string.Format(CultureInfo.InvariantCulture, "({0:F2}, {1:F2}, {2:F2})", x, y, z);
        }
    }

    /// <summary>
    /// This stub defines no == or != for Quaternion, whereas Unity's == treats two rotations as
    /// equal when their dot product is within a small tolerance of one.
    /// </summary>
    public struct Quaternion
    {
        public float x;
        public float y;
        public float z;
        public float w;

        public Quaternion(float x, float y, float z, float w)
        {
            this.x = x;
            this.y = y;
            this.z = z;
            this.w = w;
        }

        public static Quaternion identity
        {
            get { return new Quaternion(0f, 0f, 0f, 1f); }
        }

        public static Quaternion Euler(float x, float y, float z)
        {
            return AxisAngle(y, 0f, 1f, 0f) * AxisAngle(x, 1f, 0f, 0f) * AxisAngle(z, 0f, 0f, 1f);
        }

        /// <summary>
        /// Each angle in degrees, 0 up to 360.
        /// </summary>
        public Vector3 eulerAngles
        {
            get
            {
                Quaternion q = Normalize(this);
                float m02 = 2f * (q.x * q.z + q.w * q.y);
                float m22 = 1f - 2f * (q.x * q.x + q.y * q.y);
                float m10 = 2f * (q.x * q.y + q.w * q.z);
                float m11 = 1f - 2f * (q.x * q.x + q.z * q.z);
                float m12 = Mathf.Clamp(2f * (q.y * q.z - q.w * q.x), -1f, 1f);
                float fX = MathF.Asin(-m12);
                float fY;
                float fZ;
                if (MathF.Abs(m12) < 0.9999f)
                {
                    fY = MathF.Atan2(m02, m22);
                    fZ = MathF.Atan2(m10, m11);
                }
                else
                {
                    // Looking straight up or down: the roll is folded into the yaw.
                    float m00 = 1f - 2f * (q.y * q.y + q.z * q.z);
                    float m20 = 2f * (q.x * q.z - q.w * q.y);
                    fY = MathF.Atan2(-m20, m00);
                    fZ = 0f;
                }
                return new Vector3(Wrap(fX), Wrap(fY), Wrap(fZ));
            }
        }

        /// <summary>
        /// Internal here, while Unity exposes Quaternion.Inverse as a public method.
        /// </summary>
        internal static Quaternion Inverse(Quaternion i_q)
        {
            float fNorm = i_q.x * i_q.x + i_q.y * i_q.y + i_q.z * i_q.z + i_q.w * i_q.w;
            return new Quaternion(-i_q.x / fNorm, -i_q.y / fNorm, -i_q.z / fNorm, i_q.w / fNorm);
        }

        internal static Quaternion Normalize(Quaternion i_q)
        {
            float fLength = MathF.Sqrt(i_q.x * i_q.x + i_q.y * i_q.y + i_q.z * i_q.z + i_q.w * i_q.w);
            return fLength > 0f ? new Quaternion(i_q.x / fLength, i_q.y / fLength, i_q.z / fLength, i_q.w / fLength) : identity;
        }

        public static Quaternion operator *(Quaternion a, Quaternion b)
        {
            return new Quaternion(
                a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
                a.w * b.y - a.x * b.z + a.y * b.w + a.z * b.x,
                a.w * b.z + a.x * b.y - a.y * b.x + a.z * b.w,
                a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);
        }

        public static Vector3 operator *(Quaternion q, Vector3 v)
        {
            float tx = 2f * (q.y * v.z - q.z * v.y);
            float ty = 2f * (q.z * v.x - q.x * v.z);
            float tz = 2f * (q.x * v.y - q.y * v.x);
            return new Vector3(
                v.x + q.w * tx + (q.y * tz - q.z * ty),
                v.y + q.w * ty + (q.z * tx - q.x * tz),
                v.z + q.w * tz + (q.x * ty - q.y * tx));
        }

        private static Quaternion AxisAngle(float i_fDegrees, float i_fX, float i_fY, float i_fZ)
        {
            float fHalf = i_fDegrees * Mathf.Deg2Rad * 0.5f;
            float fSin = MathF.Sin(fHalf);
            return new Quaternion(i_fX * fSin, i_fY * fSin, i_fZ * fSin, MathF.Cos(fHalf));
        }

        private static float Wrap(float i_fRadians)
        {
            float fDegrees = i_fRadians * Mathf.Rad2Deg % 360f;
            if (fDegrees < 0f)
            {
                fDegrees += 360f;
            }
            return fDegrees >= 360f ? 0f : fDegrees;
        }
    }

    public static class Mathf
    {
        public const float Deg2Rad = MathF.PI / 180f;
        public const float Rad2Deg = 180f / MathF.PI;

        public static float Lerp(float a, float b, float t)
        {
            return a + (b - a) * Clamp01(t);
        }

        public static float Clamp(float value, float min, float max)
        {
            return value < min ? min : value > max ? max : value;
        }

        public static float Clamp01(float value)
        {
            return Clamp(value, 0f, 1f);
        }
    }

    public struct Color
    {
        public float r;
        public float g;
        public float b;
        public float a;

        public Color(float r, float g, float b, float a)
        {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }
    }

    public struct Rect
    {
        public float x;
        public float y;
        public float width;
        public float height;

        public Rect(float x, float y, float width, float height)
        {
            this.x = x;
            this.y = y;
            this.width = width;
            this.height = height;
        }
    }
}
