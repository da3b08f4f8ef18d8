using System;
using System.Collections.Generic;

/// <summary>
/// A parsed property list: the root container and the list's version.
/// </summary>
internal sealed partial class PropertyListReader
{
    private PropertyListReader(PropertyListValue root, Version version) : base(null, root == null ? PropertyListKind.Dictionary : root.Kind)
    {
        Root = root;
        Version = version;
    }

    public PropertyListValue Root { get; private set; }
    public Version Version { get; private set; }

    /// <summary>
    /// Pops the open container when the end tag is its kind's; false otherwise.
    /// </summary>
    private static bool TryCloseContainer(Stack<PropertyListValue> containers, string name, string elementName, PropertyListKind kind)
    {
        if (name != elementName || containers.Count == 0 || containers.Peek().Kind != kind)
        {
            return false;
        }
        containers.Pop();
        return true;
    }
}
