// Stand-in for Unity's math value types (Vector2, Vector3, Quaternion, Color, Rect, Mathf, Random).
using System;

namespace UnityEngine
{
    [Serializable]
    public struct Vector2
    {
        public float x, y;
        public Vector2(float X, float Y) { x = X; y = Y; }
        public static Vector2 zero { get { return new Vector2(0, 0); } }
        public static Vector2 one { get { return new Vector2(1, 1); } }
        public static Vector2 operator +(Vector2 A, Vector2 B) { return new Vector2(A.x + B.x, A.y + B.y); }
        public static Vector2 operator -(Vector2 A, Vector2 B) { return new Vector2(A.x - B.x, A.y - B.y); }
        public static Vector2 operator -(Vector2 A) { return new Vector2(-A.x, -A.y); }
        public static Vector2 operator *(Vector2 A, float D) { return new Vector2(A.x * D, A.y * D); }
        public static Vector2 operator *(float D, Vector2 A) { return new Vector2(A.x * D, A.y * D); }
        public static Vector2 operator /(Vector2 A, float D) { return new Vector2(A.x / D, A.y / D); }
        public static bool operator ==(Vector2 A, Vector2 B) { return A.x == B.x && A.y == B.y; }
        public static bool operator !=(Vector2 A, Vector2 B) { return !(A == B); }
        public static implicit operator Vector3(Vector2 V) { return new Vector3(V.x, V.y, 0); }
        public static implicit operator Vector2(Vector3 V) { return new Vector2(V.x, V.y); }
        public static Vector2 Lerp(Vector2 A, Vector2 B, float T) { return LerpUnclamped(A, B, Mathf.Clamp01(T)); }
        public static Vector2 LerpUnclamped(Vector2 A, Vector2 B, float T) { return A + (B - A) * T; }
        public override bool Equals(object Other) { return Other is Vector2 && this == (Vector2)Other; }
        public override int GetHashCode() { return x.GetHashCode() ^ y.GetHashCode() << 2; }
        public override string ToString() { return string.Format("({0:0.##}, {1:0.##})", x, y); }
    }

