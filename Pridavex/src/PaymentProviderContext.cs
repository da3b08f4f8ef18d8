/*
 * Builds, queries and serializes a JSON-like tree. Parse turns text into nodes through
 * JsonDocument, GetValue and GetChildren walk the tree, and ToJson writes it back with
 * Utf8JsonWriter. The constructor fixes whether a node is a value or an array: the parameterless
 * one creates the child list, and the one taking a value leaves it null. Lookups scan the children
 * in order and return the first matching key. Number conversions use the invariant culture, so
 * text reads and writes the same under any machine locale.
 */
global using Payload = PaymentProviderContext;

using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using System.Text.Json;

/// <summary>
/// A node of the JSON tree that requests and answers are made of. A node is either a value
/// (string, number, bool or null) or an array of children, each child with or without a key: a
/// JSON object is an array of keyed children, a JSON array one of children without keys.
/// </summary>
internal sealed class PaymentProviderContext
{
    /// <summary>
    /// Set only on value nodes; it is null both for array nodes and for a JSON null.
    /// </summary>
    private readonly object m_value;
    /// <summary>
    /// A null list marks a value node. A non-null list, even an empty one, marks an array.
    /// </summary>
    private readonly List<KeyValuePair<string, Payload>> m_children;

    internal PaymentProviderContext()
    {
        m_children = new List<KeyValuePair<string, Payload>>();
    }

    internal PaymentProviderContext(object value)
    {
        m_value = value;
    }

    internal Payload Add(string key, Payload child)
    {
        // Precondition: the node was made with the parameterless constructor, since value nodes
        // have no list. Returns this so that Add calls can be chained.
        m_children.Add(new KeyValuePair<string, Payload>(key, child));
        return this;
    }

    internal Payload Add(string key, object value)
    {
        return Add(key, new Payload(value));
    }

    public bool ContainsKey(string key)
    {
        // A JSON null read by Parse is a node, so its key counts as present. Only a child added as
        // a C# null counts as absent.
        return GetValue(key) != null;
    }

    public bool ContainsValue(string key)
    {
        return ContainsKey(key);
    }

    public Payload GetValue(string key)
    {
        // A value node has no children, so every key lookup on it gives null. With duplicate keys
        // the first one added wins.
        if (m_children != null)
        {
            foreach (KeyValuePair<string, Payload> child in m_children)
            {
                if (child.Key == key)
                {
                    return child.Value;
                }
            }
        }
        return null;
    }

    public Payload GetValue(string key, string defaultValue)
    {
        // The default is wrapped in a new node that is not added to the tree. Callers can
        // therefore chain StringValue or GetInt32 without a null check.
        return GetValue(key) ?? new Payload(defaultValue);
    }

    public Payload GetValue(string key, int defaultValue)
    {
        return GetValue(key) ?? new Payload(defaultValue);
    }

    public Payload this[string key]
    {
        get { return GetValue(key); }
    }

    /// <summary>
    /// Yields children in the order they were added, keyed or not; a value node yields nothing.
    /// </summary>
    public IEnumerable<Payload> GetChildren()
    {
        if (m_children != null)
        {
            foreach (KeyValuePair<string, Payload> child in m_children)
            {
                yield return child.Value;
            }
        }
    }

    public bool IsArray()
    {
        return m_children != null;
    }

    public int GetInt32()
    {
        // A null value gives 0, a double rounds half to even (2.5 becomes 2), and a long outside
        // the int range throws OverflowException.
        return Convert.ToInt32(m_value, CultureInfo.InvariantCulture);
    }

    internal ulong GetUInt64()
    {
        return Convert.ToUInt64(m_value, CultureInfo.InvariantCulture);
    }

    internal double GetDouble()
    {
        return Convert.ToDouble(m_value, CultureInfo.InvariantCulture);
    }

