// Stand-in for the Unity engine (UnityEngine and its Events, SceneManagement, Serialization, SocialPlatforms and
// Rendering namespaces). The engine itself is not on these machines: this file holds the members that the game
// calls, and runs them for real (objects and components, the lifecycle, coroutines, Invoke, SendMessage, Instantiate,
// transforms, time, input, PlayerPrefs, Resources and a small 2D physics), plus the host calls (class Engine) with
// which example/ loads the scene, runs frames and delivers input. Nothing is rendered.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Reflection;
using System.Text;
using System.Text.Json;
using System.Threading.Tasks;

namespace UnityEngine
{
    // ------------------------------------------------------------------ math
    public struct Vector2
    {
        public float x, y;
        public Vector2(float x, float y) { this.x = x; this.y = y; }
        public static Vector2 zero => new Vector2(0, 0);
        public static Vector2 one => new Vector2(1, 1);
        public static Vector2 up => new Vector2(0, 1);
        public static Vector2 down => new Vector2(0, -1);
        public static Vector2 left => new Vector2(-1, 0);
        public static Vector2 right => new Vector2(1, 0);
        public float magnitude => (float)Math.Sqrt(x * x + y * y);
        public float sqrMagnitude => x * x + y * y;
        public Vector2 normalized { get { float m = magnitude; return m > 1e-5f ? new Vector2(x / m, y / m) : zero; } }
        public static float Dot(Vector2 a, Vector2 b) => a.x * b.x + a.y * b.y;
        public static float Distance(Vector2 a, Vector2 b) => (a - b).magnitude;
        public static Vector2 Reflect(Vector2 dir, Vector2 normal) => dir - 2f * Dot(dir, normal) * normal;
        public static Vector2 operator +(Vector2 a, Vector2 b) => new Vector2(a.x + b.x, a.y + b.y);
        public static Vector2 operator -(Vector2 a, Vector2 b) => new Vector2(a.x - b.x, a.y - b.y);
        public static Vector2 operator -(Vector2 a) => new Vector2(-a.x, -a.y);
        public static Vector2 operator *(Vector2 a, float d) => new Vector2(a.x * d, a.y * d);
        public static Vector2 operator *(float d, Vector2 a) => new Vector2(a.x * d, a.y * d);
        public static Vector2 operator /(Vector2 a, float d) => new Vector2(a.x / d, a.y / d);
        public static bool operator ==(Vector2 a, Vector2 b) => (a - b).sqrMagnitude < 1e-10f;
        public static bool operator !=(Vector2 a, Vector2 b) => !(a == b);
        public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);
        public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y, 0);
        public override bool Equals(object o) => o is Vector2 v && x == v.x && y == v.y;
        public override int GetHashCode() => x.GetHashCode() ^ (y.GetHashCode() << 2);
        public override string ToString() => string.Format(System.Globalization.CultureInfo.InvariantCulture, "({0:F2}, {1:F2})", x, y);
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        public Vector3(float x, float y) { this.x = x; this.y = y; z = 0; }
        public float this[int i]
        {
            get { return i == 0 ? x : i == 1 ? y : i == 2 ? z : throw new IndexOutOfRangeException("Invalid Vector3 index!"); }
            set { if (i == 0) x = value; else if (i == 1) y = value; else if (i == 2) z = value; else throw new IndexOutOfRangeException("Invalid Vector3 index!"); }
        }
        public static Vector3 zero => new Vector3(0, 0, 0);
        public static Vector3 one => new Vector3(1, 1, 1);
        public static Vector3 up => new Vector3(0, 1, 0);
        public static Vector3 down => new Vector3(0, -1, 0);
        public static Vector3 left => new Vector3(-1, 0, 0);
        public static Vector3 right => new Vector3(1, 0, 0);
        public static Vector3 forward => new Vector3(0, 0, 1);
        public float magnitude => (float)Math.Sqrt(x * x + y * y + z * z);
        public float sqrMagnitude => x * x + y * y + z * z;
        public Vector3 normalized { get { float m = magnitude; return m > 1e-5f ? this / m : zero; } }
        public static float Dot(Vector3 a, Vector3 b) => a.x * b.x + a.y * b.y + a.z * b.z;
        public static Vector3 Cross(Vector3 a, Vector3 b) => new Vector3(a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x);
        public static Vector3 Scale(Vector3 a, Vector3 b) => new Vector3(a.x * b.x, a.y * b.y, a.z * b.z);
        public static float Distance(Vector3 a, Vector3 b) => (a - b).magnitude;
        public static Vector3 Lerp(Vector3 a, Vector3 b, float t) { t = Mathf.Clamp01(t); return a + (b - a) * t; }
        public static Vector3 LerpUnclamped(Vector3 a, Vector3 b, float t) => a + (b - a) * t;
        public static Vector3 MoveTowards(Vector3 current, Vector3 target, float maxDelta)
        {
            Vector3 d = target - current;
            float m = d.magnitude;
            if (m <= maxDelta || m == 0f) return target;
            return current + d / m * maxDelta;
        }
        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator -(Vector3 a) => new Vector3(-a.x, -a.y, -a.z);
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
        public static Vector3 operator *(float d, Vector3 a) => new Vector3(a.x * d, a.y * d, a.z * d);
        public static Vector3 operator /(Vector3 a, float d) => new Vector3(a.x / d, a.y / d, a.z / d);
        public static bool operator ==(Vector3 a, Vector3 b) => (a - b).sqrMagnitude < 1e-10f;
        public static bool operator !=(Vector3 a, Vector3 b) => !(a == b);
        public override bool Equals(object o) => o is Vector3 v && x == v.x && y == v.y && z == v.z;
        public override int GetHashCode() => x.GetHashCode() ^ (y.GetHashCode() << 2) ^ (z.GetHashCode() >> 2);
        public override string ToString() => string.Format(System.Globalization.CultureInfo.InvariantCulture, "({0:F2}, {1:F2}, {2:F2})", x, y, z);
    }

    public struct Quaternion
    {
        public float x, y, z, w;
        public Quaternion(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }
        public static Quaternion identity => new Quaternion(0, 0, 0, 1);

        /// <summary>Unity's order: z, then x, then y (q = qy * qx * qz).</summary>
        public static Quaternion Euler(float ex, float ey, float ez)
        {
            return AngleAxis(ey, Vector3.up) * AngleAxis(ex, Vector3.right) * AngleAxis(ez, Vector3.forward);
        }
        public static Quaternion Euler(Vector3 e) => Euler(e.x, e.y, e.z);
        public static Quaternion AngleAxis(float angle, Vector3 axis)
        {
            axis = axis.normalized;
            double h = angle * Mathf.Deg2Rad * 0.5;
            float s = (float)Math.Sin(h);
            return new Quaternion(axis.x * s, axis.y * s, axis.z * s, (float)Math.Cos(h));
        }
        public static Quaternion Inverse(Quaternion q) => new Quaternion(-q.x, -q.y, -q.z, q.w);
        public static float Dot(Quaternion a, Quaternion b) => a.x * b.x + a.y * b.y + a.z * b.z + a.w * b.w;
        public static float Angle(Quaternion a, Quaternion b)
        {
            float d = Math.Min(Math.Abs(Dot(a, b)), 1f);
            return d > 0.999999f ? 0f : (float)(Math.Acos(d) * 2.0 * Mathf.Rad2Deg);
        }
        public static Quaternion FromToRotation(Vector3 from, Vector3 to)
        {
            Vector3 f = from.normalized, t = to.normalized;
            float d = Vector3.Dot(f, t);
            if (d >= 1f - 1e-6f) return identity;
            if (d <= -1f + 1e-6f)
            {
                Vector3 axis = Vector3.Cross(Vector3.right, f);
                if (axis.sqrMagnitude < 1e-6f) axis = Vector3.Cross(Vector3.up, f);
                return AngleAxis(180f, axis);
            }
            Vector3 c = Vector3.Cross(f, t);
            return new Quaternion(c.x, c.y, c.z, 1f + d).Normalized();
        }
        Quaternion Normalized()
        {
            float m = (float)Math.Sqrt(x * x + y * y + z * z + w * w);
            return m > 0 ? new Quaternion(x / m, y / m, z / m, w / m) : identity;
        }
        public Vector3 eulerAngles
        {
            get
            {
                // Inverse of Euler(): rotation matrix of q, then angles for the z-x-y order.
                Quaternion q = Normalized();
                float m21 = 2f * (q.y * q.z + q.w * q.x);
                float sx = Mathf.Clamp(m21, -1f, 1f);
                float ex = (float)Math.Asin(sx);
                float ey, ez;
                if (Math.Abs(sx) < 0.99999f)
                {
                    float m20 = 2f * (q.x * q.z - q.w * q.y), m22 = 1f - 2f * (q.x * q.x + q.y * q.y);
                    float m01 = 2f * (q.x * q.y - q.w * q.z), m11 = 1f - 2f * (q.x * q.x + q.z * q.z);
                    ey = (float)Math.Atan2(-m20, m22);
                    ez = (float)Math.Atan2(-m01, m11);
                }
                else
                {
                    float m10 = 2f * (q.x * q.y + q.w * q.z), m00 = 1f - 2f * (q.y * q.y + q.z * q.z);
                    ey = 0f;
                    ez = (float)Math.Atan2(m10, m00);
                }
                return new Vector3(Norm(ex * Mathf.Rad2Deg), Norm(ey * Mathf.Rad2Deg), Norm(ez * Mathf.Rad2Deg));
            }
            set { this = Euler(value); }
        }
        static float Norm(float a) { a %= 360f; if (a < 0) a += 360f; if (a > 359.9995f) a = 0f; return a; }
        public static Quaternion operator *(Quaternion a, Quaternion b) => new Quaternion(
            a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
            a.w * b.y + a.y * b.w + a.z * b.x - a.x * b.z,
            a.w * b.z + a.z * b.w + a.x * b.y - a.y * b.x,
            a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);
        public static Vector3 operator *(Quaternion q, Vector3 v)
        {
            Vector3 u = new Vector3(q.x, q.y, q.z);
            Vector3 t = 2f * Vector3.Cross(u, v);
            return v + q.w * t + Vector3.Cross(u, t);
        }
        public static bool operator ==(Quaternion a, Quaternion b) => Dot(a, b) > 0.999999f;
        public static bool operator !=(Quaternion a, Quaternion b) => !(a == b);
        public override bool Equals(object o) => o is Quaternion q && x == q.x && y == q.y && z == q.z && w == q.w;
        public override int GetHashCode() => x.GetHashCode() ^ y.GetHashCode() ^ z.GetHashCode() ^ w.GetHashCode();
        /// <summary>
        /// This prints the Euler angles; Unity's Quaternion.ToString prints the four components x,
        /// y, z and w instead.
        /// </summary>
        public override string ToString() => eulerAngles.ToString();
    }

    public struct Color
    {
        public float r, g, b, a;
        public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
        public Color(float r, float g, float b) : this(r, g, b, 1f) { }
        public static Color white => new Color(1, 1, 1, 1);
        public static Color black => new Color(0, 0, 0, 1);
        public static Color red => new Color(1, 0, 0, 1);
        public static Color yellow => new Color(1, 0.92156863f, 0.015686275f, 1);
        public static Color gray => new Color(0.5f, 0.5f, 0.5f, 1);
        public static Color clear => new Color(0, 0, 0, 0);
        public static Color LerpUnclamped(Color x, Color y, float t) => new Color(x.r + (y.r - x.r) * t, x.g + (y.g - x.g) * t, x.b + (y.b - x.b) * t, x.a + (y.a - x.a) * t);
        /// <summary>
        /// Every channel must match exactly here; Unity's Color == compares the two colours as
        /// Vector4 values, within a small tolerance.
        /// </summary>
        public static bool operator ==(Color x, Color y) => x.r == y.r && x.g == y.g && x.b == y.b && x.a == y.a;
        public static bool operator !=(Color x, Color y) => !(x == y);
        public override bool Equals(object o) => o is Color c && this == c;
        public override int GetHashCode() => r.GetHashCode() ^ g.GetHashCode() ^ b.GetHashCode() ^ a.GetHashCode();
        public override string ToString() => string.Format(System.Globalization.CultureInfo.InvariantCulture, "RGBA({0:F3}, {1:F3}, {2:F3}, {3:F3})", r, g, b, a);
    }

    public struct Rect
    {
        public float x, y, width, height;
        public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
        public Vector2 size => new Vector2(width, height);
    }

    public struct Bounds
    {
        public Vector3 center, size;
        public Bounds(Vector3 center, Vector3 size) { this.center = center; this.size = size; }
        public Vector3 min => center - size / 2f;
        public Vector3 max => center + size / 2f;
    }

    public static class Mathf
    {
        public const float PI = (float)Math.PI;
        public const float Deg2Rad = PI / 180f;
        public const float Rad2Deg = 180f / PI;
        public static float Abs(float f) => Math.Abs(f);
        public static int Abs(int f) => Math.Abs(f);
        public static float Sin(float f) => (float)Math.Sin(f);
        public static float Cos(float f) => (float)Math.Cos(f);
        public static float Atan2(float y, float x) => (float)Math.Atan2(y, x);
        public static float Sqrt(float f) => (float)Math.Sqrt(f);
        public static float Min(float a, float b) => a < b ? a : b;
        public static float Max(float a, float b) => a > b ? a : b;
        public static float Sign(float f) => f >= 0f ? 1f : -1f;
        public static float Clamp(float v, float min, float max) => v < min ? min : v > max ? max : v;
        public static int Clamp(int v, int min, int max) => v < min ? min : v > max ? max : v;
        public static float Clamp01(float v) => v < 0f ? 0f : v > 1f ? 1f : v;
        public static float Lerp(float a, float b, float t) => a + (b - a) * Clamp01(t);
        public static float Repeat(float t, float length) => Clamp(t - (float)Math.Floor(t / length) * length, 0f, length);
        public static float LerpAngle(float a, float b, float t)
        {
            float d = Repeat(b - a, 360f);
            if (d > 180f) d -= 360f;
            return a + d * Clamp01(t);
        }
        public static float MoveTowards(float current, float target, float maxDelta)
        {
            if (Math.Abs(target - current) <= maxDelta) return target;
            return current + Sign(target - current) * maxDelta;
        }
        public static float Round(float f) => (float)Math.Round(f, MidpointRounding.ToEven);
        public static int RoundToInt(float f) => (int)Math.Round(f, MidpointRounding.ToEven);
    }

    public static class Random
    {
        /// <summary>
        /// The generator starts from a fixed seed, so every run draws the same numbers until
        /// InitState is called; Unity seeds its generator differently on each launch.
        /// </summary>
        static System.Random rng = new System.Random(12345);
        /// <summary>Host call: a fixed seed makes runs repeatable.</summary>
        public static void InitState(int seed) { rng = new System.Random(seed); }
        public static float value => (float)rng.NextDouble();
        /// <summary>Both ends included, as in Unity.</summary>
        public static float Range(float min, float max) => min + (float)rng.NextDouble() * (max - min);
        /// <summary>The maximum is excluded, as in Unity.</summary>
        public static int Range(int min, int max) => max <= min ? min : rng.Next(min, max);
        public static Vector2 insideUnitCircle
        {
            get
            {
                double a = rng.NextDouble() * Math.PI * 2, r = Math.Sqrt(rng.NextDouble());
                return new Vector2((float)(Math.Cos(a) * r), (float)(Math.Sin(a) * r));
            }
        }
    }

    public struct LayerMask
    {
        // The project's layer table: the built-in layers and every layer name that the game uses.
        static readonly string[] names = new string[32];
        static LayerMask()
        {
            string[] table = { "Default", "TransparentFX", "Ignore Raycast", null, "Water", "UI", null, null,
                "Ground", "Wall", "CheckGround", "PlayerInjured", "Enemy", "EnemyDie", "Boss", "Rock", "Headrock" };
            Array.Copy(table, names, table.Length);
        }
        int m_Mask;
        public int value { get { return m_Mask; } set { m_Mask = value; } }
        public static implicit operator int(LayerMask m) => m.m_Mask;
        public static implicit operator LayerMask(int i) => new LayerMask { m_Mask = i };
        public static int NameToLayer(string name) => Array.IndexOf(names, name);
        public static int GetMask(params string[] layerNames)
        {
            int mask = 0;
            foreach (string n in layerNames)
            {
                int l = NameToLayer(n);
                if (l >= 0) mask |= 1 << l;
            }
            return mask;
        }
    }

    public enum KeyCode { None = 0, Space = 32, Alpha1 = 49, D = 100, F = 102, G = 103, P = 112, R = 114, S = 115, RightArrow = 275, LeftArrow = 276 }
    public enum Space { World = 0, Self = 1 }
    public enum SendMessageOptions { RequireReceiver = 0, DontRequireReceiver = 1 }
    public enum RuntimePlatform { WindowsEditor = 7, LinuxPlayer = 13, Android = 11 }
    [Flags]
    public enum RigidbodyConstraints2D { None = 0, FreezePositionX = 1, FreezePositionY = 2, FreezePosition = 3, FreezeRotation = 4, FreezeAll = 7 }

    // ------------------------------------------------------------------ attributes
    [AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public sealed class HideInInspector : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public sealed class RangeAttribute : Attribute { public readonly float min, max; public RangeAttribute(float min, float max) { this.min = min; this.max = max; } }
    [AttributeUsage(AttributeTargets.Method, AllowMultiple = true)] public sealed class ContextMenu : Attribute { public ContextMenu(string itemName) { } }
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class CreateAssetMenuAttribute : Attribute { public string fileName { get; set; } public string menuName { get; set; } public int order { get; set; } }
}

