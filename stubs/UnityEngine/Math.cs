// Stand-in for Unity's math value types (Vector2, Vector3, Quaternion, Color, Rect, Mathf, Random).
using System;

namespace UnityEngine
{
    [Serializable]
    public struct Vector2
    {
        public float x, y;
        public Vector2(float ValueX, float ValueY) { x = ValueX; y = ValueY; }
        public static Vector2 zero { get { return new Vector2(0, 0); } }
        public static Vector2 operator +(Vector2 Left, Vector2 Right) { return new Vector2(Left.x + Right.x, Left.y + Right.y); }
        public static Vector2 operator -(Vector2 Left, Vector2 Right) { return new Vector2(Left.x - Right.x, Left.y - Right.y); }
        public static Vector2 operator *(Vector2 Value, float Factor) { return new Vector2(Value.x * Factor, Value.y * Factor); }
        public static Vector2 operator /(Vector2 Value, float Divisor) { return new Vector2(Value.x / Divisor, Value.y / Divisor); }
        /// <summary>
        /// The components are compared exactly here. Unity's Vector2 == instead treats vectors
        /// closer than about 1e-5 as equal, so two results of separate float arithmetic can be
        /// unequal here where Unity calls them equal.
        /// </summary>
        public static bool operator ==(Vector2 Left, Vector2 Right) { return Left.x == Right.x && Left.y == Right.y; }
        public static bool operator !=(Vector2 Left, Vector2 Right) { return !(Left == Right); }
        public static implicit operator Vector3(Vector2 Value) { return new Vector3(Value.x, Value.y, 0); }
        public static implicit operator Vector2(Vector3 Value) { return new Vector2(Value.x, Value.y); }
        public static Vector2 Lerp(Vector2 From, Vector2 To, float Amount) { return LerpUnclamped(From, To, Mathf.Clamp01(Amount)); }
        public static Vector2 LerpUnclamped(Vector2 From, Vector2 To, float Amount) { return From + (To - From) * Amount; }
        public override bool Equals(object Other) { return Other is Vector2 && this == (Vector2)Other; }
        public override int GetHashCode() { return x.GetHashCode() ^ y.GetHashCode() << 2; }
        /// <summary>
        /// Trailing zeros are dropped here, giving (1, 2.5), while Unity prints a fixed number of
        /// decimals for every component.
        /// </summary>
        public override string ToString() { return string.Format("({0:0.##}, {1:0.##})", x, y); }
    }