    public string StringValue()
    {
        if (m_value is bool)
        {
            // Booleans are written in lower case to match JSON, because Convert.ToString would
            // give True or False.
            return (bool) m_value ? "true" : "false";
        }
        return m_value == null ? null : Convert.ToString(m_value, CultureInfo.InvariantCulture);
    }

    /// <summary>
    /// Writes the node as JSON: an array with any keyed child becomes an object (children without
    /// a key are then left out), else a JSON array.
    /// </summary>
    public string ToJson()
    {
        using (MemoryStream stream = new MemoryStream())
        {
            using (Utf8JsonWriter writer = new Utf8JsonWriter(stream))
            {
                Write(writer);
            }
            // The writer is disposed first, which flushes its buffer into the stream, and only
            // then are the bytes read.
            return Encoding.UTF8.GetString(stream.ToArray());
        }
    }

    private void Write(Utf8JsonWriter writer)
    {
        if (m_children == null)
        {
            if (m_value == null)
            {
                writer.WriteNullValue();
            }
            else if (m_value is bool)
            {
                writer.WriteBooleanValue((bool) m_value);
            }
            else if (m_value is string)
            {
                writer.WriteStringValue((string) m_value);
            }
            else
            {
                // Other values, such as long and double, are written as their invariant-culture
                // text, so 1.5 stays 1.5 even under a locale that uses a decimal comma.
                writer.WriteRawValue(Convert.ToString(m_value, CultureInfo.InvariantCulture));
            }
            return;
        }
        // One keyed child makes the whole node an object. For example, children a:1 and an unkeyed
        // 2 are written as {"a":1}.
        bool isObject = m_children.Exists(c => c.Key != null);
        if (isObject)
        {
            writer.WriteStartObject();
        }
        else
        {
            writer.WriteStartArray();
        }
        foreach (KeyValuePair<string, Payload> child in m_children)
        {
            if (isObject)
            {
                if (child.Key == null)
                {
                    continue;
                }
                writer.WritePropertyName(child.Key);
            }
            // A child added as a C# null is written as a JSON null.
            if (child.Value == null)
            {
                writer.WriteNullValue();
            }
            else
            {
                child.Value.Write(writer);
            }
        }
        if (isObject)
        {
            writer.WriteEndObject();
        }
        else
        {
            writer.WriteEndArray();
        }
    }

    /// <summary>
    /// Reads one JSON value. Integers become long, other numbers double. Throws FormatException on
    /// malformed text.
    /// </summary>
    public static Payload Parse(string json)
    {
        try
        {
            // The document is disposed once conversion ends, so the returned tree holds only
            // strings, numbers and booleans and no JsonElement.
            using (JsonDocument document = JsonDocument.Parse(json))
            {
                return FromElement(document.RootElement);
            }
        }
        catch (JsonException exception)
        {
            // Callers see a FormatException instead of the JSON library's exception type, with the
            // original kept as InnerException.
            throw new FormatException(exception.Message, exception);
        }
    }

    private static Payload FromElement(JsonElement element)
    {
        Payload node;
        switch (element.ValueKind)
        {
            case JsonValueKind.Object:
                node = new Payload();
                foreach (JsonProperty property in element.EnumerateObject())
                {
                    node.Add(property.Name, FromElement(property.Value));
                }
                return node;
            case JsonValueKind.Array:
                node = new Payload();
                foreach (JsonElement item in element.EnumerateArray())
                {
                    // Array items get a null key, which is what makes Write emit them as a JSON
                    // array again.
                    node.Add(null, FromElement(item));
                }
                return node;
            case JsonValueKind.String:
                return new Payload(element.GetString());
            case JsonValueKind.Number:
                long integer;
                // Example: 42 becomes the long 42, while 4.5 or 1e30 become doubles.
                return element.TryGetInt64(out integer) ? new Payload(integer) : new Payload(element.GetDouble());
            case JsonValueKind.True:
            case JsonValueKind.False:
                return new Payload(element.GetBoolean());
            default:
                // A JSON null becomes a value node with no value, not a C# null.
                return new Payload(null);
        }
    }
}