namespace UnityEngine
{
    // ------------------------------------------------------------------ objects
    public class Object
    {
        [NonSerialized] internal bool destroyed;
        [NonSerialized] internal string m_Name = "";
        public virtual string name { get { return m_Name; } set { m_Name = value; } }

        static bool IsNull(Object o) => ReferenceEquals(o, null) || o.destroyed;
        public static implicit operator bool(Object o) => !IsNull(o);
        public static bool operator ==(Object a, Object b)
        {
            bool an = IsNull(a), bn = IsNull(b);
            if (an || bn) return an && bn;
            return ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object o) => o is Object other ? this == other : (o == null && IsNull(this));
        public override int GetHashCode() => System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this);
        public override string ToString() => name + " (" + GetType().FullName + ")";

        public static void Destroy(Object obj) { Destroy(obj, 0f); }
        public static void Destroy(Object obj, float t)
        {
            if (IsNull(obj)) return;
            Engine.ScheduleDestroy(obj, t);
        }

        public static T Instantiate<T>(T original) where T : Object => Cloner.Instantiate(original, null, false, null, null);
        public static T Instantiate<T>(T original, Transform parent) where T : Object => Cloner.Instantiate(original, parent, false, null, null);
        public static T Instantiate<T>(T original, Transform parent, bool worldPositionStays) where T : Object => Cloner.Instantiate(original, parent, worldPositionStays, null, null);
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object => Cloner.Instantiate(original, null, true, position, rotation);

        public static T FindObjectOfType<T>() where T : Object
        {
            foreach (GameObject go in Engine.objects.ToArray())
            {
                if (go.destroyed || go.isAsset || !go.activeInHierarchy) continue;
                if (typeof(T) == typeof(GameObject)) return go as T;
                foreach (Component c in go.components)
                    if (c is T t && !c.destroyed) return t;
            }
            return null;
        }

        /// <summary>Copies the fields of a non-GameObject asset such as a Material.</summary>
        internal virtual Object CloneAsset() => (Object)MemberwiseClone();
    }

    public class GameObject : Object
    {
        [NonSerialized] internal readonly List<Component> components = new List<Component>();
        [NonSerialized] internal Transform m_Transform;
        [NonSerialized] internal bool isAsset;
        [NonSerialized] internal bool m_ActiveSelf = true;
        public string tag = "Untagged";
        public int layer;

        public GameObject() : this("New Game Object") { }
        public GameObject(string name) : this(name, null) { }
        public GameObject(string name, params Type[] components)
        {
            m_Name = name;
            bool rect = components != null && components.Contains(typeof(RectTransform));
            m_Transform = rect ? new RectTransform() : new Transform();
            m_Transform.m_GameObject = this;
            this.components.Add(m_Transform);
            Engine.Register(this);
            if (components != null)
                foreach (Type t in components)
                    if (t != typeof(RectTransform) && t != typeof(Transform)) AddComponent(t);
        }
        internal GameObject(bool bare) { }

        public Transform transform => m_Transform;
        public GameObject gameObject => this;
        public bool activeSelf => m_ActiveSelf;
        public bool activeInHierarchy
        {
            get
            {
                for (Transform t = m_Transform; t != null; t = t.m_Parent)
                    if (!t.m_GameObject.m_ActiveSelf) return false;
                return true;
            }
        }

        public void SetActive(bool value)
        {
            if (m_ActiveSelf == value) return;
            bool was = activeInHierarchy;
            m_ActiveSelf = value;
            bool now = activeInHierarchy;
            if (was != now) Engine.ActiveChanged(this, now);
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
        public Component AddComponent(Type type)
        {
            Component c = (Component)Activator.CreateInstance(type, true);
            c.m_GameObject = this;
            Cloner.InitSerialized(c, type, 0);
            components.Add(c);
            Engine.ComponentAdded(c);
            return c;
        }

        public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));
        public Component GetComponent(Type type)
        {
            foreach (Component c in components)
                if (!c.destroyed && type.IsInstanceOfType(c)) return c;
            return null;
        }
        public T[] GetComponents<T>() => components.Where(c => !c.destroyed && c is T).Cast<T>().ToArray();
        public T GetComponentInChildren<T>(bool includeInactive = false)
        {
            if (!includeInactive && !activeInHierarchy) return default(T);
            foreach (Component c in components)
                if (!c.destroyed && c is T t) return t;
            foreach (Transform child in m_Transform.children)
            {
                T r = child.m_GameObject.GetComponentInChildren<T>(includeInactive);
                if (r != null) return r;
            }
            return default(T);
        }
        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            List<T> list = new List<T>();
            Collect(list, includeInactive);
            return list.ToArray();
        }
        void Collect<T>(List<T> list, bool includeInactive)
        {
            if (!includeInactive && !activeInHierarchy) return;
            foreach (Component c in components)
                if (!c.destroyed && c is T t) list.Add(t);
            foreach (Transform child in m_Transform.children) child.m_GameObject.Collect(list, includeInactive);
        }
        public T GetComponentInParent<T>()
        {
            // This also searches parents that are inactive, and Collider2D.attachedRigidbody
            // relies on it; Unity's GetComponentInParent without includeInactive returns
            // components only from active objects.
            for (Transform t = m_Transform; t != null; t = t.m_Parent)
            {
                T r = t.m_GameObject.GetComponent<T>();
                if (r != null) return r;
            }
            return default(T);
        }

        public void SendMessage(string methodName) { SendMessage(methodName, null, SendMessageOptions.RequireReceiver); }
        public void SendMessage(string methodName, SendMessageOptions options) { SendMessage(methodName, null, options); }
        public void SendMessage(string methodName, object value) { SendMessage(methodName, value, SendMessageOptions.RequireReceiver); }
        /// <summary>Calls the method of that name on every MonoBehaviour of this object; an inactive object gets nothing.</summary>
        public void SendMessage(string methodName, object value, SendMessageOptions options)
        {
            if (destroyed || !activeInHierarchy) return;
            bool received = false;
            foreach (Component c in components.ToArray())
            {
                if (!(c is MonoBehaviour mb) || c.destroyed) continue;
                MethodInfo m = Reflect.FindMessage(c.GetType(), methodName, value);
                if (m == null) continue;
                received = true;
                object[] args = m.GetParameters().Length == 0 ? null : new[] { value };
                Engine.Call(mb, m, args);
            }
            if (!received && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
        }
    }

    public class Component : Object
    {
        [NonSerialized] internal GameObject m_GameObject;
        public GameObject gameObject => m_GameObject;
        public Transform transform => m_GameObject?.m_Transform;
        public override string name { get { return m_GameObject?.name; } set { if (m_GameObject != null) m_GameObject.name = value; } }
        public string tag { get { return m_GameObject.tag; } set { m_GameObject.tag = value; } }
        public T GetComponent<T>() => m_GameObject.GetComponent<T>();
        public Component GetComponent(Type type) => m_GameObject.GetComponent(type);
        public T[] GetComponents<T>() => m_GameObject.GetComponents<T>();
        public T GetComponentInChildren<T>(bool includeInactive = false) => m_GameObject.GetComponentInChildren<T>(includeInactive);
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) => m_GameObject.GetComponentsInChildren<T>(includeInactive);
        public T GetComponentInParent<T>() => m_GameObject.GetComponentInParent<T>();
        public void SendMessage(string methodName) { m_GameObject.SendMessage(methodName, null, SendMessageOptions.RequireReceiver); }
        public void SendMessage(string methodName, object value) { m_GameObject.SendMessage(methodName, value, SendMessageOptions.RequireReceiver); }
        public void SendMessage(string methodName, SendMessageOptions options) { m_GameObject.SendMessage(methodName, null, options); }
        public void SendMessage(string methodName, object value, SendMessageOptions options) { m_GameObject.SendMessage(methodName, value, options); }
    }

    public class Behaviour : Component
    {
        [SerializeField] internal bool m_Enabled = true;
        [NonSerialized] internal bool awoken, onEnableCalled, started;
        public bool enabled
        {
            get { return m_Enabled; }
            set
            {
                if (m_Enabled == value) return;
                m_Enabled = value;
                Engine.EnabledChanged(this);
            }
        }
        public bool isActiveAndEnabled => m_Enabled && m_GameObject != null && m_GameObject.activeInHierarchy;
    }

    public class MonoBehaviour : Behaviour
    {
        public static void print(object message) { Debug.Log(message); }

        public Coroutine StartCoroutine(IEnumerator routine) => Engine.StartCoroutine(this, routine, null);
        public Coroutine StartCoroutine(string methodName)
        {
            MethodInfo m = Reflect.FindMethod(GetType(), methodName, 0);
            if (m == null) { Debug.LogError("Coroutine '" + methodName + "' couldn't be started!"); return null; }
            return Engine.StartCoroutine(this, (IEnumerator)m.Invoke(this, null), methodName);
        }
        public void StopCoroutine(IEnumerator routine) { Engine.StopCoroutines(this, co => co.root == routine); }
        public void StopCoroutine(Coroutine routine) { Engine.StopCoroutines(this, co => co == routine); }
        public void StopCoroutine(string methodName) { Engine.StopCoroutines(this, co => co.methodName == methodName); }
        public void StopAllCoroutines() { Engine.StopCoroutines(this, co => true); }

        public void Invoke(string methodName, float time) { Engine.AddInvoke(this, methodName, time, -1f); }
        public void InvokeRepeating(string methodName, float time, float repeatRate) { Engine.AddInvoke(this, methodName, time, repeatRate); }
        public void CancelInvoke() { Engine.invokes.RemoveAll(i => i.owner == this); }
        public void CancelInvoke(string methodName) { Engine.invokes.RemoveAll(i => i.owner == this && i.method == methodName); }
    }

    public class ScriptableObject : Object
    {
        /// <summary>
        /// Only the constructor runs here; Unity's CreateInstance also calls the new object's Awake
        /// and OnEnable.
        /// </summary>
        public static T CreateInstance<T>() where T : ScriptableObject => (T)Activator.CreateInstance(typeof(T), true);
    }

    // ------------------------------------------------------------------ coroutines
    public class YieldInstruction { }
    public sealed class WaitForSeconds : YieldInstruction { internal readonly float seconds; public WaitForSeconds(float seconds) { this.seconds = seconds; } }
    public sealed class WaitForEndOfFrame : YieldInstruction { }
    public sealed class WaitForFixedUpdate : YieldInstruction { }
    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current => null;
        public bool MoveNext() => keepWaiting;
        public void Reset() { }
    }
    public sealed class WaitUntil : CustomYieldInstruction
    {
        readonly Func<bool> predicate;
        public WaitUntil(Func<bool> predicate) { this.predicate = predicate; }
        public override bool keepWaiting => !predicate();
    }
    public sealed class WaitForSecondsRealtime : CustomYieldInstruction
    {
        readonly float until;
        public WaitForSecondsRealtime(float time) { until = Time.unscaledTime + time; }
        public override bool keepWaiting => Time.unscaledTime < until;
    }
    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal IEnumerator root;
        internal string methodName;
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal object waitFor;
        internal float resumeAt;
        internal int lastFrame = -1;
        internal bool done;
    }

    static class Reflect
    {
        const BindingFlags All = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
        static readonly Dictionary<(Type, string, int), MethodInfo> cache = new Dictionary<(Type, string, int), MethodInfo>();

        /// <summary>The method of that name with the given number of parameters (-1: any), searched up the class chain.</summary>
        internal static MethodInfo FindMethod(Type type, string name, int paramCount)
        {
            var key = (type, name, paramCount);
            if (cache.TryGetValue(key, out MethodInfo found)) return found;
            for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
            {
                foreach (MethodInfo m in t.GetMethods(All | BindingFlags.DeclaredOnly))
                {
                    if (m.Name != name || m.IsGenericMethodDefinition) continue;
                    int n = m.GetParameters().Length;
                    if (paramCount >= 0 ? n == paramCount : n <= 1) { found = m; break; }
                }
                if (found != null) break;
            }
            cache[key] = found;
            return found;
        }

        internal static MethodInfo FindMessage(Type type, string name, object value)
        {
            for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
            {
                MethodInfo zero = null;
                foreach (MethodInfo m in t.GetMethods(All | BindingFlags.DeclaredOnly))
                {
                    if (m.Name != name || m.IsGenericMethodDefinition) continue;
                    ParameterInfo[] ps = m.GetParameters();
                    if (ps.Length == 1 && (value == null ? !ps[0].ParameterType.IsValueType : ps[0].ParameterType.IsInstanceOfType(value))) return m;
                    if (ps.Length == 0) zero = m;
                }
                if (zero != null) return zero;
            }
            return null;
        }
    }
}

