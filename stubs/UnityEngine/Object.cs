// Stand-in for the Unity engine: UnityEngine.Object with Unity's null, Instantiate, Destroy and the finders.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;

        public virtual string name { get; set; }

        // Unity's null: a destroyed object compares equal to null.
        public static bool operator ==(Object a, Object b) => ReferenceEquals(a, b) || (a is null ? b.destroyed : b is null && a.destroyed);
        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object o) => base.Equals(o);
        public override int GetHashCode() => base.GetHashCode();

        public static void Destroy(Object obj) => Engine.destroying.Add(obj);

        /// <summary>
        /// Unity accepts only a root object here and only warns for any other; this stub walks up
        /// to the root and keeps that whole hierarchy.
        /// </summary>
        public static void DontDestroyOnLoad(Object target) => GameObjectOf(target).transform.root.gameObject.kept = true;

        public static T FindObjectOfType<T>() where T : Object => FindObjectsOfType<T>().FirstOrDefault();

        internal static T[] FindObjectsOfType<T>() where T : Object =>
            GameObject.Live.SelectMany(g => g.components.OfType<T>()).ToArray();

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object =>
            Copy(original, null, t => { t.position = position; t.rotation = rotation; });

        public static T Instantiate<T>(T original, Transform parent) where T : Object => Instantiate(original, parent, false);

        public static T Instantiate<T>(T original, Transform parent, bool instantiateInWorldSpace) where T : Object =>
            Copy(original, parent, t => { if (instantiateInWorldSpace) t.position = GameObjectOf(original).transform.position; });

        internal static GameObject GameObjectOf(Object o) => o as GameObject ?? ((Component)o).gameObject;

        // Copies the hierarchy as Unity serializes it: public and [SerializeField] fields, with references into the
        // copied hierarchy re-pointed at the copy; the copy is awoken at once when it is active in the scene.
        static T Copy<T>(T original, Transform parent, Action<Transform> place) where T : Object
        {
            var map = new Dictionary<Object, Object>();
            GameObject copy = CopyTree(GameObjectOf(original), map);
            foreach (var pair in map.Where(p => p.Key is Component))
            {
                CopyFields(pair.Key, pair.Value, map);
            }
            copy.transform.Attach(parent);
            place(copy.transform);
            copy.Wake();
            return (T)map[original];
        }

        static GameObject CopyTree(GameObject source, Dictionary<Object, Object> map)
        {
            // The copy keeps the source's name, whereas Unity's Instantiate appends "(Clone)" to
            // the name of the copied root object.
            var copy = new GameObject(source.name) { tag = source.tag, active = source.activeSelf };
            map[source] = copy;
            map[source.transform] = copy.transform;
            foreach (Component c in source.components.Skip(1))
            {
                var k = (Component)Activator.CreateInstance(c.GetType(), true);
                k.go = copy;
                copy.components.Add(k);
                map[c] = k;
            }
            foreach (Transform child in source.transform.children)
            {
                CopyTree(child.gameObject, map).transform.Attach(copy.transform);
            }
            return copy;
        }

        static void CopyFields(object source, object copy, Dictionary<Object, Object> map)
        {
            for (Type t = source.GetType(); t != typeof(Object); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if ((f.IsPublic || f.IsDefined(typeof(SerializeField))) && !f.IsInitOnly)
                    {
                        f.SetValue(copy, Remap(f.GetValue(source), map));
                    }
                }
            }
        }

        static object Remap(object value, Dictionary<Object, Object> map)
        {
            if (value is Object o)
            {
                return map.TryGetValue(o, out Object c) ? c : o;
            }
            if (value is Array a)
            {
                var c = (Array)a.Clone();
                for (int i = 0; i < c.Length; i++)
                {
                    c.SetValue(Remap(c.GetValue(i), map), i);
                }
                return c;
            }
            if (value is IList l && value.GetType().IsGenericType)
            {
                var c = (IList)Activator.CreateInstance(value.GetType());
                foreach (object e in l)
                {
                    c.Add(Remap(e, map));
                }
                return c;
            }
            // Any other value, including an instance of a plain class, is shared by reference
            // here; Unity gives the copy its own instance of a serializable class field.
            return value;
        }
    }
}
