using System;
using System.Collections;
using System.Reflection;

namespace MultiCameraController.Utilities;

/// <summary>
/// Compares two values by content: a type with its own Equals (strings, numbers, enums, records,
/// a camera) by that Equals; a dictionary by its keys and their values; any other sequence element
/// by element; any other object by its public properties, each compared the same way.
/// </summary>
internal static class DeepEquality
{
    public static bool AreEqual(object? a, object? b)
    {
        if (ReferenceEquals(a, b))
        {
            return true;
        }

        if (a == null || b == null || a.GetType() != b.GetType())
        {
            return false;
        }

        var type = a.GetType();
        var equalsOwner = type.GetMethod(nameof(Equals), new[] { typeof(object) })!.DeclaringType;
        if (equalsOwner != typeof(object) && equalsOwner != typeof(ValueType))
        {
            return a.Equals(b);
        }

        if (a is IDictionary dictionary)
        {
            var other = (IDictionary)b;
            if (dictionary.Count != other.Count)
            {
                return false;
            }

            foreach (DictionaryEntry entry in dictionary)
            {
                if (!other.Contains(entry.Key) || !AreEqual(entry.Value, other[entry.Key]))
                {
                    return false;
                }
            }

            return true;
        }

        if (a is IEnumerable sequence)
        {
            var left = sequence.GetEnumerator();
            var right = ((IEnumerable)b).GetEnumerator();
            while (left.MoveNext())
            {
                if (!right.MoveNext() || !AreEqual(left.Current, right.Current))
                {
                    return false;
                }
            }

            return !right.MoveNext();
        }

        foreach (var property in type.GetProperties(BindingFlags.Public | BindingFlags.Instance))
        {
            if (property.GetIndexParameters().Length == 0 && !AreEqual(property.GetValue(a), property.GetValue(b)))
            {
                return false;
            }
        }

        return true;
    }
}