namespace UnityEngine
{
    // ------------------------------------------------------------------ transforms
    public class Transform : Component, IEnumerable
    {
        [NonSerialized] internal Transform m_Parent;
        [NonSerialized] internal readonly List<Transform> children = new List<Transform>();
        internal Vector3 m_LocalPosition;
        internal Quaternion m_LocalRotation = Quaternion.identity;
        internal Vector3 m_LocalScale = Vector3.one;

        public Vector3 localPosition { get { return m_LocalPosition; } set { m_LocalPosition = value; } }
        public Quaternion localRotation { get { return m_LocalRotation; } set { m_LocalRotation = value; } }
        public Vector3 localScale { get { return m_LocalScale; } set { m_LocalScale = value; } }
        public Vector3 localEulerAngles { get { return m_LocalRotation.eulerAngles; } set { m_LocalRotation = Quaternion.Euler(value); } }

        public Vector3 position
        {
            get { return m_Parent == null ? m_LocalPosition : m_Parent.TransformPoint(m_LocalPosition); }
            set { m_LocalPosition = m_Parent == null ? value : m_Parent.InverseTransformPoint(value); }
        }
        public Quaternion rotation
        {
            get { return m_Parent == null ? m_LocalRotation : m_Parent.rotation * m_LocalRotation; }
            set { m_LocalRotation = m_Parent == null ? value : Quaternion.Inverse(m_Parent.rotation) * value; }
        }
        public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }
        public Vector3 lossyScale => m_Parent == null ? m_LocalScale : Vector3.Scale(m_Parent.lossyScale, m_LocalScale);
        public Vector3 right => rotation * Vector3.right;
        public Vector3 up => rotation * Vector3.up;

        public Vector3 TransformPoint(Vector3 p)
        {
            Vector3 q = m_LocalPosition + m_LocalRotation * Vector3.Scale(m_LocalScale, p);
            return m_Parent == null ? q : m_Parent.TransformPoint(q);
        }
        public Vector3 InverseTransformPoint(Vector3 p)
        {
            Vector3 q = m_Parent == null ? p : m_Parent.InverseTransformPoint(p);
            q = Quaternion.Inverse(m_LocalRotation) * (q - m_LocalPosition);
            return new Vector3(Div(q.x, m_LocalScale.x), Div(q.y, m_LocalScale.y), Div(q.z, m_LocalScale.z));
        }
        static float Div(float a, float b) => b == 0f ? 0f : a / b;
        public Vector3 TransformDirection(Vector3 d) => rotation * d;

        public Transform parent { get { return m_Parent; } set { SetParent(value, true); } }
        public void SetParent(Transform p) { SetParent(p, true); }
        public void SetParent(Transform p, bool worldPositionStays)
        {
            if (ReferenceEquals(p, m_Parent)) return;
            for (Transform t = p; t != null; t = t.m_Parent)
                if (ReferenceEquals(t, this)) { Debug.LogError("Cannot parent a transform under itself"); return; }
            bool wasActive = m_GameObject.activeInHierarchy;
            Vector3 wp = position; Quaternion wr = rotation; Vector3 ws = lossyScale;
            m_Parent?.children.Remove(this);
            m_Parent = p;
            p?.children.Add(this);
            if (worldPositionStays)
            {
                position = wp;
                rotation = wr;
                Vector3 ps = p == null ? Vector3.one : p.lossyScale;
                m_LocalScale = new Vector3(Div(ws.x, ps.x), Div(ws.y, ps.y), Div(ws.z, ps.z));
            }
            if (p != null && p.m_GameObject.isAsset) Engine.MarkAsset(m_GameObject);
            bool nowActive = m_GameObject.activeInHierarchy;
            if (wasActive != nowActive) Engine.ActiveChanged(m_GameObject, nowActive);
        }

        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];
        /// <summary>
        /// A root transform keeps its place here, because only a parent's child list is reordered;
        /// Unity's SetSiblingIndex also reorders the scene's root objects.
        /// </summary>
        public void SetSiblingIndex(int index)
        {
            if (m_Parent == null) return;
            m_Parent.children.Remove(this);
            m_Parent.children.Insert(Mathf.Clamp(index, 0, m_Parent.children.Count), this);
        }
        public void SetAsFirstSibling() { SetSiblingIndex(0); }
        /// <summary>A child by name, or by a path of names separated by '/'.</summary>
        public Transform Find(string n)
        {
            Transform t = this;
            foreach (string part in n.Split('/'))
            {
                Transform next = null;
                foreach (Transform c in t.children)
                    if (c.name == part) { next = c; break; }
                if (next == null) return null;
                t = next;
            }
            return t;
        }
        [Obsolete("FindChild has been deprecated. Use Find instead")]
        public Transform FindChild(string n) => Find(n);
        public IEnumerator GetEnumerator() => children.ToList().GetEnumerator();

        public void Translate(Vector3 translation) { Translate(translation, Space.Self); }
        public void Translate(float x, float y, float z) { Translate(new Vector3(x, y, z), Space.Self); }
        public void Translate(Vector3 translation, Space relativeTo)
        {
            position += relativeTo == Space.World ? translation : TransformDirection(translation);
        }
        public void Rotate(Vector3 eulers) { Rotate(eulers, Space.Self); }
        public void Rotate(float x, float y, float z) { Rotate(new Vector3(x, y, z), Space.Self); }
        public void Rotate(Vector3 eulers, Space relativeTo)
        {
            Quaternion e = Quaternion.Euler(eulers);
            if (relativeTo == Space.Self) m_LocalRotation = m_LocalRotation * e;
            else rotation = e * rotation;
        }
    }

    public sealed class RectTransform : Transform
    {
        public Vector2 sizeDelta;
        public Vector2 anchoredPosition
        {
            // This reads the local position's x and y; Unity measures anchoredPosition from the
            // anchor reference point, which gives the same values only when the anchors sit at the
            // parent's pivot.
            get { return new Vector2(m_LocalPosition.x, m_LocalPosition.y); }
            set { m_LocalPosition = new Vector3(value.x, value.y, m_LocalPosition.z); }
        }
    }
}

namespace UnityEngine
{
    // ------------------------------------------------------------------ the host: lifecycle and frames
    /// <summary>
    /// The host's side of the engine, for example/ and the tests: build the scene and the prefabs with the lifecycle
    /// held back (<see cref="Loading"/>), start it, run frames. The frame order follows the engine's: Start, then
    /// FixedUpdate and the physics step as often as the fixed clock says, Update, Invoke, coroutines, LateUpdate,
    /// end-of-frame coroutines, delayed destroys.
    /// </summary>
    public static class Engine
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<InvokeEntry> invokes = new List<InvokeEntry>();
        static readonly List<KeyValuePair<Object, float>> destroys = new List<KeyValuePair<Object, float>>();
        static float fixedAccumulator;

        /// <summary>While true, new objects and components are built without Awake/OnEnable, as a scene file is read.</summary>
        public static bool Loading;
        /// <summary>Whether Debug.Log writes to standard output.</summary>
        public static bool PrintLog = true;
        /// <summary>For the plug-in stand-ins in this assembly: after each Update pass, after each FixedUpdate pass, and on Reset.</summary>
        internal static event Action Updated, FixedUpdated, Resetting;

        /// <summary>Forgets the whole scene and the engine's clocks and input, for a fresh start in the same process.</summary>
        public static void Reset()
        {
            foreach (GameObject go in objects)
            {
                go.destroyed = true;
                foreach (Component c in go.components) c.destroyed = true;
            }
            objects.Clear(); behaviours.Clear(); coroutines.Clear(); invokes.Clear(); destroys.Clear();
            Physics2D.Reset();
            Resources.Clear();
            Time.Reset();
            Input.Reset();
            PlayerPrefs.Unload();
            fixedAccumulator = 0f;
            Loading = false;
            Resetting?.Invoke();
        }

        /// <summary>Marks a hierarchy built while <see cref="Loading"/> as a prefab: it stays out of the scene.</summary>
        public static GameObject MakePrefab(GameObject go) { MarkAsset(go); return go; }

        /// <summary>Ends loading: Awake and OnEnable for every active object, in the order they were made.</summary>
        public static void StartScene()
        {
            Loading = false;
            foreach (GameObject go in objects.ToArray())
                if (!go.destroyed && !go.isAsset && go.activeInHierarchy) WakeObject(go);
        }

        /// <summary>Runs one frame of dt seconds (unscaled).</summary>
        public static void Step(float dt = 1f / 60f)
        {
            Time.BeginFrame(dt);
            RunStarts();
            fixedAccumulator += Time.deltaTime;
            // Every fixed step that the accumulated time owes runs here, however long the frame
            // was; Unity caps a frame's delta at Time.maximumDeltaTime, a third of a second by
            // default, and that bounds the catch-up.
            while (fixedAccumulator >= Time.fixedDeltaTime - 1e-6f)
            {
                fixedAccumulator -= Time.fixedDeltaTime;
                Time.inFixedStep = true;
                Time.fixedTime += Time.fixedDeltaTime;
                CallAll("FixedUpdate");
                FixedUpdated?.Invoke();
                Physics2D.Simulate(Time.fixedDeltaTime);
                RunCoroutines(c => c is WaitForFixedUpdate);
                Time.inFixedStep = false;
            }
            CallAll("Update");
            Updated?.Invoke();
            RunInvokes();
            RunCoroutines(c => !(c is WaitForEndOfFrame));
            CallAll("LateUpdate");
            RunCoroutines(c => c is WaitForEndOfFrame);
            RunDestroys();
            PlayerPrefs.Flush();
            Input.EndFrame();
        }

        /// <summary>Runs frames of 1/60 s until that much time has passed on the unscaled clock.</summary>
        public static void Run(float seconds)
        {
            int frames = Math.Max(1, (int)Math.Round(seconds * 60f));
            for (int i = 0; i < frames; i++) Step(1f / 60f);
        }

        /// <summary>Host call: the scene's root objects, in the order they were made.</summary>
        public static IEnumerable<GameObject> Roots => objects.Where(o => !o.destroyed && !o.isAsset && o.m_Transform.m_Parent == null).ToList();

