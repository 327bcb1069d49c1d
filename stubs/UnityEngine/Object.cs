// stands in for the Unity engine: Object, with Instantiate, Destroy and FindObjectOfType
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

        // a destroyed object equals null, as in unity
        public static bool operator ==(Object a, Object b) =>
            (a is null || a.destroyed) && (b is null || b.destroyed) || ReferenceEquals(a, b);
        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object other) => ReferenceEquals(this, other);
        public override int GetHashCode() => base.GetHashCode();
        public override string ToString() => name + " (" + GetType().FullName + ")";

        public static GameObject Instantiate(GameObject original) => Engine.Enter(Clone(original));

        public static GameObject Instantiate(GameObject original, Transform parent)
        {
            GameObject copy = Clone(original);
            copy.transform.SetParent(parent, false);
            return Engine.Enter(copy);
        }

        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
        {
            GameObject copy = Clone(original);
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            return Engine.Enter(copy);
        }

        // at the end of the frame
        public static void Destroy(Object obj) => Engine.destroyQueue.Add(obj);

        public static T FindObjectOfType<T>() where T : Object =>
            Engine.objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components).OfType<T>().FirstOrDefault();

        // clones the hierarchy; references into it point at the copy, assets stay shared
        static GameObject Clone(GameObject original)
        {
            var map = new Dictionary<Object, Object>();
            GameObject copy = CopyTree(original, map);
            copy.name = original.name + "(Clone)";
            foreach (var pair in map)
                if (pair.Key is Component c && !(c is Transform)) CopyFields(c, pair.Value, map);
            return copy;
        }

        static GameObject CopyTree(GameObject original, Dictionary<Object, Object> map)
        {
            var copy = new GameObject(original.name, false) { tag = original.tag };
            copy.activeSelf = original.activeSelf;
            map[original] = copy;
            Transform from = original.transform, to = copy.transform;
            map[from] = to;
            to.localPosition = from.localPosition;
            to.localScale = from.localScale;
            to.rotation = from.rotation;
            foreach (Component c in original.components.Skip(1))
            {
                Component added = copy.AddComponent(c.GetType());
                if (c is Behaviour b) ((Behaviour)added).enabled = b.enabled;
                map[c] = added;
            }
            foreach (Transform child in from.children)
                CopyTree(child.gameObject, map).transform.SetParent(to, false);
            return copy;
        }

        // public and [SerializeField] fields, as unity serializes them
        internal static IEnumerable<FieldInfo> SerializedFields(Type type)
        {
            for (; type != null && type != typeof(Object); type = type.BaseType)
                foreach (FieldInfo f in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (f.IsPublic || f.IsDefined(typeof(SerializeField))) yield return f;
        }

        static void CopyFields(object from, object to, Dictionary<Object, Object> map)
        {
            foreach (FieldInfo f in SerializedFields(from.GetType()))
                f.SetValue(to, CopyValue(f.GetValue(from), map));
        }

        static object CopyValue(object value, Dictionary<Object, Object> map)
        {
            if (value is Object o) return map.TryGetValue(o, out Object copy) ? copy : o;
            Type type = value?.GetType();
            // An array is not a generic type, so it falls through and stays shared between
            // original and copy; Unity gives the copy its own array.
            if (value is IList list && type.IsGenericType)
            {
                var newList = (IList)Activator.CreateInstance(type);
                foreach (object item in list) newList.Add(CopyValue(item, map));
                return newList;
            }
            // A value of a class not marked [Serializable] is handed to the copy as the same
            // reference, whereas Unity does not serialize such a field, so its copy keeps what the
            // constructor set.
            if (!IsSerializableClass(type)) return value;
            object newValue = Activator.CreateInstance(type);
            CopyFields(value, newValue, map);
            return newValue;
        }

        internal static bool IsSerializableClass(Type type) =>
            type != null && type.IsDefined(typeof(SerializableAttribute), false) && type.GetConstructor(Type.EmptyTypes) != null;
    }

    public class ScriptableObject : Object
    {
        /// <summary>
        /// This stub creates the object without sending Awake or OnEnable, both of which Unity's
        /// CreateInstance sends.
        /// </summary>
        public static T CreateInstance<T>() where T : ScriptableObject => Activator.CreateInstance<T>();
    }
}
