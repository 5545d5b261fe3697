// Stand-in for the Unity engine, not Unity's code: the value types and static services that the
// game's scripts call. Input, time and the quit request are set and read by the host.
using System;
using System.Collections.Generic;
using System.Globalization;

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

        public static Vector3 zero => new Vector3(0, 0, 0);
        public static Vector3 up => new Vector3(0, 1, 0);
        public float sqrMagnitude => x * x + y * y + z * z;
        public float magnitude => (float)Math.Sqrt(sqrMagnitude);
        public Vector3 normalized => magnitude > 1e-5f ? this * (1 / magnitude) : zero;

        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator *(Vector3 a, float f) => new Vector3(a.x * f, a.y * f, a.z * f);
        public static Vector3 Lerp(Vector3 a, Vector3 b, float t) => a + (b - a) * Mathf.Clamp(t, 0, 1);

        public override string ToString() => string.Format(CultureInfo.InvariantCulture, "({0:0.00}, {1:0.00}, {2:0.00})", x, y, z);
    }

    public struct Quaternion
    {
        public float x, y, z, w;

        public Quaternion(float x, float y, float z, float w)
        {
            this.x = x;
            this.y = y;
            this.z = z;
            this.w = w;
        }

        public static Quaternion identity => new Quaternion(0, 0, 0, 1);

        public static Quaternion operator *(Quaternion a, Quaternion b) => new Quaternion(
            a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
            a.w * b.y - a.x * b.z + a.y * b.w + a.z * b.x,
            a.w * b.z + a.x * b.y - a.y * b.x + a.z * b.w,
            a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);

        public static Vector3 operator *(Quaternion q, Vector3 v)
        {
            Quaternion r = q * new Quaternion(v.x, v.y, v.z, 0) * Inverse(q);
            return new Vector3(r.x, r.y, r.z);
        }

        public static Quaternion Inverse(Quaternion q) => new Quaternion(-q.x, -q.y, -q.z, q.w);

        // Degrees, in Unity's order: z, then x, then y.
        public static Quaternion Euler(float x, float y, float z) => Eje(new Vector3(0, 1, 0), y) * Eje(new Vector3(1, 0, 0), x) * Eje(new Vector3(0, 0, 1), z);

        public Vector3 eulerAngles => new Vector3(
            Grados(Math.Asin(Math.Clamp(-2 * (y * z - w * x), -1, 1))),
            Grados(Math.Atan2(2 * (x * z + w * y), 1 - 2 * (x * x + y * y))),
            Grados(Math.Atan2(2 * (x * y + w * z), 1 - 2 * (x * x + z * z))));

        // Normalised lerp along the shorter way, t clamped to [0, 1].
        public static Quaternion Lerp(Quaternion a, Quaternion b, float t)
        {
            t = Mathf.Clamp(t, 0, 1);
            float s = a.x * b.x + a.y * b.y + a.z * b.z + a.w * b.w < 0 ? -1 : 1;
            return Normal(new Quaternion(a.x + (s * b.x - a.x) * t, a.y + (s * b.y - a.y) * t, a.z + (s * b.z - a.z) * t, a.w + (s * b.w - a.w) * t));
        }

        public static Quaternion FromToRotation(Vector3 de, Vector3 a)
        {
            de = de.normalized;
            a = a.normalized;
            float d = de.x * a.x + de.y * a.y + de.z * a.z;
            if (d < -0.99999f)
            {
                Vector3 eje = Math.Abs(de.x) < 0.9f ? new Vector3(0, de.z, -de.y) : new Vector3(-de.z, 0, de.x);
                return Eje(eje.normalized, 180);
            }
            return Normal(new Quaternion(de.y * a.z - de.z * a.y, de.z * a.x - de.x * a.z, de.x * a.y - de.y * a.x, 1 + d));
        }

        static Quaternion Eje(Vector3 eje, float grados)
        {
            double m = grados * Math.PI / 360;
            Vector3 v = eje * (float)Math.Sin(m);
            return new Quaternion(v.x, v.y, v.z, (float)Math.Cos(m));
        }

        static Quaternion Normal(Quaternion q)
        {
            float n = (float)Math.Sqrt(q.x * q.x + q.y * q.y + q.z * q.z + q.w * q.w);
            return new Quaternion(q.x / n, q.y / n, q.z / n, q.w / n);
        }

        static float Grados(double radianes) => (float)((radianes * 180 / Math.PI + 360) % 360);
    }

    public struct Color
    {
        public float r, g, b, a;

        public Color(float r, float g, float b, float a)
        {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }

        public static Color red => new Color(1, 0, 0, 1);
    }

    public static class Mathf
    {
        public static float Clamp(float valor, float min, float max) => valor < min ? min : valor > max ? max : valor;
    }

    public static class Random
    {
        static readonly System.Random azar = new System.Random();

        public static int Range(int min, int max) => azar.Next(min, max);
        public static float Range(float min, float max) => min + (float)azar.NextDouble() * (max - min);

        public static Vector3 insideUnitSphere
        {
            get
            {
                Vector3 v;
                do
                {
                    v = new Vector3(Range(-1f, 1f), Range(-1f, 1f), Range(-1f, 1f));
                } while (v.sqrMagnitude > 1);
                return v;
            }
        }
    }

    public static class Time
    {
        public static float deltaTime;
        public static float timeScale = 1;
        public static float unscaledTime => (float)Motor.tiempoReal;
    }

    public enum Space { World, Self }

    public enum KeyCode { Escape = 27, R = 114 }

    // The host sets what the next frame sees; an edge or a mouse movement lasts one frame.
    public static class Input
    {
        static readonly HashSet<KeyCode> teclas = new HashSet<KeyCode>();
        static bool boton, bajo, subio;
        static float ratonX, ratonY;

        public static bool GetKeyDown(KeyCode tecla) => teclas.Contains(tecla);
        /// <summary>
        /// Only button 0 is tracked; any other button reads false in this stub, unlike Unity.
        /// </summary>
        public static bool GetMouseButton(int b) => b == 0 && boton;
        public static bool GetMouseButtonDown(int b) => b == 0 && bajo;
        public static bool GetMouseButtonUp(int b) => b == 0 && subio;
        /// <summary>
        /// Any other axis gives 0 here. Unity instead reads the axes set up in its Input Manager
        /// and throws for an unknown name.
        /// </summary>
        public static float GetAxis(string eje) => eje == "Mouse X" ? ratonX : eje == "Mouse Y" ? ratonY : 0;

        public static void Teclear(KeyCode tecla) => teclas.Add(tecla);

        public static void Presionar()
        {
            boton = true;
            bajo = true;
        }

        public static void Soltar()
        {
            boton = false;
            subio = true;
        }

        public static void MoverRaton(float x, float y)
        {
            ratonX = x;
            ratonY = y;
        }

        internal static void FinCuadro()
        {
            teclas.Clear();
            bajo = subio = false;
            ratonX = ratonY = 0;
        }
    }

    public enum CursorLockMode { None, Locked }

    public static class Cursor
    {
        public static CursorLockMode lockState;
        public static bool visible = true;
    }

    public static class Application
    {
        /// <summary>
        /// Nothing in the stub reads this; frames run only when the host calls Motor.Cuadro. Unity
        /// paces its frames by this value.
        /// </summary>
        public static int targetFrameRate = -1;
        // Set by Quit(): the host's loop ends.
        public static bool cerrada;

        public static void Quit() => cerrada = true;
    }

    // The player log goes to standard error.
    public static class Debug
    {
        public static void Log(object mensaje) => Console.Error.WriteLine(mensaje);
        /// <summary>
        /// Draws nothing, unlike Unity, which draws the line in the Scene view.
        /// </summary>
        public static void DrawLine(Vector3 de, Vector3 a, Color color) { }
    }

    public class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string titulo) { }
    }
}
