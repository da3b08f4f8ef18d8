global using Payload = PaymentProviderContext;

using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;

/// <summary>
/// A node of the JSON tree that requests and answers are made of. A node is either a value
/// (string, number, bool or null) or an array of children, each child with or without a key: a
/// JSON object is an array of keyed children, a JSON array one of children without keys.
/// </summary>
internal sealed class PaymentProviderContext
{
    private readonly object m_value;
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
        m_children.Add(new KeyValuePair<string, Payload>(key, child));
        return this;
    }

    internal Payload Add(string key, object value)
    {
        return Add(key, new Payload(value));
    }

    public bool ContainsKey(string key)
    {
        return GetValue(key) != null;
    }

    public bool ContainsValue(string key)
    {
        return ContainsKey(key);
    }

    public Payload GetValue(string key)
    {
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
        StringBuilder text = new StringBuilder();
        Write(text);
        return text.ToString();
    }

    private void Write(StringBuilder text)
    {
        if (m_children == null)
        {
            if (m_value == null || m_value is bool)
            {
                text.Append(m_value == null ? "null" : StringValue());
            }
            else if (m_value is string)
            {
                WriteString(text, (string) m_value);
            }
            else
            {
                text.Append(Convert.ToString(m_value, CultureInfo.InvariantCulture));
            }
            return;
        }
        bool isObject = m_children.Exists(c => c.Key != null);
        text.Append(isObject ? '{' : '[');
        bool first = true;
        foreach (KeyValuePair<string, Payload> child in m_children)
        {
            if (isObject && child.Key == null)
            {
                continue;
            }
            if (!first)
            {
                text.Append(',');
            }
            first = false;
            if (isObject)
            {
                WriteString(text, child.Key);
                text.Append(':');
            }
            if (child.Value == null)
            {
                text.Append("null");
            }
            else
            {
                child.Value.Write(text);
            }
        }
        text.Append(isObject ? '}' : ']');
    }

    private static void WriteString(StringBuilder text, string s)
    {
        text.Append('"');
        foreach (char c in s)
        {
            if (c == '"' || c == '\\')
            {
                text.Append('\\').Append(c);
            }
            else if (c < ' ')
            {
                text.Append("\\u").Append(((int) c).ToString("x4"));
            }
            else
            {
                text.Append(c);
            }
        }
        text.Append('"');
    }

    /// <summary>
    /// Reads one JSON value. Integers become long, other numbers double. Throws FormatException on
    /// malformed text.
    /// </summary>
    public static Payload Parse(string json)
    {
        int index = 0;
        Payload node = ParseValue(json, ref index);
        SkipSpace(json, ref index);
        if (index != json.Length)
        {
            throw new FormatException("Unexpected text after JSON value at " + index + ".");
        }
        return node;
    }

    private static Payload ParseValue(string s, ref int i)
    {
        SkipSpace(s, ref i);
        if (i >= s.Length)
        {
            throw new FormatException("Unexpected end of JSON.");
        }
        char c = s[i];
        if (c == '{' || c == '[')
        {
            char end = c == '{' ? '}' : ']';
            Payload node = new Payload();
            i++;
            SkipSpace(s, ref i);
            if (i < s.Length && s[i] == end)
            {
                i++;
                return node;
            }
            while (true)
            {
                string key = null;
                if (c == '{')
                {
                    SkipSpace(s, ref i);
                    key = ParseString(s, ref i);
                    SkipSpace(s, ref i);
                    Expect(s, ref i, ':');
                }
                node.Add(key, ParseValue(s, ref i));
                SkipSpace(s, ref i);
                if (i < s.Length && s[i] == ',')
                {
                    i++;
                    continue;
                }
                Expect(s, ref i, end);
                return node;
            }
        }
        if (c == '"')
        {
            return new Payload(ParseString(s, ref i));
        }
        foreach (string word in new string[] { "true", "false", "null" })
        {
            if (string.CompareOrdinal(s, i, word, 0, word.Length) == 0)
            {
                i += word.Length;
                return new Payload(word == "null" ? null : (object) (word == "true"));
            }
        }
        int start = i;
        while (i < s.Length && "+-0123456789.eE".IndexOf(s[i]) >= 0)
        {
            i++;
        }
        string number = s.Substring(start, i - start);
        long integer;
        if (long.TryParse(number, NumberStyles.AllowLeadingSign, CultureInfo.InvariantCulture, out integer))
        {
            return new Payload(integer);
        }
        return new Payload(double.Parse(number, NumberStyles.Float, CultureInfo.InvariantCulture));
    }

    private static string ParseString(string s, ref int i)
    {
        Expect(s, ref i, '"');
        StringBuilder text = new StringBuilder();
        while (i < s.Length && s[i] != '"')
        {
            char c = s[i++];
            if (c == '\\')
            {
                c = s[i++];
                switch (c)
                {
                    case 'n': c = '\n'; break;
                    case 'r': c = '\r'; break;
                    case 't': c = '\t'; break;
                    case 'b': c = '\b'; break;
                    case 'f': c = '\f'; break;
                    case 'u':
                        c = (char) int.Parse(s.Substring(i, 4), NumberStyles.HexNumber, CultureInfo.InvariantCulture);
                        i += 4;
                        break;
                }
            }
            text.Append(c);
        }
        Expect(s, ref i, '"');
        return text.ToString();
    }

    private static void SkipSpace(string s, ref int i)
    {
        while (i < s.Length && char.IsWhiteSpace(s[i]))
        {
            i++;
        }
    }

    private static void Expect(string s, ref int i, char c)
    {
        if (i >= s.Length || s[i] != c)
        {
            throw new FormatException("Expected '" + c + "' at " + i + ".");
        }
        i++;
    }
}
