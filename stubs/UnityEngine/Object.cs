// Stand-in for Unity's Object (UnityEngine): names, fake-null after Destroy, Instantiate, Destroy, Find.
using System;
using System.Collections.Generic;
using UnityEngine.Hosting;

namespace UnityEngine
{
    public enum HideFlags { None = 0, HideInHierarchy = 1, HideInInspector = 2, DontSave = 4, NotEditable = 8, HideAndDontSave = 13 }

    public class Object
    {
        [NonSerialized] static int nextId;
        [NonSerialized] internal int instanceId = ++nextId;
        [NonSerialized] internal bool destroyed;
        [NonSerialized] string objectName = "";
        public HideFlags hideFlags;

        public virtual string name { get { return objectName; } set { objectName = value ?? ""; } }
        public int GetInstanceID() { return instanceId; }
        public override string ToString() { return name + " (" + GetType().FullName + ")"; }
        public override bool Equals(object o) { if (o != null && !(o is Object)) return false; return this == (Object)o; }
        public override int GetHashCode() { return instanceId; }

        // Unity's fake null: a destroyed object equals null.
        static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.destroyed; }
        public static bool operator ==(Object a, Object b)
        {
            bool an = IsNull(a), bn = IsNull(b);
            if (an || bn) return an && bn;
            return ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public static implicit operator bool(Object o) { return !IsNull(o); }

        public static Object Instantiate(Object original) { return Host.Instantiate(original, null, null); }
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) { return Host.Instantiate(original, position, rotation); }
        public static T Instantiate<T>(T original) where T : Object { return (T)Host.Instantiate(original, null, null); }

        public static void Destroy(Object obj) { Host.Destroy(obj, 0f); }
        public static void Destroy(Object obj, float t) { Host.Destroy(obj, t); }
        public static void DestroyImmediate(Object obj) { Host.DestroyNow(obj); }
        /// <summary>
        /// allowDestroyingAssets is ignored, so this overload makes the same call as the one above.
        /// Unity refuses to destroy an asset unless that flag is true.
        /// </summary>
        public static void DestroyImmediate(Object obj, bool allowDestroyingAssets) { Host.DestroyNow(obj); }
        public static void DestroyObject(Object obj) { Host.Destroy(obj, 0f); }
        public static void DestroyObject(Object obj, float t) { Host.Destroy(obj, t); }
        public static void DontDestroyOnLoad(Object target) { Host.DontDestroyOnLoad(target); }

        // Typed arrays, like Unity: (Foo[])FindObjectsOfType(typeof(Foo)) works.
        public static Object[] FindObjectsOfType(Type type)
        {
            List<Object> found = Host.FindObjects(type);
            System.Array arr = System.Array.CreateInstance(type, found.Count);
            for (int i = 0; i < found.Count; i++) arr.SetValue(found[i], i);
            return (Object[])arr;
        }
        public static Object FindObjectOfType(Type type)
        {
            List<Object> found = Host.FindObjects(type);
            return found.Count > 0 ? found[0] : null;
        }
        public static T FindObjectOfType<T>() where T : Object { return (T)FindObjectOfType(typeof(T)); }
        public static T[] FindObjectsOfType<T>() where T : Object { return (T[])FindObjectsOfType(typeof(T)); }
    }
}