        /// <summary>Host call: a scene object by its path of names from a root ("MapLv/Levels/Level1"), active or not.</summary>
        public static GameObject Find(string path)
        {
            string[] parts = path.Trim('/').Split(new[] { '/' }, 2);
            GameObject root = Roots.FirstOrDefault(o => o.name == parts[0]);
            if (root == null || parts.Length == 1) return root;
            return root.m_Transform.Find(parts[1])?.m_GameObject;
        }

        internal static void Register(GameObject go) { objects.Add(go); }

        static bool Live(GameObject go) => !Loading && go != null && !go.isAsset && !go.destroyed;

        internal static void MarkAsset(GameObject go)
        {
            go.isAsset = true;
            foreach (Transform c in go.m_Transform.children) MarkAsset(c.m_GameObject);
        }

        internal static void ComponentAdded(Component c)
        {
            ComponentAddedQuiet(c);
            if (c is Behaviour b && Live(c.m_GameObject) && c.m_GameObject.activeInHierarchy) Wake(b);
        }

        internal static void ComponentAddedQuiet(Component c)
        {
            if (c is MonoBehaviour mb) behaviours.Add(mb);
            Physics2D.Added(c);
            if (c is ParticleSystem ps && ps.destroyWhenDone && !c.m_GameObject.isAsset) ScheduleDestroy(c.m_GameObject, ps.duration);
        }

        static void Wake(Behaviour b)
        {
            GameObject go = b.m_GameObject;
            if (b.destroyed || !go.activeInHierarchy) return;
            if (!b.awoken)
            {
                b.awoken = true;
                if (b is MonoBehaviour mb) CallMessage(mb, "Awake");
            }
            if (b.m_Enabled && !b.onEnableCalled && !b.destroyed && go.activeInHierarchy)
            {
                b.onEnableCalled = true;
                if (b is MonoBehaviour mb) CallMessage(mb, "OnEnable");
            }
        }

        static void WakeObject(GameObject go)
        {
            foreach (Component c in go.components.ToArray())
            {
                if (!go.activeInHierarchy) return;
                if (c is Behaviour b) Wake(b);
            }
        }

        static void WakeHierarchy(GameObject go)
        {
            if (go.destroyed || !go.activeInHierarchy) return;
            WakeObject(go);
            foreach (Transform child in go.m_Transform.children.ToArray())
                if (child.m_GameObject.m_ActiveSelf) WakeHierarchy(child.m_GameObject);
        }

        static void SleepHierarchy(GameObject go)
        {
            foreach (Component c in go.components.ToArray())
            {
                // A body leaves the simulation with its object and comes back at rest.
                if (c is Rigidbody2D rb) { rb.velocity = Vector2.zero; rb.angularVelocity = 0f; }
                if (c is Collider2D col) Physics2D.Left(col);
                if (c is Behaviour b && b.onEnableCalled)
                {
                    b.onEnableCalled = false;
                    if (b is MonoBehaviour mb) CallMessage(mb, "OnDisable");
                }
            }
            coroutines.RemoveAll(co => co.owner.m_GameObject == go);
            foreach (Transform child in go.m_Transform.children.ToArray())
                if (child.m_GameObject.m_ActiveSelf) SleepHierarchy(child.m_GameObject);
        }

        internal static void ActiveChanged(GameObject go, bool nowActive)
        {
            if (!Live(go)) return;
            if (nowActive) WakeHierarchy(go); else SleepHierarchy(go);
        }

        internal static void EnabledChanged(Behaviour b)
        {
            if (!Live(b.m_GameObject) || !b.m_GameObject.activeInHierarchy) return;
            if (b.m_Enabled) Wake(b);
            else if (b.onEnableCalled)
            {
                b.onEnableCalled = false;
                if (b is MonoBehaviour mb) CallMessage(mb, "OnDisable");
            }
        }

        /// <summary>Calls a method and logs what it throws, as the engine does, so one script's fault does not stop the frame.</summary>
        internal static object Call(object target, MethodInfo m, object[] args)
        {
            try { return m.Invoke(target, args); }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException ?? e); }
            catch (ArgumentException e) { Debug.LogException(e); }
            return null;
        }

        internal static object CallMessage(MonoBehaviour mb, string name)
        {
            MethodInfo m = Reflect.FindMethod(mb.GetType(), name, 0);
            return m == null ? null : Call(mb, m, null);
        }

        static bool Runs(MonoBehaviour mb) => !mb.destroyed && mb.onEnableCalled && !mb.m_GameObject.isAsset && !mb.m_GameObject.destroyed;

        static void RunStarts()
        {
            foreach (MonoBehaviour mb in behaviours.ToArray())
            {
                if (!Runs(mb) || mb.started) continue;
                mb.started = true;
                if (CallMessage(mb, "Start") is IEnumerator routine) StartCoroutine(mb, routine, "Start");
            }
        }

        static void CallAll(string name)
        {
            foreach (MonoBehaviour mb in behaviours.ToArray())
            {
                if (!Runs(mb) || !mb.started) continue;
                MethodInfo m = Reflect.FindMethod(mb.GetType(), name, 0);
                if (m != null) Call(mb, m, null);
            }
        }

        // ---- coroutines
        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            if (routine == null) return null;
            if (owner.m_GameObject == null || !owner.m_GameObject.activeInHierarchy || owner.m_GameObject.isAsset)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return null;
            }
            Coroutine co = new Coroutine { owner = owner, root = routine, methodName = methodName };
            co.stack.Push(routine);
            coroutines.Add(co);
            Advance(co);
            return co;
        }

        internal static void StopCoroutines(MonoBehaviour owner, Predicate<Coroutine> which)
        {
            foreach (Coroutine co in coroutines.Where(c => c.owner == owner && which(c)).ToList())
            {
                co.done = true;
                coroutines.Remove(co);
            }
        }

        static void Advance(Coroutine co)
        {
            co.lastFrame = Time.frameCount;
            while (!co.done)
            {
                IEnumerator top = co.stack.Peek();
                bool moved;
                try { moved = top.MoveNext(); }
                catch (Exception e) { Debug.LogException(e); moved = false; co.stack.Clear(); }
                if (!moved)
                {
                    if (co.stack.Count > 0) co.stack.Pop();
                    if (co.stack.Count == 0) { co.done = true; coroutines.Remove(co); }
                    continue;
                }
                object y = top.Current;
                if (y is IEnumerator nested && !(y is CustomYieldInstruction)) { co.stack.Push(nested); continue; }
                co.waitFor = y;
                if (y is WaitForSeconds w) co.resumeAt = Time.time + w.seconds;
                return;
            }
        }

        static void RunCoroutines(Func<object, bool> phase)
        {
            foreach (Coroutine co in coroutines.ToArray())
            {
                if (co.done || !phase(co.waitFor)) continue;
                if (co.owner.destroyed || co.owner.m_GameObject.destroyed || !co.owner.m_GameObject.activeInHierarchy) { co.done = true; coroutines.Remove(co); continue; }
                if (co.lastFrame == Time.frameCount && !(co.waitFor is WaitForEndOfFrame) && !(co.waitFor is WaitForFixedUpdate)) continue;
                if (Ready(co)) Advance(co);
            }
        }

        static bool Ready(Coroutine co)
        {
            switch (co.waitFor)
            {
                case WaitForSeconds _: return Time.time >= co.resumeAt;
                case CustomYieldInstruction c: return !c.keepWaiting;
                case Coroutine other: return other.done;
                case AsyncOperation op: return op.isDone;
                default: return true;
            }
        }

        // ---- Invoke
        internal sealed class InvokeEntry { public MonoBehaviour owner; public string method; public float due; public float repeat; }

        internal static void AddInvoke(MonoBehaviour owner, string method, float time, float repeat)
        {
            invokes.Add(new InvokeEntry { owner = owner, method = method, due = Time.time + time, repeat = repeat });
        }

        static void RunInvokes()
        {
            foreach (InvokeEntry e in invokes.ToArray())
            {
                if (!invokes.Contains(e) || e.due > Time.time) continue;
                if (e.owner.destroyed) { invokes.Remove(e); continue; }
                if (e.repeat > 0f) e.due += e.repeat; else invokes.Remove(e);
                MethodInfo m = Reflect.FindMethod(e.owner.GetType(), e.method, 0);
                if (m == null) Debug.LogError("Trying to Invoke method: " + e.owner.GetType().Name + "." + e.method + " couldn't be called.");
                else Call(e.owner, m, null);
            }
        }

        // ---- Destroy
        internal static void ScheduleDestroy(Object obj, float t) { destroys.Add(new KeyValuePair<Object, float>(obj, Time.time + t)); }

        static void RunDestroys()
        {
            foreach (var d in destroys.ToArray())
            {
                if (d.Value > Time.time) continue;
                destroys.Remove(d);
                DestroyNow(d.Key);
            }
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj.destroyed) return;
            if (obj is GameObject go)
            {
                if (Live(go) && go.activeInHierarchy) SleepHierarchy(go);
                CallOnDestroy(go);
                go.m_Transform.m_Parent?.children.Remove(go.m_Transform);
                go.m_Transform.m_Parent = null;
                Forget(go);
            }
            else if (obj is Component c)
            {
                if (c is Transform) { Debug.LogError("Destroying the transform component is not permitted."); return; }
                if (c is Behaviour b && b.onEnableCalled)
                {
                    b.onEnableCalled = false;
                    if (b is MonoBehaviour mb) CallMessage(mb, "OnDisable");
                }
                if (c is MonoBehaviour m2 && m2.awoken) CallMessage(m2, "OnDestroy");
                c.destroyed = true;
                c.m_GameObject.components.Remove(c);
                ForgetComponent(c);
            }
            else obj.destroyed = true;
        }

        static void CallOnDestroy(GameObject go)
        {
            foreach (Component c in go.components.ToArray())
                if (c is MonoBehaviour mb && mb.awoken && !mb.destroyed) CallMessage(mb, "OnDestroy");
            foreach (Transform child in go.m_Transform.children.ToArray()) CallOnDestroy(child.m_GameObject);
        }

        static void Forget(GameObject go)
        {
            go.destroyed = true;
            objects.Remove(go);
            foreach (Component c in go.components) { c.destroyed = true; ForgetComponent(c); }
            foreach (Transform child in go.m_Transform.children) Forget(child.m_GameObject);
        }

        static void ForgetComponent(Component c)
        {
            if (c is MonoBehaviour mb)
            {
                behaviours.Remove(mb);
                coroutines.RemoveAll(co => co.owner == mb);
                invokes.RemoveAll(i => i.owner == mb);
            }
            Physics2D.Removed(c);
        }
    }

    /// <summary>Instantiate: copies a hierarchy with its components and points references inside the copy at the copy.</summary>
    static class Cloner
    {
        const BindingFlags Fields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        static readonly Assembly EngineAssembly = typeof(Object).Assembly;

        internal static T Instantiate<T>(T original, Transform parent, bool worldPositionStays, Vector3? position, Quaternion? rotation) where T : Object
        {
            if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject src = original as GameObject ?? (original as Component)?.gameObject;
            // The copy of a non-GameObject asset keeps the source's name; Unity's Instantiate adds
            // "(Clone)" to the name of any copied object.
            if (src == null) return (T)original.CloneAsset();

            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            GameObject root = CloneObject(src, map);
            root.m_Name = src.m_Name + "(Clone)";
            foreach (var pair in map.ToList())
                if (pair.Key is Component from) CopyFields(from, pair.Value, from.GetType(), map);

            Transform rt = root.m_Transform;
            if (parent != null)
            {
                rt.m_Parent = parent;
                parent.children.Add(rt);
                if (parent.m_GameObject.isAsset) Engine.MarkAsset(root);
                if (worldPositionStays && position == null) { rt.position = src.m_Transform.position; rt.rotation = src.m_Transform.rotation; }
            }
            else if (src.m_Transform.m_Parent != null)
            {
                rt.m_LocalPosition = src.m_Transform.position;
                rt.m_LocalRotation = src.m_Transform.rotation;
                rt.m_LocalScale = src.m_Transform.lossyScale;
            }
            if (position != null) rt.position = position.Value;
            if (rotation != null) rt.rotation = rotation.Value;

            foreach (object o in map.Values)
                if (o is Component c) Engine.ComponentAddedQuiet(c);
            Engine.ActiveChanged(root, root.activeInHierarchy);
            return original is GameObject ? (T)(Object)root : (T)map[original];
        }

        /// <summary>
        /// As the engine's serializer leaves them: a serialized string, list, array or serializable class of a game
        /// script is never null.
        /// </summary>
        internal static void InitSerialized(object target, Type type, int depth)
        {
            if (depth > 7) return;
            for (Type t = type; t != null && t.Assembly != EngineAssembly && t != typeof(object); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(Fields))
                {
                    if (f.IsNotSerialized || f.IsLiteral || f.IsInitOnly || f.GetValue(target) != null) continue;
                    if (!f.IsPublic && f.GetCustomAttribute<SerializeField>() == null) continue;
                    Type ft = f.FieldType;
                    if (ft == typeof(string)) f.SetValue(target, "");
                    else if (ft.IsArray) f.SetValue(target, Array.CreateInstance(ft.GetElementType(), 0));
                    else if (ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>)) f.SetValue(target, Activator.CreateInstance(ft));
                    else if (ft.IsClass && !ft.IsAbstract && !typeof(Object).IsAssignableFrom(ft) && !typeof(Delegate).IsAssignableFrom(ft)
                        && ft.IsDefined(typeof(SerializableAttribute), false) && ft.GetConstructor(Type.EmptyTypes) != null)
                    {
                        object value = Activator.CreateInstance(ft);
                        InitSerialized(value, ft, depth + 1);
                        f.SetValue(target, value);
                    }
                }
            }
        }

        static GameObject CloneObject(GameObject src, Dictionary<object, object> map)
        {
            GameObject go = new GameObject(true) { m_Name = src.m_Name, tag = src.tag, layer = src.layer, m_ActiveSelf = src.m_ActiveSelf };
            map[src] = go;
            foreach (Component c in src.components)
            {
                if (c.destroyed) continue;
                Component copy = (Component)Activator.CreateInstance(c.GetType(), true);
                copy.m_GameObject = go;
                go.components.Add(copy);
                map[c] = copy;
                if (c is Transform) go.m_Transform = (Transform)copy;
            }
            Engine.Register(go);
            foreach (Transform child in src.m_Transform.children)
            {
                GameObject cc = CloneObject(child.m_GameObject, map);
                cc.m_Transform.m_Parent = go.m_Transform;
                go.m_Transform.children.Add(cc.m_Transform);
            }
            return go;
        }

        static void CopyFields(object from, object to, Type type, Dictionary<object, object> map)
        {
            for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
            {
                bool engineType = t.Assembly == EngineAssembly;
                foreach (FieldInfo f in t.GetFields(Fields))
                {
                    if (f.IsNotSerialized || f.IsLiteral || f.IsInitOnly) continue;
                    if (!engineType && !f.IsPublic && f.GetCustomAttribute<SerializeField>() == null) continue;
                    if (!CopyValue(f.GetValue(from), f.FieldType, engineType, map, out object value)) continue;
                    f.SetValue(to, value);
                }
            }
        }

        /// <summary>The copy of one serialized value; false where the engine would not serialize it.</summary>
        static bool CopyValue(object v, Type type, bool engineType, Dictionary<object, object> map, out object result)
        {
            result = v;
            if (v == null) return engineType || typeof(Object).IsAssignableFrom(type) || type.IsArray || type == typeof(string);
            if (v is Object uo) { result = map.TryGetValue(uo, out object m) ? m : uo; return true; }
            Type vt = v.GetType();
            if (vt.IsPrimitive || vt.IsEnum || v is string || vt.IsValueType) return true;
            if (v is Array arr)
            {
                Type et = vt.GetElementType();
                Array copy = Array.CreateInstance(et, arr.Length);
                for (int i = 0; i < arr.Length; i++)
                    if (CopyValue(arr.GetValue(i), et, engineType, map, out object e)) copy.SetValue(e, i);
                result = copy;
                return true;
            }
            if (vt.IsGenericType && vt.GetGenericTypeDefinition() == typeof(List<>))
            {
                Type et = vt.GetGenericArguments()[0];
                IList list = (IList)Activator.CreateInstance(vt);
                foreach (object item in (IList)v)
                    if (CopyValue(item, et, engineType, map, out object e)) list.Add(e);
                result = list;
                return true;
            }
            if (vt.IsDefined(typeof(SerializableAttribute), false) && !typeof(Delegate).IsAssignableFrom(vt))
            {
                object copy = vt.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
                    ? Activator.CreateInstance(vt, true)
                    : System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(vt);
                CopyFields(v, copy, vt, map);
                result = copy;
                return true;
            }
            return engineType;
        }
    }
}