    [Serializable]
    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float ValueX, float ValueY, float ValueZ = 0) { x = ValueX; y = ValueY; z = ValueZ; }
        public static Vector3 zero { get { return new Vector3(0, 0, 0); } }
        public static Vector3 one { get { return new Vector3(1, 1, 1); } }
        public static Vector3 operator +(Vector3 Left, Vector3 Right) { return new Vector3(Left.x + Right.x, Left.y + Right.y, Left.z + Right.z); }
        public static Vector3 operator -(Vector3 Left, Vector3 Right) { return new Vector3(Left.x - Right.x, Left.y - Right.y, Left.z - Right.z); }
        public static Vector3 operator *(Vector3 Value, float Factor) { return new Vector3(Value.x * Factor, Value.y * Factor, Value.z * Factor); }
        /// <summary>
        /// The comparison is exact, unlike Unity's Vector3 ==, which treats vectors within about
        /// 1e-5 of each other as equal.
        /// </summary>
        public static bool operator ==(Vector3 Left, Vector3 Right) { return Left.x == Right.x && Left.y == Right.y && Left.z == Right.z; }
        public static bool operator !=(Vector3 Left, Vector3 Right) { return !(Left == Right); }
        public static Vector3 Scale(Vector3 Left, Vector3 Right) { return new Vector3(Left.x * Right.x, Left.y * Right.y, Left.z * Right.z); }
        public override bool Equals(object Other) { return Other is Vector3 && this == (Vector3)Other; }
        public override int GetHashCode() { return x.GetHashCode() ^ y.GetHashCode() << 2 ^ z.GetHashCode() >> 2; }
        public override string ToString() { return string.Format("({0:0.##}, {1:0.##}, {2:0.##})", x, y, z); }
    }

    [Serializable]
    public struct Quaternion
    {
        public float x, y, z, w;
        public Quaternion(float ValueX, float ValueY, float ValueZ, float ValueW) { x = ValueX; y = ValueY; z = ValueZ; w = ValueW; }
        public static Quaternion identity { get { return new Quaternion(0, 0, 0, 1); } }

        public static Quaternion Euler(float AngleX, float AngleY, float AngleZ)
        {
            // Unity order: Z, then X, then Y.
            return AxisAngle(0, 1, 0, AngleY) * AxisAngle(1, 0, 0, AngleX) * AxisAngle(0, 0, 1, AngleZ);
        }

        public static Quaternion Euler(Vector3 Angles) { return Euler(Angles.x, Angles.y, Angles.z); }

        static Quaternion AxisAngle(float AxisX, float AxisY, float AxisZ, float Degrees)
        {
            float Half = Degrees * Mathf.Deg2Rad / 2, Sine = (float)Math.Sin(Half);
            return new Quaternion(AxisX * Sine, AxisY * Sine, AxisZ * Sine, (float)Math.Cos(Half));
        }

        public Vector3 eulerAngles
        {
            get
            {
                float SinX = 2 * (w * x - y * z);
                float AngleX = Math.Abs(SinX) >= 1 ? 90 * Math.Sign(SinX) : (float)Math.Asin(SinX) * Mathf.Rad2Deg;
                float AngleY = (float)Math.Atan2(2 * (w * y + x * z), 1 - 2 * (x * x + y * y)) * Mathf.Rad2Deg;
                float AngleZ = (float)Math.Atan2(2 * (w * z + x * y), 1 - 2 * (x * x + z * z)) * Mathf.Rad2Deg;
                return new Vector3(Mathf.Repeat(AngleX, 360), Mathf.Repeat(AngleY, 360), Mathf.Repeat(AngleZ, 360));
            }
            set { this = Euler(value); }
        }

        public static Quaternion Inverse(Quaternion Rotation) { return new Quaternion(-Rotation.x, -Rotation.y, -Rotation.z, Rotation.w); }

        public static Quaternion operator *(Quaternion Left, Quaternion Right)
        {
            return new Quaternion(
                Left.w * Right.x + Left.x * Right.w + Left.y * Right.z - Left.z * Right.y,
                Left.w * Right.y + Left.y * Right.w + Left.z * Right.x - Left.x * Right.z,
                Left.w * Right.z + Left.z * Right.w + Left.x * Right.y - Left.y * Right.x,
                Left.w * Right.w - Left.x * Right.x - Left.y * Right.y - Left.z * Right.z);
        }

        public static Vector3 operator *(Quaternion Rotation, Vector3 Point)
        {
            Quaternion Result = Rotation * new Quaternion(Point.x, Point.y, Point.z, 0) * Inverse(Rotation);
            return new Vector3(Result.x, Result.y, Result.z);
        }
    }

    [Serializable]
    public struct Color
    {
        public float r, g, b, a;
        public Color(float Red, float Green, float Blue, float Alpha = 1) { r = Red; g = Green; b = Blue; a = Alpha; }
        public static Color clear { get { return new Color(0, 0, 0, 0); } }
        public static Color white { get { return new Color(1, 1, 1, 1); } }
        public static Color black { get { return new Color(0, 0, 0, 1); } }
        public static Color red { get { return new Color(1, 0, 0, 1); } }
        public static Color yellow { get { return new Color(1, 0.92f, 0.016f, 1); } }
        /// <summary>
        /// The comparison is exact, unlike Unity, whose Color == compares the colours as Vector4
        /// values with the same small tolerance.
        /// </summary>
        public static bool operator ==(Color Left, Color Right) { return Left.r == Right.r && Left.g == Right.g && Left.b == Right.b && Left.a == Right.a; }
        public static bool operator !=(Color Left, Color Right) { return !(Left == Right); }
        public override bool Equals(object Other) { return Other is Color && this == (Color)Other; }
        public override int GetHashCode() { return r.GetHashCode() ^ g.GetHashCode() ^ b.GetHashCode() ^ a.GetHashCode(); }
        /// <summary>
        /// Zeros are dropped, so red prints as RGBA(1, 0, 0, 1), unlike Unity's RGBA(1.000, 0.000,
        /// 0.000, 1.000).
        /// </summary>
        public override string ToString() { return string.Format("RGBA({0:0.###}, {1:0.###}, {2:0.###}, {3:0.###})", r, g, b, a); }
    }

    [Serializable]
    public struct Rect
    {
        public float x, y, width, height;
        public Rect(float ValueX, float ValueY, float Width, float Height) { x = ValueX; y = ValueY; width = Width; height = Height; }
        public float xMax { get { return x + width; } }
        public float yMax { get { return y + height; } }
        /// <summary>
        /// xMax and yMax count as inside here, unlike Unity, whose Contains(Vector2) excludes the
        /// maximum edges.
        /// </summary>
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
        public static float Abs(float Value) { return Math.Abs(Value); }
        public static float Pow(float Value, float Power) { return (float)Math.Pow(Value, Power); }
        public static float Min(float Left, float Right) { return Math.Min(Left, Right); }
        public static float Max(float Left, float Right) { return Math.Max(Left, Right); }
        public static int RoundToInt(float Value) { return (int)Math.Round(Value); }
        public static float Repeat(float Value, float Length) { return Clamp(Value - (float)Math.Floor(Value / Length) * Length, 0, Length); }
    }

    public static class Random
    {
        /// <summary>
        /// A fixed seed of 1 gives the same sequence on every run, unlike Unity, which seeds its
        /// generator differently at startup unless InitState is called.
        /// </summary>
        static System.Random m_Random = new System.Random(1);
        public static float Range(float Min, float Max) { return Min + (float)m_Random.NextDouble() * (Max - Min); }
    }
}