    [Serializable]
    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float X, float Y, float Z = 0) { x = X; y = Y; z = Z; }
        public static Vector3 zero { get { return new Vector3(0, 0, 0); } }
        public static Vector3 one { get { return new Vector3(1, 1, 1); } }
        public static Vector3 operator +(Vector3 A, Vector3 B) { return new Vector3(A.x + B.x, A.y + B.y, A.z + B.z); }
        public static Vector3 operator -(Vector3 A, Vector3 B) { return new Vector3(A.x - B.x, A.y - B.y, A.z - B.z); }
        public static Vector3 operator -(Vector3 A) { return new Vector3(-A.x, -A.y, -A.z); }
        public static Vector3 operator *(Vector3 A, float D) { return new Vector3(A.x * D, A.y * D, A.z * D); }
        public static Vector3 operator *(float D, Vector3 A) { return A * D; }
        public static Vector3 operator /(Vector3 A, float D) { return new Vector3(A.x / D, A.y / D, A.z / D); }
        public static bool operator ==(Vector3 A, Vector3 B) { return A.x == B.x && A.y == B.y && A.z == B.z; }
        public static bool operator !=(Vector3 A, Vector3 B) { return !(A == B); }
        public static Vector3 Scale(Vector3 A, Vector3 B) { return new Vector3(A.x * B.x, A.y * B.y, A.z * B.z); }
        public static Vector3 Lerp(Vector3 A, Vector3 B, float T) { return LerpUnclamped(A, B, Mathf.Clamp01(T)); }
        public static Vector3 LerpUnclamped(Vector3 A, Vector3 B, float T) { return A + (B - A) * T; }
        public override bool Equals(object Other) { return Other is Vector3 && this == (Vector3)Other; }
        public override int GetHashCode() { return x.GetHashCode() ^ y.GetHashCode() << 2 ^ z.GetHashCode() >> 2; }
        public override string ToString() { return string.Format("({0:0.##}, {1:0.##}, {2:0.##})", x, y, z); }
    }

    [Serializable]
    public struct Quaternion
    {
        public float x, y, z, w;
        public Quaternion(float X, float Y, float Z, float W) { x = X; y = Y; z = Z; w = W; }
        public static Quaternion identity { get { return new Quaternion(0, 0, 0, 1); } }

        public static Quaternion Euler(float X, float Y, float Z)
        {
            // Unity order: Z, then X, then Y.
            return AxisAngle(0, 1, 0, Y) * AxisAngle(1, 0, 0, X) * AxisAngle(0, 0, 1, Z);
        }

        public static Quaternion Euler(Vector3 Angles) { return Euler(Angles.x, Angles.y, Angles.z); }

        static Quaternion AxisAngle(float X, float Y, float Z, float Degrees)
        {
            float Half = Degrees * Mathf.Deg2Rad / 2, S = (float)Math.Sin(Half);
            return new Quaternion(X * S, Y * S, Z * S, (float)Math.Cos(Half));
        }

        public Vector3 eulerAngles
        {
            get
            {
                float SinX = 2 * (w * x - y * z);
                float X = Math.Abs(SinX) >= 1 ? 90 * Math.Sign(SinX) : (float)Math.Asin(SinX) * Mathf.Rad2Deg;
                float Y = (float)Math.Atan2(2 * (w * y + x * z), 1 - 2 * (x * x + y * y)) * Mathf.Rad2Deg;
                float Z = (float)Math.Atan2(2 * (w * z + x * y), 1 - 2 * (x * x + z * z)) * Mathf.Rad2Deg;
                return new Vector3(Mathf.Repeat(X, 360), Mathf.Repeat(Y, 360), Mathf.Repeat(Z, 360));
            }
            set { this = Euler(value); }
        }

        public static Quaternion Inverse(Quaternion Q) { return new Quaternion(-Q.x, -Q.y, -Q.z, Q.w); }

        public static Quaternion operator *(Quaternion A, Quaternion B)
        {
            return new Quaternion(
                A.w * B.x + A.x * B.w + A.y * B.z - A.z * B.y,
                A.w * B.y + A.y * B.w + A.z * B.x - A.x * B.z,
                A.w * B.z + A.z * B.w + A.x * B.y - A.y * B.x,
                A.w * B.w - A.x * B.x - A.y * B.y - A.z * B.z);
        }

        public static Vector3 operator *(Quaternion Q, Vector3 V)
        {
            Quaternion R = Q * new Quaternion(V.x, V.y, V.z, 0) * Inverse(Q);
            return new Vector3(R.x, R.y, R.z);
        }
    }

    [Serializable]
    public struct Color
    {
        public float r, g, b, a;
        public Color(float R, float G, float B, float A = 1) { r = R; g = G; b = B; a = A; }
        public static Color clear { get { return new Color(0, 0, 0, 0); } }
        public static Color white { get { return new Color(1, 1, 1, 1); } }
        public static Color black { get { return new Color(0, 0, 0, 1); } }
        public static Color red { get { return new Color(1, 0, 0, 1); } }
        public static Color yellow { get { return new Color(1, 0.92f, 0.016f, 1); } }
        public static Color Lerp(Color A, Color B, float T)
        {
            T = Mathf.Clamp01(T);
            return new Color(A.r + (B.r - A.r) * T, A.g + (B.g - A.g) * T, A.b + (B.b - A.b) * T, A.a + (B.a - A.a) * T);
        }
        public static bool operator ==(Color A, Color B) { return A.r == B.r && A.g == B.g && A.b == B.b && A.a == B.a; }
        public static bool operator !=(Color A, Color B) { return !(A == B); }
        public override bool Equals(object Other) { return Other is Color && this == (Color)Other; }
        public override int GetHashCode() { return r.GetHashCode() ^ g.GetHashCode() ^ b.GetHashCode() ^ a.GetHashCode(); }
        public override string ToString() { return string.Format("RGBA({0:0.###}, {1:0.###}, {2:0.###}, {3:0.###})", r, g, b, a); }
    }

    [Serializable]
    public struct Rect
    {
        public float x, y, width, height;
        public Rect(float X, float Y, float Width, float Height) { x = X; y = Y; width = Width; height = Height; }
        public float xMin { get { return x; } }
        public float yMin { get { return y; } }
        public float xMax { get { return x + width; } }
        public float yMax { get { return y + height; } }
        public bool Contains(Vector2 Point) { return Point.x >= x && Point.x <= xMax && Point.y >= y && Point.y <= yMax; }
    }

    public static class Mathf
    {
        public const float PI = (float)Math.PI;
        public const float Deg2Rad = PI / 180f;
        public const float Rad2Deg = 180f / PI;
        public static float Clamp(float Value, float Min, float Max) { return Value < Min ? Min : Value > Max ? Max : Value; }
        public static int Clamp(int Value, int Min, int Max) { return Value < Min ? Min : Value > Max ? Max : Value; }
        public static float Clamp01(float Value) { return Clamp(Value, 0, 1); }
        public static float Lerp(float A, float B, float T) { return A + (B - A) * Clamp01(T); }
        public static float LerpUnclamped(float A, float B, float T) { return A + (B - A) * T; }
        public static float Abs(float Value) { return Math.Abs(Value); }
        public static float Sin(float Value) { return (float)Math.Sin(Value); }
        public static float Cos(float Value) { return (float)Math.Cos(Value); }
        public static float Sqrt(float Value) { return (float)Math.Sqrt(Value); }
        public static float Pow(float Value, float Power) { return (float)Math.Pow(Value, Power); }
        public static float Min(float A, float B) { return Math.Min(A, B); }
        public static float Max(float A, float B) { return Math.Max(A, B); }
        public static int RoundToInt(float Value) { return (int)Math.Round(Value); }
        public static float Repeat(float T, float Length) { return Clamp(T - (float)Math.Floor(T / Length) * Length, 0, Length); }
        public static float DeltaAngle(float Current, float Target)
        {
            float Delta = Repeat(Target - Current, 360);
            return Delta > 180 ? Delta - 360 : Delta;
        }
        public static bool Approximately(float A, float B) { return Math.Abs(A - B) < 1e-5f; }
    }

    public static class Random
    {
        static System.Random m_Random = new System.Random(1);
        public static float Range(float Min, float Max) { return Min + (float)m_Random.NextDouble() * (Max - Min); }
        public static int Range(int Min, int Max) { return Max <= Min ? Min : m_Random.Next(Min, Max); }
        public static float value { get { return (float)m_Random.NextDouble(); } }
    }
}