namespace UnityEngine
{
    // ------------------------------------------------------------------ time, input, log, application
    public static class Time
    {
        static float frameDelta;
        internal static bool inFixedStep;
        /// <summary>
        /// This still returns the frame's time while FixedUpdate runs; Unity returns Time.fixedTime
        /// when time is read inside FixedUpdate.
        /// </summary>
        public static float time { get; private set; }
        public static float fixedTime { get; internal set; }
        public static float deltaTime => inFixedStep ? fixedDeltaTime : frameDelta;
        public static float unscaledDeltaTime { get; private set; }
        public static float unscaledTime { get; private set; }
        public static float fixedDeltaTime { get; set; } = 0.02f;
        public static float timeScale { get; set; } = 1f;
        public static int frameCount { get; private set; }

        internal static void BeginFrame(float dt)
        {
            unscaledDeltaTime = dt;
            unscaledTime += dt;
            frameDelta = dt * timeScale;
            time += frameDelta;
            frameCount++;
        }
        internal static void Reset()
        {
            time = fixedTime = frameDelta = unscaledDeltaTime = unscaledTime = 0f;
            timeScale = 1f;
            frameCount = 0;
        }
    }

    public static class Input
    {
        static readonly HashSet<KeyCode> held = new HashSet<KeyCode>(), down = new HashSet<KeyCode>(), up = new HashSet<KeyCode>();
        static readonly bool[] mouseHeld = new bool[3], mouseDown = new bool[3];
        public static Vector3 mousePosition { get; set; }

        public static bool GetKey(KeyCode key) => held.Contains(key);
        public static bool GetKeyDown(KeyCode key) => down.Contains(key);
        public static bool GetKeyUp(KeyCode key) => up.Contains(key);
        public static bool GetMouseButtonDown(int button) => mouseDown[button];

        /// <summary>Host call: a key goes down or up before the next frame.</summary>
        public static void SetKey(KeyCode key, bool pressed)
        {
            if (pressed && held.Add(key)) down.Add(key);
            if (!pressed && held.Remove(key)) up.Add(key);
        }
        /// <summary>Host call: a mouse button (or a touch) goes down or up before the next frame.</summary>
        public static void SetMouseButton(int button, bool pressed)
        {
            if (pressed && !mouseHeld[button]) mouseDown[button] = true;
            mouseHeld[button] = pressed;
        }
        internal static void EndFrame()
        {
            down.Clear(); up.Clear();
            for (int i = 0; i < 3; i++) mouseDown[i] = false;
        }
        internal static void Reset()
        {
            held.Clear(); EndFrame();
            for (int i = 0; i < 3; i++) mouseHeld[i] = false;
            mousePosition = Vector3.zero;
        }
    }

    public enum LogType { Error = 0, Assert = 1, Warning = 2, Log = 3, Exception = 4 }

    public static class Debug
    {
        public static void Log(object message) { Write(LogType.Log, message); }
        public static void LogWarning(object message) { Write(LogType.Warning, message); }
        public static void LogError(object message) { Write(LogType.Error, message); }
        public static void LogException(Exception e) { Write(LogType.Exception, e.GetType().Name + ": " + e.Message + "\n" + e.StackTrace); }
        public static void DrawLine(Vector3 start, Vector3 end) { }
        public static void DrawLine(Vector3 start, Vector3 end, Color color) { }

        static void Write(LogType type, object message)
        {
            string text = message == null ? "Null" : message.ToString();
            if (Engine.PrintLog)
            {
                string prefix = type == LogType.Log ? "" : type == LogType.Warning ? "Warning: " : type == LogType.Exception ? "Exception: " : "Error: ";
                Console.WriteLine(prefix + text);
            }
            Application.Raise(text, type);
        }
    }

    public static class Gizmos
    {
        public static void DrawLine(Vector3 from, Vector3 to) { }
    }

    public static class Application
    {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);
        public static event LogCallback logMessageReceived;
        /// <summary>
        /// The stack-trace argument is always empty here, and an exception's trace is instead
        /// folded into the message text by LogException; Unity passes the trace in that argument.
        /// </summary>
        internal static void Raise(string text, LogType type) { logMessageReceived?.Invoke(text, "", type); }

        static string persistent;
        /// <summary>The game's data folder; the host gives it one of its own.</summary>
        public static string persistentDataPath
        {
            get { return persistent ?? (persistent = Path.Combine(AppContext.BaseDirectory, "data")); }
            set { persistent = value; Directory.CreateDirectory(value); PlayerPrefs.Unload(); }
        }
        public static string dataPath { get; set; } = AppContext.BaseDirectory.TrimEnd('/', '\\');
        public static bool isPlaying => true;
        /// <summary>
        /// This always returns Android, whatever machine runs the code; Unity reports the platform
        /// that is actually running.
        /// </summary>
        public static RuntimePlatform platform => RuntimePlatform.Android;
        /// <summary>
        /// This only writes the address to the log; Unity opens it in the system's browser or
        /// handler.
        /// </summary>
        public static void OpenURL(string url) { Debug.Log("OpenURL: " + url); }
    }

    public static class Screen
    {
        /// <summary>
        /// Width and height are fixed values that the host may change; Unity reports the real
        /// window's size and offers no setters.
        /// </summary>
        public static int width { get; set; } = 1280;
        public static int height { get; set; } = 720;
    }

    /// <summary>Kept in a JSON file in the data folder, written at the end of each frame that changed it.</summary>
    public class PlayerPrefs
    {
        sealed class Store
        {
            public Dictionary<string, int> ints { get; set; } = new Dictionary<string, int>();
            public Dictionary<string, float> floats { get; set; } = new Dictionary<string, float>();
            public Dictionary<string, string> strings { get; set; } = new Dictionary<string, string>();
        }
        static Store store;
        static bool dirty;
        public static string FilePath => Path.Combine(Application.persistentDataPath, "playerprefs.json");

        static Store S
        {
            get
            {
                if (store != null) return store;
                store = File.Exists(FilePath) ? JsonSerializer.Deserialize<Store>(File.ReadAllText(FilePath)) : new Store();
                return store;
            }
        }
        internal static void Unload() { Flush(); store = null; }
        internal static void Flush()
        {
            if (!dirty || store == null) return;
            Directory.CreateDirectory(Application.persistentDataPath);
            File.WriteAllText(FilePath, JsonSerializer.Serialize(store, new JsonSerializerOptions { WriteIndented = true }));
            dirty = false;
        }
        static void Remove(string key) { S.ints.Remove(key); S.floats.Remove(key); S.strings.Remove(key); }

        public static void SetInt(string key, int value) { Remove(key); S.ints[key] = value; dirty = true; }
        public static void SetFloat(string key, float value) { Remove(key); S.floats[key] = value; dirty = true; }
        public static void SetString(string key, string value) { Remove(key); S.strings[key] = value; dirty = true; }
        public static int GetInt(string key) => GetInt(key, 0);
        public static int GetInt(string key, int defaultValue) => S.ints.TryGetValue(key, out int v) ? v : defaultValue;
        public static float GetFloat(string key) => GetFloat(key, 0f);
        public static float GetFloat(string key, float defaultValue) => S.floats.TryGetValue(key, out float v) ? v : defaultValue;
        public static string GetString(string key) => GetString(key, "");
        public static string GetString(string key, string defaultValue) => S.strings.TryGetValue(key, out string v) ? v : defaultValue;
        public static bool HasKey(string key) => S.ints.ContainsKey(key) || S.floats.ContainsKey(key) || S.strings.ContainsKey(key);
        public static void DeleteAll() { store = new Store(); dirty = true; }
        public static void Save() { dirty = true; Flush(); }
    }

    // ------------------------------------------------------------------ assets and Resources
    public static class Resources
    {
        static readonly Dictionary<string, Object> registered = new Dictionary<string, Object>();
        /// <summary>The folder that holds the game's Resources (copied next to the program).</summary>
        public static string Root { get; set; } = Path.Combine(AppContext.BaseDirectory, "Resources");

        /// <summary>Host call: an asset that the engine would have imported, such as a prefab, under its Resources path.</summary>
        public static void Register(string path, Object asset) { registered[path] = asset; }
        internal static void Clear() { registered.Clear(); }

        public static T Load<T>(string path) where T : Object => (T)Load(path, typeof(T));
        public static Object Load(string path, Type type)
        {
            if (registered.TryGetValue(path, out Object asset))
            {
                if (type.IsInstanceOfType(asset)) return asset;
                if (asset is GameObject go && typeof(Component).IsAssignableFrom(type)) return go.GetComponent(type);
            }
            string dir = Path.GetDirectoryName(Path.Combine(Root, path));
            if (!Directory.Exists(dir)) return null;
            string file = Directory.GetFiles(dir, Path.GetFileName(path) + ".*").OrderBy(f => f).FirstOrDefault();
            if (file == null) return null;
            if (type == typeof(TextAsset) || type == typeof(Object))
            {
                if (!file.EndsWith(".png", StringComparison.OrdinalIgnoreCase)) return new TextAsset(File.ReadAllText(file)) { name = Path.GetFileName(path) };
            }
            // A PNG requested as a plain Object gives null, because only a request for Texture2D
            // or Texture reads an image; Unity's Resources.Load returns the imported texture.
            if (type == typeof(Texture2D) || type == typeof(Texture))
            {
                Texture2D tex = new Texture2D(2, 2) { name = Path.GetFileName(path) };
                tex.LoadImage(File.ReadAllBytes(file));
                return tex;
            }
            return null;
        }
    }

    public class TextAsset : Object
    {
        public TextAsset(string text) { this.text = text; }
        public string text { get; }
    }

    public class Texture : Object
    {
        public virtual int width { get; protected set; }
        public virtual int height { get; protected set; }
    }

    public class Texture2D : Texture
    {
        byte[] png;
        public Texture2D(int width, int height) { this.width = width; this.height = height; }
        /// <summary>Reads the size from a PNG's header; the pixels are kept as they are.</summary>
        public bool LoadImage(byte[] data)
        {
            // Any data other than a PNG gives false and leaves the size as it was; Unity's
            // LoadImage also reads JPG.
            if (data == null || data.Length < 24 || data[1] != (byte)'P' || data[2] != (byte)'N' || data[3] != (byte)'G') return false;
            width = (data[16] << 24) | (data[17] << 16) | (data[18] << 8) | data[19];
            height = (data[20] << 24) | (data[21] << 16) | (data[22] << 8) | data[23];
            png = data;
            return true;
        }
        /// <summary>The loaded PNG, or a blank PNG of this size.</summary>
        public byte[] EncodeToPNG() => png ?? Png.Blank(width, height);
    }

    static class Png
    {
        internal static byte[] Blank(int w, int h)
        {
            var ms = new MemoryStream();
            ms.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 }, 0, 8);
            var ihdr = new MemoryStream();
            WriteInt(ihdr, w); WriteInt(ihdr, h);
            ihdr.Write(new byte[] { 8, 6, 0, 0, 0 }, 0, 5);
            Chunk(ms, "IHDR", ihdr.ToArray());
            var raw = new MemoryStream();
            using (var z = new System.IO.Compression.ZLibStream(raw, System.IO.Compression.CompressionLevel.Optimal, true))
            {
                byte[] row = new byte[1 + w * 4];
                for (int y = 0; y < h; y++) z.Write(row, 0, row.Length);
            }
            Chunk(ms, "IDAT", raw.ToArray());
            Chunk(ms, "IEND", new byte[0]);
            return ms.ToArray();
        }
        static void WriteInt(Stream s, int v) { s.WriteByte((byte)(v >> 24)); s.WriteByte((byte)(v >> 16)); s.WriteByte((byte)(v >> 8)); s.WriteByte((byte)v); }
        static void Chunk(Stream s, string type, byte[] data)
        {
            WriteInt(s, data.Length);
            byte[] t = Encoding.ASCII.GetBytes(type);
            s.Write(t, 0, 4);
            s.Write(data, 0, data.Length);
            uint crc = Crc(t, 0xFFFFFFFFu);
            crc = Crc(data, crc) ^ 0xFFFFFFFFu;
            WriteInt(s, (int)crc);
        }
        static uint Crc(byte[] data, uint crc)
        {
            foreach (byte b in data)
            {
                crc ^= b;
                for (int k = 0; k < 8; k++) crc = (crc & 1) != 0 ? 0xEDB88320u ^ (crc >> 1) : crc >> 1;
            }
            return crc;
        }
    }

    public class Sprite : Object
    {
        public Texture2D texture { get; private set; }
        public Rect rect { get; private set; }
        public Vector2 pivot { get; private set; }
        public float pixelsPerUnit { get; private set; } = 100f;
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) => Create(texture, rect, pivot, 100f);
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit) =>
            new Sprite { texture = texture, rect = rect, pivot = pivot, pixelsPerUnit = pixelsPerUnit, name = texture?.name ?? "sprite" };
        /// <summary>Host call: a named placeholder sprite of the given size in world units.</summary>
        public static Sprite Placeholder(string name, float width = 1f, float height = 1f) =>
            new Sprite { rect = new Rect(0, 0, width * 100f, height * 100f), name = name };
        /// <summary>
        /// The bounds are centred on the origin whatever the pivot is; Unity shifts the centre of a
        /// sprite's bounds by its pivot.
        /// </summary>
        public Bounds bounds => new Bounds(Vector3.zero, new Vector3(rect.width / pixelsPerUnit, rect.height / pixelsPerUnit, 0));
    }

    public class Material : Object
    {
        public Color color = Color.white;
        public Material(string name) { this.name = name; }
        public Material(Material source) { name = source.name; color = source.color; }
    }

    public class AudioClip : Object
    {
        public float length { get; }
        /// <summary>Host call: a named clip of the given length (the sound itself is missing).</summary>
        public AudioClip(string name, float length) { this.name = name; this.length = length; }
    }

    public class GUIStyle { }

    /// <summary>JSON of an object's public fields (and [SerializeField] ones), as the engine writes it.</summary>
    public static class JsonUtility
    {
        static readonly JsonSerializerOptions options = new JsonSerializerOptions { IncludeFields = true };
        /// <summary>
        /// System.Text.Json writes public fields and public properties, and it skips private
        /// [SerializeField] fields; Unity's JsonUtility writes only fields, including private
        /// [SerializeField] ones, and never properties.
        /// </summary>
        public static string ToJson(object obj) => JsonSerializer.Serialize(obj, obj.GetType(), options);
        public static T FromJson<T>(string json) => JsonSerializer.Deserialize<T>(json, options);
    }
}

