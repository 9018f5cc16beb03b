// Stand-in for Boo's generator bases and DuckTyped attribute (Boo.Lang): the base classes that
// decompiled UnityScript coroutines derive from, and the marker put on late-bound methods.
using System;
using System.Collections;
using System.Collections.Generic;

namespace Boo.Lang
{
    // A Boo generator: an enumerable whose GetEnumerator builds a fresh state machine.
    [Serializable]
    public abstract class GenericGenerator<T> : IEnumerable<T>
    {
        public abstract IEnumerator<T> GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
    }

    // The state machine of a generator: subclasses implement MoveNext as a switch on _state and
    // report each value through Yield / YieldDefault.
    [Serializable]
    public abstract class GenericGeneratorEnumerator<T> : IEnumerator<T>
    {
        protected T _current;
        protected int _state;

        public T Current { get { return _current; } }

        object IEnumerator.Current { get { return _current; } }

        public abstract bool MoveNext();

        public virtual void Reset() { throw new NotSupportedException("A generator cannot be reset."); }

        public virtual void Dispose() { }

        protected bool Yield(int state, T value)
        {
            _state = state;
            _current = value;
            return true;
        }

        protected bool YieldDefault(int state)
        {
            _state = state;
            _current = default(T);
            return true;
        }
    }

    // Marks a member whose result is used late-bound (duck typed); it changes nothing at run time.
    [AttributeUsage(AttributeTargets.All)]
    public sealed class DuckTypedAttribute : Attribute { }
}
