// Stand-in for the Unity engine: Animator, SpriteRenderer, Gizmos, coroutine waits and the script attributes.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute { }

    public class ExecuteInEditMode : Attribute { }

    public class WaitForSeconds
    {
        internal float seconds;
        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }

    // Holds the parameters only; a trigger reads back through GetBool.
    public class Animator : Behaviour
    {
        readonly Dictionary<string, float> parameters = new Dictionary<string, float>();
        public void SetBool(string name, bool value) => parameters[name] = value ? 1 : 0;
        public void SetFloat(string name, float value) => parameters[name] = value;
        public void SetTrigger(string name) => parameters[name] = 1;
        public bool GetBool(string name) => GetFloat(name) != 0;
        public float GetFloat(string name) => parameters.TryGetValue(name, out float value) ? value : 0;
    }

    // No renderer: the sprite is a blank placeholder of the given size.
    public class SpriteRenderer : Component
    {
        public Vector2 size = new Vector2(1, 1);
        public Bounds bounds => new Bounds(transform.position, size);
    }

    public struct Bounds
    {
        public Vector3 center, size;
        public Bounds(Vector3 center, Vector3 size) { this.center = center; this.size = size; }
    }

    // Records what is drawn, with its colour.
    public static class Gizmos
    {
        public static Color color = Color.white;
        // Stand-in only: what has been drawn.
        public static List<(string shape, Vector3 from, Vector3 to, float radius, Color color)> drawn = new List<(string, Vector3, Vector3, float, Color)>();
        public static void DrawWireSphere(Vector3 center, float radius) => drawn.Add(("WireSphere", center, center, radius, color));
        public static void DrawLine(Vector3 from, Vector3 to) => drawn.Add(("Line", from, to, 0, color));
    }
}
