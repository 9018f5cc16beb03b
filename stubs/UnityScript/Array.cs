// Stand-in for UnityScript's Array (UnityScript.Lang): the resizable, untyped list of
// UnityScript (a CollectionBase, as callers cast it), convertible to a builtin (typed .NET)
// array with ToBuiltin.
using System;
using System.Collections;
using Boo.Lang.Runtime;

namespace UnityScript.Lang
{
    [Serializable]
    public class Array : CollectionBase
    {
        public Array() { }

        public Array(params object[] items)
        {
            if (items != null) InnerList.AddRange(items);
        }

        // Copies the elements of a collection; a string is one value, not a list of characters.
        public Array(IEnumerable items)
        {
            if (items is string) { InnerList.Add(items); return; }
            if (items != null) foreach (object item in items) InnerList.Add(item);
        }

        public object this[int index]
        {
            get { return InnerList[index]; }
            set { InnerList[index] = value; }
        }

        public int length { get { return InnerList.Count; } }

        public void Add(object value) { InnerList.Add(value); }

        public void Reverse() { InnerList.Reverse(); }

        // A new Array holding this array's elements followed by those of the given collection.
        public Array Concat(IEnumerable other)
        {
            Array result = new Array((IEnumerable)InnerList);
            if (other != null) foreach (object item in other) result.InnerList.Add(item);
            return result;
        }

        // A builtin array of the given element type, each element converted as UnityScript would.
        public System.Array ToBuiltin(Type type)
        {
            System.Array result = System.Array.CreateInstance(type, InnerList.Count);
            for (int i = 0; i < InnerList.Count; i++) result.SetValue(RuntimeServices.Coerce(InnerList[i], type), i);
            return result;
        }

        // An Array holds nulls like any other value.
        protected override void OnValidate(object value) { }
    }
}
