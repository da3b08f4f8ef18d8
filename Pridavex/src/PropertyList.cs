/*
 * Models a property list as a tree. Each value has a key, a kind and a boxed value, and
 * dictionaries and arrays are containers that keep their children in the order they were added. A
 * tree is built top-down: a container's Add methods create the child, append it and return it, so
 * a new dictionary or array can be filled next. ValueParser reads integers and reals with the
 * invariant culture.
 */
using System;
using System.Collections.Generic;
using System.Globalization;

/// <summary>
/// Each Add overload sets the kind from the C# type: string gives String, int Integer, double Real,
/// bool Boolean, DateTime Date and byte[] Data.
/// </summary>
internal enum PropertyListKind
{
    Dictionary,
    Array,
    String,
    Integer,
    Real,
    Boolean,
    Date,
    Data
}

/// <summary>
/// A value of a property list, with the key it has in its dictionary (null in an array).
/// </summary>
internal class PropertyListValue
{
    internal PropertyListValue(string key, PropertyListKind kind, object value)
    {
        Key = key;
        Kind = kind;
        Value = value;
    }

    public string Key { get; private set; }
    public PropertyListKind Kind { get; private set; }
    public object Value { get; private set; }

    /// <summary>
    /// Only containers hold values.
    /// </summary>
    public virtual PropertyListValue AddArray(string key)
    {
        // Scalar values have no children. For example, AddArray on a String value keyed name
        // throws "String name holds no values.".
        throw new InvalidOperationException(Kind + " " + Key + " holds no values.");
    }
}

internal class PropertyListContainer : PropertyListValue
{
    /// <summary>
    /// Keys are not checked, so a dictionary can hold the same key twice.
    /// </summary>
    private readonly List<PropertyListValue> m_values = new List<PropertyListValue>();

    internal PropertyListContainer(string key, PropertyListKind kind) : base(key, kind, null)
    {
    }

    /// <summary>
    /// Values returns the live list, so changes made through it alter the container directly.
    /// </summary>
    public IList<PropertyListValue> Values { get { return m_values; } }

    /// <summary>
    /// Only AddArray is virtual, so only it can be called through a PropertyListValue reference;
    /// AddDictionary and the scalar Adds need a container reference.
    /// </summary>
    public override PropertyListValue AddArray(string key) { return Add(new PropertyListArray(key)); }
    public PropertyListValue AddDictionary(string key) { return Add(new PropertyListDictionary(key)); }
    public PropertyListValue Add(string key, string value) { return Add(new PropertyListValue(key, PropertyListKind.String, value)); }
    public PropertyListValue Add(string key, int value) { return Add(new PropertyListValue(key, PropertyListKind.Integer, value)); }
    public PropertyListValue Add(string key, double value) { return Add(new PropertyListValue(key, PropertyListKind.Real, value)); }
    public PropertyListValue Add(string key, bool value) { return Add(new PropertyListValue(key, PropertyListKind.Boolean, value)); }
    public PropertyListValue Add(string key, DateTime value) { return Add(new PropertyListValue(key, PropertyListKind.Date, value)); }
    public PropertyListValue Add(string key, byte[] value) { return Add(new PropertyListValue(key, PropertyListKind.Data, value)); }

    private PropertyListValue Add(PropertyListValue value)
    {
        m_values.Add(value);
        return value;
    }
}

internal sealed class PropertyListDictionary : PropertyListContainer
{
    internal PropertyListDictionary(string key) : base(key, PropertyListKind.Dictionary)
    {
    }
}

internal sealed class PropertyListArray : PropertyListContainer
{
    internal PropertyListArray(string key) : base(key, PropertyListKind.Array)
    {
    }
}

internal static class ValueParser
{
    public static bool TryParse(string text, out int value)
    {
        // NumberStyles.Integer accepts surrounding whitespace and a leading sign but no thousands
        // separators or decimals. For example, " -12 " parses and "1,000" does not.
        return int.TryParse(text, NumberStyles.Integer, CultureInfo.InvariantCulture, out value);
    }

    public static bool TryParse(string text, NumberStyles styles, out double value)
    {
        // The caller picks the accepted styles, but the culture is always invariant, so the
        // decimal separator is a point.
        return double.TryParse(text, styles, CultureInfo.InvariantCulture, out value);
    }
}
