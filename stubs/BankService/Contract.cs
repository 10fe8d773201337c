// Stand-in for the bank's online service (stubs/BankService): fills Bank's data contracts.
// Most contract members have internal setters (the service that filled them lived beside them),
// so values are set through reflection, converting as the contract's own operators allow.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace BankService
{
    public static class Contract
    {
        private const BindingFlags Members = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance;

        /// <summary>A new contract with the members named by the properties of <paramref name="values"/>.</summary>
        public static T New<T>(object values) where T : new() => Fill(new T(), values);

        public static T Fill<T>(T target, object values)
        {
            if (values == null)
            {
                return target;
            }
            foreach (var source in values.GetType().GetProperties())
            {
                Set(target, source.Name, source.GetValue(values));
            }
            return target;
        }

        public static void Set(object target, string name, object value)
        {
            var type = target.GetType();
            PropertyInfo property = null;
            for (var t = type; t != null && property == null; t = t.BaseType)
            {
                property = t.GetProperty(name, Members | BindingFlags.DeclaredOnly);
            }
            if (property == null)
            {
                throw new MissingMemberException(type.FullName, name);
            }
            var setter = property.GetSetMethod(true);
            if (setter == null)
            {
                // A get-only auto property: its backing field.
                var field = property.DeclaringType.GetField($"<{name}>k__BackingField", Members);
                if (field == null)
                {
                    throw new MissingMemberException(type.FullName, name + " (read-only)");
                }
                field.SetValue(target, To(value, property.PropertyType));
                return;
            }
            setter.Invoke(target, new[] { To(value, property.PropertyType) });
        }

        /// <summary>Converts a value to a member's type: as is, by an implicit operator, or as a number or enumeration.</summary>
        public static object To(object value, Type type)
        {
            if (value == null || type.IsInstanceOfType(value))
            {
                return value;
            }
            var plain = Nullable.GetUnderlyingType(type) ?? type;
            var op = Operator(plain, value.GetType()) ?? Operator(value.GetType(), value.GetType(), plain);
            if (op != null)
            {
                return op.Invoke(null, new[] { value });
            }
            if (plain.IsEnum)
            {
                return value is string s ? Enum.Parse(plain, s, true) : Enum.ToObject(plain, value);
            }
            // An enumeration wrapper (Enterprise.Enum<T>) takes its enumeration through its operator.
            if (plain.IsGenericType && value is string text)
            {
                var inner = plain.GetGenericArguments()[0];
                if (inner.IsEnum)
                {
                    return To(Enum.Parse(inner, text, true), type);
                }
            }
            if (value is IConvertible)
            {
                return Convert.ChangeType(value, plain, System.Globalization.CultureInfo.InvariantCulture);
            }
            throw new InvalidCastException($"{value.GetType().Name} to {type.Name}");
        }

        private static MethodInfo Operator(Type holder, Type from, Type to = null)
        {
            to ??= holder;
            return holder.GetMethods(BindingFlags.Public | BindingFlags.Static)
                .FirstOrDefault(m => m.Name == "op_Implicit" && m.ReturnType == to &&
                                     m.GetParameters()[0].ParameterType.IsAssignableFrom(from));
        }

        /// <summary>The first of the names that the enumeration defines (the app and the contracts name some members differently).</summary>
        public static TEnum Named<TEnum>(params string[] names) where TEnum : struct, Enum
        {
            foreach (var name in names)
            {
                if (Enum.TryParse<TEnum>(name, true, out var value) && Enum.IsDefined(typeof(TEnum), value))
                {
                    return value;
                }
            }
            return default(TEnum);
        }
    }
}