namespace UnityEngine
{
    // ------------------------------------------------------------------ rendering, camera, sound, particles (values only)
    public class Renderer : Component
    {
        public bool enabled = true;
        public int sortingOrder;
        public Material sharedMaterial;
        /// <summary>
        /// This returns the shared material itself; Unity's renderer.material makes a copy of the
        /// shared material the first time it is read, so changes stay on that one renderer.
        /// </summary>
        public Material material { get { return sharedMaterial; } set { sharedMaterial = value; } }
        public virtual Bounds bounds => new Bounds(transform.position, Vector3.zero);
    }

    public sealed class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
        public bool flipX, flipY;
        public override Bounds bounds
        {
            get
            {
                Vector3 s = sprite == null ? Vector3.zero : sprite.bounds.size;
                Vector3 l = transform.lossyScale;
                // The world box around the turned sprite, as the engine gives it.
                float w = Math.Abs(s.x * l.x), h = Math.Abs(s.y * l.y), a = transform.eulerAngles.z * Mathf.Deg2Rad;
                float cos = Math.Abs((float)Math.Cos(a)), sin = Math.Abs((float)Math.Sin(a));
                // The box is centred on the object's position whatever the sprite's pivot is;
                // Unity offsets the box by the pivot.
                return new Bounds(transform.position, new Vector3(w * cos + h * sin, w * sin + h * cos, 0));
            }
        }
    }

    public sealed class Camera : Behaviour
    {
        public float orthographicSize = 5f;
        public float aspect => (float)Screen.width / Screen.height;
        /// <summary>The first enabled camera tagged MainCamera.</summary>
        public static Camera main
        {
            get
            {
                foreach (GameObject go in Engine.objects)
                    if (!go.destroyed && !go.isAsset && go.tag == "MainCamera" && go.activeInHierarchy)
                    {
                        Camera c = go.GetComponent<Camera>();
                        if (c != null && c.enabled) return c;
                    }
                return null;
            }
        }
        public Vector3 ScreenToWorldPoint(Vector3 p)
        {
            Vector3 c = transform.position;
            // Every camera is treated as orthographic and unrotated, and only its position and
            // orthographicSize are used; Unity converts through the camera's real projection and
            // rotation.
            float x = c.x + (p.x / Screen.width - 0.5f) * 2f * orthographicSize * aspect;
            float y = c.y + (p.y / Screen.height - 0.5f) * 2f * orthographicSize;
            return new Vector3(x, y, c.z + p.z);
        }
        public Vector3 WorldToScreenPoint(Vector3 w)
        {
            Vector3 c = transform.position;
            return new Vector3(((w.x - c.x) / (2f * orthographicSize * aspect) + 0.5f) * Screen.width,
                ((w.y - c.y) / (2f * orthographicSize) + 0.5f) * Screen.height, w.z - c.z);
        }
    }

    public sealed class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f;
        public bool loop;
        [NonSerialized] float playedAt = -1f;
        public bool isPlaying => playedAt >= 0f && (loop || clip == null || Time.unscaledTime - playedAt < clip.length);
        public void Play() { playedAt = Time.unscaledTime; }
        /// <summary>
        /// Pause forgets the play position, exactly as Stop does; Unity's Pause keeps the position
        /// so that UnPause can resume from it.
        /// </summary>
        public void Pause() { playedAt = -1f; }
        public void Stop() { playedAt = -1f; }
    }

    public sealed class ParticleSystem : Component
    {
        public float duration = 1f;
        /// <summary>The system's stop action "Destroy": a copy in the scene removes its object when its duration ends.</summary>
        public bool destroyWhenDone;
        [NonSerialized] public int emitted;
        [NonSerialized] public bool isPlaying;
        public void Play() { isPlaying = true; }
        public void Stop() { isPlaying = false; }
        public void Emit(int count) { emitted += count; }
    }

    // ------------------------------------------------------------------ web and scenes
    /// <summary>Downloads with HttpClient (http, https and file addresses); a coroutine that yields it waits for the end.</summary>
    public sealed class WWW : CustomYieldInstruction, IDisposable
    {
        static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };
        readonly Task task;
        byte[] data;
        string err;
        public string url { get; }
        public WWW(string url)
        {
            this.url = url;
            task = Task.Run(async () =>
            {
                try
                {
                    if (url.StartsWith("file://", StringComparison.OrdinalIgnoreCase)) data = File.ReadAllBytes(new Uri(url).LocalPath);
                    else
                    {
                        using (HttpResponseMessage r = await client.GetAsync(url))
                        {
                            if (!r.IsSuccessStatusCode) err = (int)r.StatusCode + " " + r.ReasonPhrase;
                            else data = await r.Content.ReadAsByteArrayAsync();
                        }
                    }
                }
                catch (Exception e) { err = e.InnerException?.Message ?? e.Message; }
            });
        }
        /// <summary>Waits for the download, so that a run of simulated frames does not outpace it.</summary>
        public bool isDone { get { task.Wait(TimeSpan.FromSeconds(15)); return task.IsCompleted; } }
        public override bool keepWaiting => !isDone;
        public string error { get { return isDone ? err : null; } }
        public byte[] bytes => isDone ? data : null;
        public string text => isDone && data != null ? Encoding.UTF8.GetString(data) : "";
        public Texture2D texture
        {
            get
            {
                Texture2D t = new Texture2D(8, 8);
                if (isDone && data != null) t.LoadImage(data);
                return t;
            }
        }
        /// <summary>Releases the downloaded data, as the engine's Dispose frees the request.</summary>
        public void Dispose() { data = null; }
    }

    public class AsyncOperation : YieldInstruction
    {
        public bool allowSceneActivation { get; set; } = true;
        public float progress => allowSceneActivation ? 1f : 0.9f;
        public bool isDone => allowSceneActivation;
    }

    public class AndroidJavaObject
    {
        /// <summary>
        /// No Java object is reached here: this overload does nothing, and the generic Call returns
        /// the type's default; Unity calls the named method on the Java object.
        /// </summary>
        public void Call(string methodName, params object[] args) { }
        public T Call<T>(string methodName, params object[] args) => default(T);
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>The game has one scene, which is already loaded: the operation completes when activation is allowed.</summary>
        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            Debug.Log("LoadSceneAsync: " + sceneName);
            return new AsyncOperation();
        }
    }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    /// <summary>A call set in the inspector: it is saved with the object, and a copy made by Instantiate calls the copy's target.</summary>
    [Serializable]
    public class PersistentCall
    {
        public Object target;
        public string methodName;
        internal void Invoke(object[] args)
        {
            if (!target) return;
            MethodInfo m = Reflect.FindMethod(target.GetType(), methodName, -1);
            if (m != null) Engine.Call(target, m, m.GetParameters().Length == 0 ? null : args);
        }
        internal static PersistentCall From(Delegate call)
        {
            if (!(call.Target is Object o)) throw new ArgumentException("An inspector event calls a method of an engine object.");
            return new PersistentCall { target = o, methodName = call.Method.Name };
        }
    }

    [Serializable]
    public class UnityEvent
    {
        [SerializeField] List<PersistentCall> m_PersistentCalls = new List<PersistentCall>();
        [NonSerialized] readonly List<UnityAction> listeners = new List<UnityAction>();
        /// <summary>Host call: the inspector's wiring of this event to a method of an object.</summary>
        public void AddPersistentListener(UnityAction call) { m_PersistentCalls.Add(PersistentCall.From(call)); }
        public void AddListener(UnityAction call) { listeners.Add(call); }
        public void Invoke()
        {
            foreach (PersistentCall p in m_PersistentCalls.ToArray()) p.Invoke(null);
            foreach (UnityAction a in listeners.ToArray()) a();
        }
    }

    [Serializable]
    public class UnityEvent<T0>
    {
        [SerializeField] List<PersistentCall> m_PersistentCalls = new List<PersistentCall>();
        [NonSerialized] readonly List<UnityAction<T0>> listeners = new List<UnityAction<T0>>();
        /// <summary>Host call: the inspector's wiring of this event to a method of an object.</summary>
        public void AddPersistentListener(Delegate call) { m_PersistentCalls.Add(PersistentCall.From(call)); }
        public void AddListener(UnityAction<T0> call) { listeners.Add(call); }
        public void Invoke(T0 arg0)
        {
            foreach (PersistentCall p in m_PersistentCalls.ToArray()) p.Invoke(new object[] { arg0 });
            foreach (UnityAction<T0> a in listeners.ToArray()) a(arg0);
        }
    }
}

// Namespaces that game files import without using anything from them; a namespace with no type does not reach
// other assemblies, so each holds one internal marker.
namespace UnityEngine.Serialization { internal static class NamespaceMarker { } }
namespace UnityEngine.SocialPlatforms { internal static class NamespaceMarker { } }
namespace UnityEngine.Rendering { internal static class NamespaceMarker { } }

