// Stand-in for Boo's RuntimeServices (Boo.Lang.Runtime): the late-bound operations that the
// UnityScript compiler emits for dynamically typed code: operators with numeric promotion,
// truth tests, conversions, and member access and calls found by reflection at run time.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Numerics;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace Boo.Lang.Runtime
{
    public static class RuntimeServices
    {
        private const BindingFlags Declared = BindingFlags.DeclaredOnly | BindingFlags.Public | BindingFlags.NonPublic;
        private static readonly CultureInfo Inv = CultureInfo.InvariantCulture;

        // ---- String building ("text" + value)

        public static string op_Addition(string lhs, string rhs) { return lhs + rhs; }

        public static string op_Addition(string lhs, object rhs) { return lhs + Str(rhs); }

        public static string op_Addition(object lhs, string rhs) { return Str(lhs) + rhs; }

        // How a value reads inside a string: floats with the 7 (double: 15) significant digits of
        // the .NET runtime UnityScript ran on, numbers in the invariant culture, null as "".
        internal static string Str(object value)
        {
            if (value == null) return string.Empty;
            if (value is float) return ((float)value).ToString("G7", Inv);
            if (value is double) return ((double)value).ToString("G15", Inv);
            if (IsNumeric(value) && !value.GetType().IsEnum) return ((IFormattable)value).ToString(null, Inv);
            return value.ToString();
        }

        // ---- Operators

        // lhs <op> rhs for operands known only at run time: numbers are promoted to the wider type
        // (int / int stays integer division), "+" with a string concatenates, and anything else
        // goes to the operand types' own operators (Vector3 * float...).
        public static object InvokeBinaryOperator(string operatorName, object lhs, object rhs)
        {
            if (IsNumeric(lhs) && IsNumeric(rhs)) return NumericOperator(operatorName, lhs, rhs);
            if (operatorName == "op_Addition" && (lhs is string || rhs is string)) return Str(lhs) + Str(rhs);
            object[] args;
            MethodBase op = FindOperator(operatorName, lhs, rhs, out args);
            if (op != null) return Call(op, null, args);
            throw new InvalidOperationException("Operator " + operatorName + " is not defined for " +
                TypeName(lhs) + " and " + TypeName(rhs) + ".");
        }

        // lhs == rhs: numbers by value across types, then the types' == operator, then Equals.
        public static bool EqualityOperator(object lhs, object rhs)
        {
            if (ReferenceEquals(lhs, rhs)) return true;
            if (IsNumeric(lhs) && IsNumeric(rhs)) return (bool)NumericOperator("op_Equality", lhs, rhs);
            object[] args;
            MethodBase op = FindOperator("op_Equality", lhs, rhs, out args);
            if (op != null) return (bool)Call(op, null, args);
            return lhs != null && lhs.Equals(rhs);
        }

        // The truth of a value in a condition: null, false, 0 and "" are false; an object with an
        // implicit bool conversion (a destroyed UnityEngine.Object) uses it; anything else is true.
        public static bool ToBool(object value)
        {
            if (value == null) return false;
            if (value is bool) return (bool)value;
            if (value is string) return ((string)value).Length > 0;
            if (IsNumeric(value)) return Convert.ToDouble(value, Inv) != 0;
            MethodInfo conv = FindConversion(value.GetType(), typeof(bool));
            if (conv != null) return (bool)Call(conv, null, new[] { value });
            return true;
        }

        private static object NumericOperator(string name, object lhs, object rhs)
        {
            TypeCode l = Type.GetTypeCode(lhs.GetType()), r = Type.GetTypeCode(rhs.GetType());
            if (l == TypeCode.Decimal || r == TypeCode.Decimal)
                return Apply(name, Convert.ToDecimal(lhs, Inv), Convert.ToDecimal(rhs, Inv));
            if (l == TypeCode.Double || r == TypeCode.Double)
                return Apply(name, Convert.ToDouble(lhs, Inv), Convert.ToDouble(rhs, Inv));
            if (l == TypeCode.Single || r == TypeCode.Single)
                return Apply(name, Convert.ToSingle(lhs, Inv), Convert.ToSingle(rhs, Inv));
            if (Rank(l) >= 4 || Rank(r) >= 4 || l == TypeCode.UInt32 || r == TypeCode.UInt32)
                return Apply(name, Convert.ToInt64(lhs, Inv), Convert.ToInt64(rhs, Inv));
            return Apply(name, Convert.ToInt32(lhs, Inv), Convert.ToInt32(rhs, Inv));
        }

        private static object Apply<T>(string name, T a, T b) where T : INumber<T>
        {
            switch (name)
            {
                case "op_Addition": return a + b;
                case "op_Subtraction": return a - b;
                case "op_Multiply": return a * b;
                case "op_Division": return a / b;
                case "op_Modulus": return a % b;
                case "op_GreaterThan": return a > b;
                case "op_GreaterThanOrEqual": return a >= b;
                case "op_LessThan": return a < b;
                case "op_LessThanOrEqual": return a <= b;
                case "op_Equality": return a == b;
            }
            throw new InvalidOperationException("Operator " + name + " is not defined for numbers.");
        }

        // The best static operator method named name, declared by either operand's type.
        private static MethodBase FindOperator(string name, object lhs, object rhs, out object[] args)
        {
            var candidates = new List<MethodBase>();
            foreach (object operand in new[] { lhs, rhs })
                if (operand != null)
                    foreach (MethodInfo m in Methods(operand.GetType(), name, true))
                        if (!candidates.Contains(m)) candidates.Add(m);
            return Select(candidates, new[] { lhs, rhs }, out args);
        }

        // ---- Conversions

        // value as toType: unchanged when it already is one; numbers and enums converted; a
        // user-defined conversion operator used; otherwise unchanged (the caller's cast decides).
        public static object Coerce(object value, Type toType)
        {
            if (value == null || toType.IsInstanceOfType(value)) return value;
            Type from = value.GetType();
            if (IsNumericType(from) && IsNumericType(toType))
            {
                if (toType.IsEnum)
                    return Enum.ToObject(toType, Convert.ChangeType(value, Enum.GetUnderlyingType(toType), Inv));
                return Convert.ChangeType(value, toType, Inv);
            }
            MethodInfo conv = FindConversion(from, toType);
            if (conv != null) return Call(conv, null, new[] { value });
            return value;
        }

        public static bool UnboxBoolean(object value)
        {
            if (value is bool) return (bool)value;
            return Numeric(value).ToBoolean(Inv);
        }

        public static int UnboxInt32(object value)
        {
            if (value is int) return (int)value;
            return Numeric(value).ToInt32(Inv);
        }

        public static float UnboxSingle(object value)
        {
            if (value is float) return (float)value;
            return Numeric(value).ToSingle(Inv);
        }

        private static IConvertible Numeric(object value)
        {
            if (value == null) throw new NullReferenceException("Cannot unbox null to a value type.");
            if (!IsNumeric(value)) throw new InvalidCastException("Cannot convert " + TypeName(value) + " to a number.");
            return (IConvertible)value;
        }

        // An op_Implicit (preferred) or op_Explicit method turning a from into a to.
        private static MethodInfo FindConversion(Type from, Type to)
        {
            MethodInfo found = null;
            foreach (Type owner in new[] { from, to })
                foreach (string name in new[] { "op_Implicit", "op_Explicit" })
                    foreach (MethodInfo m in Methods(owner, name, true))
                    {
                        ParameterInfo[] ps = m.GetParameters();
                        if (ps.Length == 1 && ps[0].ParameterType.IsAssignableFrom(from) && to.IsAssignableFrom(m.ReturnType)
                            && (found == null || (name == "op_Implicit" && found.Name != "op_Implicit")))
                            found = m;
                    }
            return found;
        }

        // ---- Member access and calls

        // target.name(args): the overload that best fits the arguments' run-time types; a
        // System.Type target calls that type's static methods.
        public static object Invoke(object target, string name, object[] args)
        {
            if (target == null) throw new NullReferenceException("Cannot call " + name + " on null.");
            if (args == null) args = new object[0];
            object[] converted;
            Type type = target as Type;
            if (type != null)
            {
                MethodBase sm = Select(Methods(type, name, true), args, out converted);
                if (sm != null) return Call(sm, null, converted);
            }
            MethodBase m = Select(Methods(target.GetType(), name, false), args, out converted);
            if (m == null)
                throw new MissingMethodException("No method " + name + " on " + TypeName(target) +
                    " fits the arguments (" + string.Join(", ", Array.ConvertAll(args, TypeName)) + ").");
            return Call(m, target, converted);
        }

        // target.name = value, for a property or field (public or not); a System.Type target sets
        // a static member. The value is converted to the member's type (int to float...).
        public static object SetProperty(object target, string name, object value)
        {
            if (target == null) throw new NullReferenceException("Cannot set " + name + " on null.");
            Type type = target as Type;
            if (type != null && SetMember(type, null, name, value)) return value;
            if (SetMember(target.GetType(), target, name, value)) return value;
            throw new MissingMemberException(TypeName(target), name);
        }

        // target.name, for a property or field (public or not); a System.Type target reads a
        // static member; "Count"/"length"/"Length" of any collection and "length" of a string.
        internal static object GetProperty(object target, string name)
        {
            if (target == null) throw new NullReferenceException("Cannot read " + name + " of null.");
            object result;
            Type type = target as Type;
            if (type != null && GetMember(type, null, name, out result)) return result;
            if (GetMember(target.GetType(), target, name, out result)) return result;
            if (target is ICollection && (name == "Count" || name == "length" || name == "Length"))
                return ((ICollection)target).Count;
            if (target is string && name == "length") return ((string)target).Length;
            throw new MissingMemberException(TypeName(target), name);
        }

        // target.name[args] (target[args] when name is empty).
        public static object GetSlice(object target, string name, object[] args)
        {
            object collection = string.IsNullOrEmpty(name) ? target : GetProperty(target, name);
            if (collection == null) throw new NullReferenceException("Cannot index null.");
            if (collection is System.Array && Array.TrueForAll(args, a => IsNumeric(a)))
                return ((System.Array)collection).GetValue(Array.ConvertAll(args, a => Convert.ToInt32(a, Inv)));
            if (args.Length == 1 && collection is string && IsNumeric(args[0]))
                return ((string)collection)[Convert.ToInt32(args[0], Inv)];
            if (args.Length == 1 && collection is IList && IsNumeric(args[0]))
                return ((IList)collection)[Convert.ToInt32(args[0], Inv)];
            if (args.Length == 1 && collection is IDictionary) return ((IDictionary)collection)[args[0]];
            var getters = new List<MethodBase>();
            foreach (Type t in Chain(collection.GetType()))
                foreach (PropertyInfo p in t.GetProperties(Declared | BindingFlags.Instance))
                    if (p.GetIndexParameters().Length > 0 && p.GetMethod != null) getters.Add(p.GetMethod);
            object[] converted;
            MethodBase getter = Select(getters, args, out converted);
            if (getter == null) throw new MissingMemberException(TypeName(collection), "indexer");
            return Call(getter, collection, converted);
        }

        private static bool GetMember(Type type, object instance, string name, out object result)
        {
            BindingFlags kind = Declared | (instance == null ? BindingFlags.Static : BindingFlags.Instance);
            foreach (Type t in Chain(type))
            {
                foreach (PropertyInfo p in t.GetProperties(kind))
                    if (p.Name == name && p.GetIndexParameters().Length == 0 && p.GetMethod != null)
                    {
                        result = Call(p.GetMethod, instance, new object[0]);
                        return true;
                    }
                FieldInfo f = t.GetField(name, kind);
                if (f != null) { result = f.GetValue(instance); return true; }
            }
            result = null;
            return false;
        }

        private static bool SetMember(Type type, object instance, string name, object value)
        {
            BindingFlags kind = Declared | (instance == null ? BindingFlags.Static : BindingFlags.Instance);
            foreach (Type t in Chain(type))
            {
                foreach (PropertyInfo p in t.GetProperties(kind))
                    if (p.Name == name && p.GetIndexParameters().Length == 0 && p.SetMethod != null)
                    {
                        Call(p.SetMethod, instance, new[] { Coerce(value, p.PropertyType) });
                        return true;
                    }
                FieldInfo f = t.GetField(name, kind);
                if (f != null) { f.SetValue(instance, Coerce(value, f.FieldType)); return true; }
            }
            return false;
        }

        // ---- Reflection helpers

        private static IEnumerable<Type> Chain(Type type)
        {
            for (Type t = type; t != null; t = t.BaseType) yield return t;
        }

        // Methods named name on type and its bases, public or not.
        private static List<MethodBase> Methods(Type type, string name, bool isStatic)
        {
            var result = new List<MethodBase>();
            BindingFlags kind = Declared | (isStatic ? BindingFlags.Static : BindingFlags.Instance);
            foreach (Type t in Chain(type))
                foreach (MethodInfo m in t.GetMethods(kind))
                    if (m.Name == name && !m.ContainsGenericParameters) result.Add(m);
            return result;
        }

        // The candidate whose parameters best fit the arguments (exact type, then assignable, then
        // numeric widening, then narrowing or a conversion operator), with the arguments converted
        // to its parameter types and omitted optional parameters filled in; null when none fits.
        private static MethodBase Select(IEnumerable<MethodBase> candidates, object[] args, out object[] converted)
        {
            MethodBase best = null;
            ParameterInfo[] bestParams = null;
            int bestScore = -1;
            foreach (MethodBase m in candidates)
            {
                ParameterInfo[] ps = m.GetParameters();
                if (args.Length > ps.Length) continue;
                int score = 0;
                for (int i = 0; i < ps.Length && score >= 0; i++)
                {
                    if (i >= args.Length) { if (!ps[i].HasDefaultValue) score = -1; continue; }
                    int s = Fit(ps[i].ParameterType, args[i]);
                    score = s < 0 ? -1 : score + s;
                }
                if (score > bestScore) { best = m; bestParams = ps; bestScore = score; }
            }
            converted = null;
            if (best == null) return null;
            converted = new object[bestParams.Length];
            for (int i = 0; i < bestParams.Length; i++)
                converted[i] = i < args.Length ? Coerce(args[i], bestParams[i].ParameterType) : bestParams[i].DefaultValue;
            return best;
        }

        private static int Fit(Type param, object arg)
        {
            if (param.IsByRef) return -1;
            if (arg == null) return !param.IsValueType || Nullable.GetUnderlyingType(param) != null ? 3 : -1;
            Type type = arg.GetType();
            if (type == param) return 4;
            if (param.IsInstanceOfType(arg)) return 3;
            if (IsNumericType(type) && IsNumericType(param))
                return Rank(Type.GetTypeCode(param)) > Rank(Type.GetTypeCode(type)) && !param.IsEnum ? 2 : 1;
            return FindConversion(type, param) != null ? 1 : -1;
        }

        private static object Call(MethodBase m, object target, object[] args)
        {
            try
            {
                return m.Invoke(target, args);
            }
            catch (TargetInvocationException e) when (e.InnerException != null)
            {
                ExceptionDispatchInfo.Capture(e.InnerException).Throw();
                throw;
            }
        }

        private static bool IsNumeric(object value) { return value != null && IsNumericType(value.GetType()); }

        // Integer and floating types, and enums (by their underlying type); not bool or char.
        private static bool IsNumericType(Type type)
        {
            TypeCode code = Type.GetTypeCode(type);
            return code >= TypeCode.SByte && code <= TypeCode.Decimal;
        }

        private static int Rank(TypeCode code)
        {
            switch (code)
            {
                case TypeCode.SByte: case TypeCode.Byte: return 1;
                case TypeCode.Int16: case TypeCode.UInt16: return 2;
                case TypeCode.Int32: case TypeCode.UInt32: return 3;
                case TypeCode.Int64: case TypeCode.UInt64: return 4;
                case TypeCode.Single: return 5;
                case TypeCode.Double: return 6;
                default: return 7;
            }
        }

        private static string TypeName(object value) { return value == null ? "null" : value.GetType().FullName; }
    }
}
