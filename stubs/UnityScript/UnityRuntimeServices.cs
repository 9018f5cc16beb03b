// Stand-in for UnityScript's UnityRuntimeServices (UnityScript.Lang): late-bound member access
// and calls as UnityScript does them (a coroutine called late-bound on a script is started), and
// the for-in enumerator that can write a changed loop value back into the list.
using System;
using System.Collections;
using Boo.Lang.Runtime;

namespace UnityScript.Lang
{
    public static class UnityRuntimeServices
    {
        public static object GetProperty(object target, string name)
        {
            return RuntimeServices.GetProperty(target, name);
        }

        // target.name(args); when target is a script (an instance of scriptBaseType) and the call
        // returns an IEnumerator, that coroutine is started on the script.
        public static object Invoke(object target, string name, object[] args, Type scriptBaseType)
        {
            object result = RuntimeServices.Invoke(target, name, args);
            if (result is IEnumerator && scriptBaseType != null && scriptBaseType.IsInstanceOfType(target))
                return RuntimeServices.Invoke(target, "StartCoroutine", new[] { result });
            return result;
        }

        // The enumerator of a for-in loop: nothing for null, an index walk over a list (so Update
        // can store into it), the collection's own enumerator otherwise.
        public static IEnumerator GetEnumerator(object obj)
        {
            if (obj == null) return new object[0].GetEnumerator();
            if (obj is IList) return new ListUpdateableEnumerator((IList)obj);
            if (obj is IEnumerable) return ((IEnumerable)obj).GetEnumerator();
            if (obj is IEnumerator) return (IEnumerator)obj;
            throw new ArgumentException("Cannot iterate over " + obj.GetType().FullName + ".");
        }

        // Stores the loop variable's new value back at the current position of a list walk.
        public static void Update(IEnumerator e, object newValue)
        {
            var list = e as ListUpdateableEnumerator;
            if (list != null) list.Update(newValue);
        }

        private sealed class ListUpdateableEnumerator : IEnumerator
        {
            private readonly IList list;
            private int index = -1;

            public ListUpdateableEnumerator(IList list) { this.list = list; }

            public object Current { get { return list[index]; } }

            public bool MoveNext() { return ++index < list.Count; }

            public void Reset() { index = -1; }

            public void Update(object newValue) { list[index] = newValue; }
        }
    }
}