namespace UnityEngine
{
    // ------------------------------------------------------------------ 2D physics: minimal but real
    public enum ForceMode2D { Force = 0, Impulse = 1 }

    public sealed class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float angularVelocity;
        public float gravityScale = 1f;
        public float mass = 1f;
        public bool isKinematic;
        public bool simulated = true;
        public RigidbodyConstraints2D constraints;
        [NonSerialized] internal Vector2 force;
        [NonSerialized] internal float torque;
        public bool freezeRotation
        {
            get { return (constraints & RigidbodyConstraints2D.FreezeRotation) != 0; }
            set { constraints = value ? constraints | RigidbodyConstraints2D.FreezeRotation : constraints & ~RigidbodyConstraints2D.FreezeRotation; }
        }
        public void AddForce(Vector2 f) { AddForce(f, ForceMode2D.Force); }
        public void AddForce(Vector2 f, ForceMode2D mode)
        {
            if (mode == ForceMode2D.Impulse) velocity += f / Math.Max(mass, 1e-4f);
            else force += f;
        }
        public void AddTorque(float t) { torque += t; }
    }

    public abstract class Collider2D : Behaviour
    {
        public bool isTrigger;
        public bool usedByEffector;
        public Vector2 offset;
        public PhysicsMaterial2D sharedMaterial;
        [NonSerialized] internal int id;
        [NonSerialized] internal Shape shape;
        public Rigidbody2D attachedRigidbody => GetComponentInParent<Rigidbody2D>();
        public Bounds bounds
        {
            get
            {
                Shape s = BuildShape();
                return new Bounds((s.min + s.max) / 2f, s.max - s.min);
            }
        }
        internal abstract Shape BuildShape();
    }

    public sealed class BoxCollider2D : Collider2D
    {
        public Vector2 size = Vector2.one;
        internal override Shape BuildShape()
        {
            float hx = size.x / 2f, hy = size.y / 2f;
            return Shape.Polygon(transform, new[] { offset + new Vector2(-hx, -hy), offset + new Vector2(hx, -hy), offset + new Vector2(hx, hy), offset + new Vector2(-hx, hy) });
        }
    }

    public sealed class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;
        internal override Shape BuildShape()
        {
            Vector3 s = transform.lossyScale;
            return Shape.Circle(transform.TransformPoint(offset), radius * Math.Max(Math.Abs(s.x), Math.Abs(s.y)));
        }
    }

    public sealed class PolygonCollider2D : Collider2D
    {
        public Vector2[] points = { new Vector2(-0.5f, -0.5f), new Vector2(0.5f, -0.5f), new Vector2(0.5f, 0.5f), new Vector2(-0.5f, 0.5f) };
        internal override Shape BuildShape() => Shape.Polygon(transform, points.Select(p => p + offset).ToArray());
    }

    public class Collider : Component { }

    /// <summary>Only the bounce: a contact takes the larger bounciness of its two colliders.</summary>
    public sealed class PhysicsMaterial2D : Object
    {
        public float bounciness;
        public PhysicsMaterial2D(string name = "") { this.name = name; }
    }

    public class Effector2D : Behaviour
    {
        public int colliderMask = -1;
    }

    public sealed class PlatformEffector2D : Effector2D
    {
        public bool useOneWay = true;
    }

    public class Collision2D
    {
        public Collider2D collider { get; internal set; }
        public Collider2D otherCollider { get; internal set; }
        public GameObject gameObject => collider?.gameObject;
        public Transform transform => collider?.transform;
        public Vector2 normal { get; internal set; }
    }

    public struct RaycastHit2D
    {
        public Collider2D collider { get; internal set; }
        public Vector2 point { get; internal set; }
        public Vector2 normal { get; internal set; }
        public float distance { get; internal set; }
        public Transform transform => collider?.transform;
        public static implicit operator bool(RaycastHit2D hit) => hit.collider != null;
    }

    /// <summary>A collider in world space: convex parts (a concave polygon is cut into triangles) or a circle.</summary>
    internal sealed class Shape
    {
        internal List<Vector2[]> parts;
        internal Vector2 center;
        internal float radius = -1f;
        internal Vector2 min, max;
        internal bool IsCircle => radius >= 0f;

        internal static Shape Circle(Vector2 c, float r)
        {
            return new Shape { center = c, radius = r, min = c - new Vector2(r, r), max = c + new Vector2(r, r) };
        }

        internal static Shape Polygon(Transform t, Vector2[] local)
        {
            Vector2[] w = local.Select(p => (Vector2)t.TransformPoint(p)).ToArray();
            if (Area(w) < 0) Array.Reverse(w);
            Shape s = new Shape { parts = IsConvex(w) ? new List<Vector2[]> { w } : Triangulate(w) };
            s.Bounds();
            return s;
        }

        void Bounds()
        {
            min = new Vector2(float.MaxValue, float.MaxValue); max = new Vector2(float.MinValue, float.MinValue);
            foreach (Vector2[] part in parts)
                foreach (Vector2 p in part) { min = new Vector2(Math.Min(min.x, p.x), Math.Min(min.y, p.y)); max = new Vector2(Math.Max(max.x, p.x), Math.Max(max.y, p.y)); }
        }

        internal void Move(Vector2 d)
        {
            if (IsCircle) center += d;
            else foreach (Vector2[] part in parts) for (int i = 0; i < part.Length; i++) part[i] += d;
            min += d; max += d;
        }

        static float Area(Vector2[] p)
        {
            float a = 0;
            for (int i = 0; i < p.Length; i++) { Vector2 u = p[i], v = p[(i + 1) % p.Length]; a += u.x * v.y - v.x * u.y; }
            return a / 2f;
        }
        static float Cross(Vector2 o, Vector2 a, Vector2 b) => (a.x - o.x) * (b.y - o.y) - (a.y - o.y) * (b.x - o.x);
        static bool IsConvex(Vector2[] p)
        {
            for (int i = 0; i < p.Length; i++)
                if (Cross(p[i], p[(i + 1) % p.Length], p[(i + 2) % p.Length]) < -1e-6f) return false;
            return true;
        }
        static List<Vector2[]> Triangulate(Vector2[] poly)
        {
            var result = new List<Vector2[]>();
            var v = poly.ToList();
            int guard = 0;
            while (v.Count > 3 && guard++ < 1000)
            {
                bool clipped = false;
                for (int i = 0; i < v.Count; i++)
                {
                    Vector2 a = v[(i + v.Count - 1) % v.Count], b = v[i], c = v[(i + 1) % v.Count];
                    if (Cross(a, b, c) <= 1e-6f) continue;
                    bool inside = false;
                    foreach (Vector2 p in v)
                        if (p != a && p != b && p != c && Cross(a, b, p) >= 0 && Cross(b, c, p) >= 0 && Cross(c, a, p) >= 0) { inside = true; break; }
                    if (inside) continue;
                    result.Add(new[] { a, b, c });
                    v.RemoveAt(i);
                    clipped = true;
                    break;
                }
                if (!clipped) break;
            }
            if (v.Count >= 3) result.Add(v.ToArray());
            return result;
        }

        internal bool Contains(Vector2 p)
        {
            if (IsCircle) return (p - center).sqrMagnitude <= radius * radius;
            foreach (Vector2[] part in parts)
            {
                bool inside = true;
                for (int i = 0; i < part.Length && inside; i++)
                    if (Cross(part[i], part[(i + 1) % part.Length], p) < -1e-6f) inside = false;
                if (inside) return true;
            }
            return false;
        }

        /// <summary>Overlap test; normal points from this shape towards the other, depth is the push that separates them.</summary>
        internal bool Overlaps(Shape o, out Vector2 normal, out float depth)
        {
            normal = Vector2.zero; depth = 0f;
            if (min.x > o.max.x || o.min.x > max.x || min.y > o.max.y || o.min.y > max.y) return false;
            if (IsCircle && o.IsCircle)
            {
                Vector2 d = o.center - center;
                float dist = d.magnitude, r = radius + o.radius;
                if (dist >= r) return false;
                normal = dist > 1e-6f ? d / dist : Vector2.up;
                depth = r - dist;
                return true;
            }
            if (IsCircle)
            {
                if (!o.Overlaps(this, out normal, out depth)) return false;
                normal = -normal;
                return true;
            }
            bool any = false;
            foreach (Vector2[] a in parts)
            {
                bool hit;
                Vector2 n; float dp;
                if (o.IsCircle) hit = PolyCircle(a, o.center, o.radius, out n, out dp);
                else
                {
                    hit = false; n = Vector2.zero; dp = 0;
                    foreach (Vector2[] b in o.parts)
                        if (PolyPoly(a, b, out Vector2 n2, out float d2) && d2 > dp) { hit = true; n = n2; dp = d2; }
                }
                if (hit && dp > depth) { any = true; normal = n; depth = dp; }
            }
            return any;
        }

        static void Project(Vector2[] p, Vector2 axis, out float lo, out float hi)
        {
            lo = hi = Vector2.Dot(p[0], axis);
            for (int i = 1; i < p.Length; i++) { float d = Vector2.Dot(p[i], axis); if (d < lo) lo = d; if (d > hi) hi = d; }
        }

        static Vector2 Centroid(Vector2[] p) { Vector2 c = Vector2.zero; foreach (Vector2 v in p) c += v; return c / p.Length; }

        static bool PolyPoly(Vector2[] a, Vector2[] b, out Vector2 normal, out float depth)
        {
            normal = Vector2.zero; depth = float.MaxValue;
            foreach (Vector2[] poly in new[] { a, b })
            {
                for (int i = 0; i < poly.Length; i++)
                {
                    Vector2 e = poly[(i + 1) % poly.Length] - poly[i];
                    Vector2 axis = new Vector2(e.y, -e.x).normalized;
                    if (axis == Vector2.zero) continue;
                    Project(a, axis, out float alo, out float ahi);
                    Project(b, axis, out float blo, out float bhi);
                    float o = Math.Min(ahi, bhi) - Math.Max(alo, blo);
                    if (o <= 0f) return false;
                    if (o < depth) { depth = o; normal = axis; }
                }
            }
            if (Vector2.Dot(Centroid(b) - Centroid(a), normal) < 0) normal = -normal;
            return true;
        }

        static bool PolyCircle(Vector2[] a, Vector2 c, float r, out Vector2 normal, out float depth)
        {
            normal = Vector2.zero; depth = float.MaxValue;
            var axes = new List<Vector2>();
            for (int i = 0; i < a.Length; i++) { Vector2 e = a[(i + 1) % a.Length] - a[i]; axes.Add(new Vector2(e.y, -e.x).normalized); }
            Vector2 closest = a.OrderBy(p => (p - c).sqrMagnitude).First();
            if ((c - closest).sqrMagnitude > 1e-10f) axes.Add((c - closest).normalized);
            foreach (Vector2 axis in axes)
            {
                if (axis == Vector2.zero) continue;
                Project(a, axis, out float alo, out float ahi);
                float cc = Vector2.Dot(c, axis);
                float o = Math.Min(ahi, cc + r) - Math.Max(alo, cc - r);
                if (o <= 0f) return false;
                if (o < depth) { depth = o; normal = axis; }
            }
            if (Vector2.Dot(c - Centroid(a), normal) < 0) normal = -normal;
            return true;
        }

        /// <summary>Distance along a unit direction to the shape's surface; 0 with the start inside.</summary>
        internal bool Ray(Vector2 o, Vector2 d, float maxDist, out float t, out Vector2 n)
        {
            t = 0f; n = -d;
            if (Contains(o)) return true;
            if (IsCircle)
            {
                Vector2 m = o - center;
                float b = Vector2.Dot(m, d), c = m.sqrMagnitude - radius * radius;
                if (c > 0f && b > 0f) return false;
                float disc = b * b - c;
                if (disc < 0f) return false;
                t = -b - (float)Math.Sqrt(disc);
                if (t < 0f || t > maxDist) return false;
                n = (o + d * t - center).normalized;
                return true;
            }
            bool hit = false; float best = float.MaxValue; Vector2 bestN = Vector2.zero;
            foreach (Vector2[] p in parts)
            {
                float tin = 0f, tout = maxDist; Vector2 nin = Vector2.zero; bool ok = true;
                for (int i = 0; i < p.Length && ok; i++)
                {
                    Vector2 e = p[(i + 1) % p.Length] - p[i];
                    Vector2 normal = new Vector2(e.y, -e.x).normalized;
                    float num = Vector2.Dot(p[i] - o, normal), den = Vector2.Dot(d, normal);
                    if (Math.Abs(den) < 1e-9f) { if (num < 0f) ok = false; continue; }
                    float tt = num / den;
                    if (den < 0f) { if (tt > tin) { tin = tt; nin = normal; } }
                    else if (tt < tout) tout = tt;
                    if (tin > tout) ok = false;
                }
                if (ok && tin < best) { best = tin; bestN = nin; hit = true; }
            }
            if (!hit) return false;
            t = best; n = bestN;
            return true;
        }
    }

    public static class Physics2D
    {
        public const int DefaultRaycastLayers = ~(1 << 2);
        public static Vector2 gravity = new Vector2(0f, -9.81f);
        public static bool queriesHitTriggers = true;
        public static bool queriesStartInColliders = true;
        static readonly int[] ignoreMatrix = new int[32];
        static readonly List<Collider2D> colliders = new List<Collider2D>();
        static readonly List<Rigidbody2D> bodies = new List<Rigidbody2D>();
        static int nextId;
        // This step's active colliders and the body each belongs to (none for a static collider).
        static readonly Dictionary<Collider2D, Rigidbody2D> attached = new Dictionary<Collider2D, Rigidbody2D>();
        static Dictionary<(Collider2D, Collider2D), Vector2> triggers = new Dictionary<(Collider2D, Collider2D), Vector2>();
        static Dictionary<(Collider2D, Collider2D), Vector2> collisions = new Dictionary<(Collider2D, Collider2D), Vector2>();

        /// <summary>Project setting: whether two layers touch at all.</summary>
        public static void IgnoreLayerCollision(int layer1, int layer2, bool ignore = true)
        {
            if (ignore) { ignoreMatrix[layer1] |= 1 << layer2; ignoreMatrix[layer2] |= 1 << layer1; }
            else { ignoreMatrix[layer1] &= ~(1 << layer2); ignoreMatrix[layer2] &= ~(1 << layer1); }
        }
        public static bool GetIgnoreLayerCollision(int layer1, int layer2) => (ignoreMatrix[layer1] & (1 << layer2)) != 0;

        internal static void Reset()
        {
            colliders.Clear(); bodies.Clear(); attached.Clear(); triggers.Clear(); collisions.Clear();
            Array.Clear(ignoreMatrix, 0, 32);
            gravity = new Vector2(0f, -9.81f);
            queriesHitTriggers = queriesStartInColliders = true;
        }
        internal static void Added(Component c)
        {
            if (c is Collider2D col) { col.id = ++nextId; colliders.Add(col); }
            if (c is Rigidbody2D rb) bodies.Add(rb);
        }
        internal static void Removed(Component c)
        {
            if (c is Collider2D col) colliders.Remove(col);
            if (c is Rigidbody2D rb) bodies.Remove(rb);
        }

        /// <summary>As callbacksOnDisable: a collider whose object goes inactive ends its contacts at once, with the exit messages.</summary>
        internal static void Left(Collider2D c)
        {
            foreach (var k in triggers.Keys.Where(k => k.Item1 == c || k.Item2 == c).ToList()) { triggers.Remove(k); Trigger(k, "OnTriggerExit2D"); }
            foreach (var k in collisions.Keys.Where(k => k.Item1 == c || k.Item2 == c).ToList()) { Vector2 n = collisions[k]; collisions.Remove(k); Collide(k, n, "OnCollisionExit2D"); }
        }

        static bool Active(Collider2D c) => !c.destroyed && c.m_Enabled && !c.m_GameObject.isAsset && c.m_GameObject.activeInHierarchy;
        static bool Active(Rigidbody2D b) => !b.destroyed && b.simulated && !b.m_GameObject.isAsset && b.m_GameObject.activeInHierarchy;


        // ---- the step
        internal static void Simulate(float dt)
        {
            foreach (Rigidbody2D rb in bodies.ToArray())
            {
                if (!Active(rb)) continue;
                if (!rb.isKinematic)
                {
                    rb.velocity += (gravity * rb.gravityScale + rb.force / Math.Max(rb.mass, 1e-4f)) * dt;
                    // Torque is divided by the mass here; Unity divides it by the body's
                    // rotational inertia.
                    rb.angularVelocity += rb.torque * dt / Math.Max(rb.mass, 1e-4f) * Mathf.Rad2Deg;
                }
                rb.force = Vector2.zero; rb.torque = 0f;
                if ((rb.constraints & RigidbodyConstraints2D.FreezePositionX) != 0) rb.velocity.x = 0f;
                if ((rb.constraints & RigidbodyConstraints2D.FreezePositionY) != 0) rb.velocity.y = 0f;
                if (rb.velocity != Vector2.zero) rb.transform.position += (Vector3)(rb.velocity * dt);
                if (!rb.freezeRotation && rb.angularVelocity != 0f) rb.transform.Rotate(new Vector3(0f, 0f, rb.angularVelocity * dt), Space.World);
            }

            var active = colliders.Where(Active).ToList();
            attached.Clear();
            foreach (Collider2D c in active)
            {
                Rigidbody2D rb = c.attachedRigidbody;
                attached[c] = rb != null && Active(rb) ? rb : null;
                c.shape = c.BuildShape();
            }

            var newTriggers = new Dictionary<(Collider2D, Collider2D), Vector2>();
            var newCollisions = new Dictionary<(Collider2D, Collider2D), Vector2>();
            var withBody = active.Where(c => attached[c] != null).ToList();
            foreach (Collider2D a in withBody)
            {
                foreach (Collider2D b in active)
                {
                    if (a == b) continue;
                    Rigidbody2D ra = attached[a], rbB = attached[b];
                    if (rbB != null && (ra == rbB || (b.id < a.id && withBody.Contains(b)))) continue;
                    if (GetIgnoreLayerCollision(a.m_GameObject.layer, b.m_GameObject.layer)) continue;
                    if (!a.shape.Overlaps(b.shape, out Vector2 n, out float depth)) continue;
                    var key = a.id < b.id ? (a, b) : (b, a);
                    Vector2 keyNormal = a.id < b.id ? n : -n;
                    if (a.isTrigger || b.isTrigger) { newTriggers[key] = keyNormal; continue; }
                    bool dynA = !ra.isKinematic, dynB = rbB != null && !rbB.isKinematic;
                    if (!dynA && !dynB) continue;
                    if (!EffectorAllows(b, a, n, ra) || !EffectorAllows(a, b, -n, rbB)) continue;
                    newCollisions[key] = keyNormal;
                    Resolve(a, ra, dynA, b, rbB, dynB, n, depth);
                }
            }

            var oldT = triggers; var oldC = collisions;
            triggers = newTriggers; collisions = newCollisions;
            foreach (var k in oldT.Keys) if (!newTriggers.ContainsKey(k)) Trigger(k, "OnTriggerExit2D");
            // A contact whose collider an earlier message switched off gets no message.
            foreach (var k in newTriggers.Keys.ToList())
                if (triggers.ContainsKey(k) && Active(k.Item1) && Active(k.Item2)) Trigger(k, oldT.ContainsKey(k) ? "OnTriggerStay2D" : "OnTriggerEnter2D");
            foreach (var k in oldC.Keys) if (!newCollisions.ContainsKey(k)) Collide(k, oldC[k], "OnCollisionExit2D");
            foreach (var k in newCollisions.ToList())
                if (collisions.ContainsKey(k.Key) && Active(k.Key.Item1) && Active(k.Key.Item2)) Collide(k.Key, k.Value, oldC.ContainsKey(k.Key) ? "OnCollisionStay2D" : "OnCollisionEnter2D");
        }

        /// <summary>A one-way platform's collider only holds bodies of its mask that come down onto its top.</summary>
        static bool EffectorAllows(Collider2D platform, Collider2D other, Vector2 normalFromPlatform, Rigidbody2D otherBody)
        {
            if (!platform.usedByEffector) return true;
            Effector2D eff = platform.GetComponent<Effector2D>();
            if (eff == null || !eff.enabled) return true;
            if ((eff.colliderMask & (1 << other.m_GameObject.layer)) == 0) return false;
            if (eff is PlatformEffector2D p && p.useOneWay)
            {
                if (normalFromPlatform.y < 0.5f) return false;
                if (otherBody != null && otherBody.velocity.y > 0.01f) return false;
            }
            return true;
        }

        static void Resolve(Collider2D a, Rigidbody2D ra, bool dynA, Collider2D b, Rigidbody2D rb, bool dynB, Vector2 n, float depth)
        {
            float shareA = dynA && dynB ? rb.mass / (ra.mass + rb.mass) : dynA ? 1f : 0f;
            float bounce = Math.Max(a.sharedMaterial?.bounciness ?? 0f, b.sharedMaterial?.bounciness ?? 0f);
            if (dynA) Push(ra, -n * (depth * shareA), -n, bounce);
            if (dynB) Push(rb, n * (depth * (1f - shareA)), n, bounce);
        }

        /// <summary>Out of the overlap; the speed into the contact is stopped or, above 1 (the velocity threshold), bounced back.</summary>
        static void Push(Rigidbody2D body, Vector2 move, Vector2 outward, float bounce)
        {
            if ((body.constraints & RigidbodyConstraints2D.FreezePositionX) != 0) move.x = 0f;
            if ((body.constraints & RigidbodyConstraints2D.FreezePositionY) != 0) move.y = 0f;
            body.transform.position += (Vector3)move;
            foreach (var pair in attached)
                if (pair.Value == body) pair.Key.shape.Move(move);
            float into = Vector2.Dot(body.velocity, outward);
            if (into < 0f) body.velocity -= outward * into * (into < -1f ? 1f + bounce : 1f);
        }

        static void Trigger((Collider2D, Collider2D) k, string message)
        {
            Deliver(k.Item1, message, k.Item2);
            Deliver(k.Item2, message, k.Item1);
        }

        static void Collide((Collider2D, Collider2D) k, Vector2 normal, string message)
        {
            Deliver(k.Item1, message, new Collision2D { collider = k.Item2, otherCollider = k.Item1, normal = -normal });
            Deliver(k.Item2, message, new Collision2D { collider = k.Item1, otherCollider = k.Item2, normal = normal });
        }

        /// <summary>Sends a contact message to the collider's object and, where the body sits on a parent, to that too.</summary>
        static void Deliver(Collider2D self, string message, object arg)
        {
            if (self.destroyed) return;
            var targets = new List<GameObject> { self.m_GameObject };
            Rigidbody2D rb = self.attachedRigidbody;
            if (rb != null && rb.m_GameObject != self.m_GameObject) targets.Add(rb.m_GameObject);
            foreach (GameObject go in targets)
            {
                if (go.destroyed || !go.activeInHierarchy || go.isAsset) continue;
                foreach (Component c in go.components.ToArray())
                {
                    if (!(c is MonoBehaviour mb) || mb.destroyed) continue;
                    MethodInfo m = Reflect.FindMessage(mb.GetType(), message, arg);
                    if (m != null) Engine.Call(mb, m, m.GetParameters().Length == 0 ? null : new[] { arg });
                }
            }
        }

        // ---- queries
        static IEnumerable<Collider2D> Candidates(int layerMask) =>
            colliders.Where(c => Active(c) && (layerMask & (1 << c.m_GameObject.layer)) != 0 && (queriesHitTriggers || !c.isTrigger)).ToList();

        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction) => Raycast(origin, direction, float.PositiveInfinity, DefaultRaycastLayers);
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance) => Raycast(origin, direction, distance, DefaultRaycastLayers);
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance, int layerMask)
        {
            if (direction.sqrMagnitude < 1e-12f) return PointHit(origin, layerMask);
            Vector2 d = direction.normalized;
            RaycastHit2D best = new RaycastHit2D();
            float bestT = float.MaxValue;
            foreach (Collider2D c in Candidates(layerMask))
            {
                Shape s = c.BuildShape();
                if (!s.Ray(origin, d, distance, out float t, out Vector2 n)) continue;
                if (t == 0f && !queriesStartInColliders) continue;
                if (t < bestT) { bestT = t; best = new RaycastHit2D { collider = c, point = origin + d * t, normal = n, distance = t }; }
            }
            return best;
        }

        public static RaycastHit2D Linecast(Vector2 start, Vector2 end) => Linecast(start, end, DefaultRaycastLayers);
        public static RaycastHit2D Linecast(Vector2 start, Vector2 end, int layerMask)
        {
            Vector2 d = end - start;
            float len = d.magnitude;
            if (len < 1e-6f) return queriesStartInColliders ? PointHit(start, layerMask) : new RaycastHit2D();
            return Raycast(start, d, len, layerMask);
        }

        static RaycastHit2D PointHit(Vector2 p, int layerMask)
        {
            foreach (Collider2D c in Candidates(layerMask))
                if (c.BuildShape().Contains(p)) return new RaycastHit2D { collider = c, point = p, normal = Vector2.zero, distance = 0f };
            return new RaycastHit2D();
        }


        public static Collider2D OverlapCircle(Vector2 point, float radius) => OverlapCircle(point, radius, DefaultRaycastLayers);
        public static Collider2D OverlapCircle(Vector2 point, float radius, int layerMask) => OverlapCircleAll(point, radius, layerMask).FirstOrDefault();
        public static Collider2D[] OverlapCircleAll(Vector2 point, float radius, int layerMask = DefaultRaycastLayers)
        {
            Shape circle = Shape.Circle(point, radius);
            return Candidates(layerMask).Where(c => circle.Overlaps(c.BuildShape(), out _, out _)).ToArray();
        }

        public static RaycastHit2D[] CircleCastAll(Vector2 origin, float radius, Vector2 direction, float distance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
        {
            var hits = new List<RaycastHit2D>();
            var seen = new HashSet<Collider2D>();
            Vector2 d = direction.normalized;
            // The cast is sampled at steps of the radius and reaches at most 100 units. Each hit's
            // point is the circle's centre at that step, and its normal is the reverse of the
            // direction; Unity reports the actual contact point and surface normal.
            float reach = d == Vector2.zero ? 0f : Math.Min(distance, 100f);
            for (float s = 0f; ; s += Math.Max(radius, 0.05f))
            {
                Vector2 p = origin + d * Math.Min(s, reach);
                foreach (Collider2D c in OverlapCircleAll(p, radius, layerMask))
                    if (seen.Add(c)) hits.Add(new RaycastHit2D { collider = c, point = p, normal = -d, distance = Math.Min(s, reach) });
                if (s >= reach) break;
            }
            return hits.ToArray();
        }
    }
}
