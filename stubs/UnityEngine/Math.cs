// A stand-in for the Unity engine, not the engine: its vector, rotation and number types, with
// Unity's meaning, holding only the members the game's scripts call.
namespace UnityEngine {

public struct Vector3 {

    public float x, y, z;

    public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }

    public static Vector3 zero => new Vector3(0, 0, 0);
    public static Vector3 one => new Vector3(1, 1, 1);
    public static Vector3 forward => new Vector3(0, 0, 1);

    public float magnitude => Mathf.Sqrt(x * x + y * y + z * z);

    // A zero vector stays zero.
    public Vector3 normalized => magnitude > 1e-5f ? this * (1 / magnitude) : zero;

    public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
    public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
    public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);

    public static float Distance(Vector3 a, Vector3 b) => (a - b).magnitude;

    public static Vector3 Cross(Vector3 a, Vector3 b) =>
        new Vector3(a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x);

    // The angle between a and b in degrees, 0 to 180.
    public static float Angle(Vector3 a, Vector3 b) {
        float d = a.magnitude * b.magnitude;
        if (d < 1e-10f) return 0;
        return Mathf.Degrees(System.Math.Acos(System.Math.Clamp((a.x * b.x + a.y * b.y + a.z * b.z) / d, -1, 1)));
    }

}

public struct Quaternion {

    /// <summary>
    /// The components are private in this stub; Unity's Quaternion exposes x, y, z and w as public
    /// fields.
    /// </summary>
    float x, y, z, w;

    Quaternion(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }

    public static Quaternion identity => new Quaternion(0, 0, 0, 1);

    static Quaternion Turn(Vector3 axis, float degrees) {
        float s = Mathf.Sin(degrees * Mathf.PI / 360);
        return new Quaternion(axis.x * s, axis.y * s, axis.z * s, Mathf.Cos(degrees * Mathf.PI / 360));
    }

    // Degrees, turning about Z first, then X, then Y.
    public static Quaternion Euler(float x, float y, float z) =>
        Turn(new Vector3(0, 1, 0), y) * Turn(new Vector3(1, 0, 0), x) * Turn(Vector3.forward, z);

    public static Quaternion Euler(Vector3 euler) => Euler(euler.x, euler.y, euler.z);

    // Faces forward with Y up: a forward pointing downward gives a positive X angle.
    public static Quaternion LookRotation(Vector3 forward) {
        Vector3 f = forward.normalized;
        return Euler(Mathf.Degrees(System.Math.Asin(-f.y)), Mathf.Degrees(System.Math.Atan2(f.x, f.z)), 0);
    }

    public static Quaternion operator *(Quaternion a, Quaternion b) => new Quaternion(
        a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
        a.w * b.y - a.x * b.z + a.y * b.w + a.z * b.x,
        a.w * b.z + a.x * b.y - a.y * b.x + a.z * b.w,
        a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);

    public static Vector3 operator *(Quaternion q, Vector3 v) {
        Vector3 u = new Vector3(q.x, q.y, q.z);
        Vector3 t = Vector3.Cross(u, v) * 2;
        return v + t * q.w + Vector3.Cross(u, t);
    }

    // The angles that Euler takes back to this rotation, each in [0, 360).
    internal Vector3 eulerAngles {
        get {
            Vector3 f = this * Vector3.forward, right = this * new Vector3(1, 0, 0), up = this * new Vector3(0, 1, 0);
            return new Vector3(Wrap(System.Math.Asin(System.Math.Clamp(-f.y, -1, 1))),
                Wrap(System.Math.Atan2(f.x, f.z)), Wrap(System.Math.Atan2(right.y, up.y)));
        }
    }

    static float Wrap(double radians) {
        float degrees = Mathf.Degrees(radians) % 360;
        if (degrees < 0) degrees += 360;
        return degrees >= 360 ? 0 : degrees;
    }

}

public static class Mathf {

    public const float PI = (float)System.Math.PI;

    public static float Sin(float f) => (float)System.Math.Sin(f);
    public static float Cos(float f) => (float)System.Math.Cos(f);
    public static float Sqrt(float f) => (float)System.Math.Sqrt(f);
    public static float Pow(float f, float p) => (float)System.Math.Pow(f, p);
    public static float Abs(float f) => System.Math.Abs(f);

    internal static float Degrees(double radians) => (float)(radians * 180 / System.Math.PI);

}

public static class Random {

    static readonly System.Random random = new System.Random();

    // The max is left out.
    public static int Range(int min, int max) => random.Next(min, max);

    /// <summary>
    /// Never returns 1 in this stub, since NextDouble stays below 1; Unity's Random.value can
    /// return 1.
    /// </summary>
    public static float value => (float)random.NextDouble();

    public static Vector3 insideUnitSphere {
        get {
            Vector3 v;
            do v = new Vector3(value * 2 - 1, value * 2 - 1, value * 2 - 1); while (v.magnitude > 1);
            return v;
        }
    }

}

}
