/// <summary>
/// One step of a parsed response format code.
/// </summary>
internal abstract class FieldValue
{
}

/// <summary>
/// Names which part of a response an EndArrayAction or EndDataAction closes.
/// </summary>
internal enum FieldKey
{
    Results,
    PageableList,
    Errors,
    Metadata,
    PlainData,
    List,
    Result
}

/// <summary>
/// The End actions without a key carry no data; their type alone marks which part ends.
/// </summary>
internal sealed class EndResponseAction : FieldValue
{
}

internal sealed class EndEntryAction : FieldValue
{
}

internal sealed class EndErrorAction : FieldValue
{
}

internal sealed class EndMetaDataAction : FieldValue
{
}

/// <summary>
/// Unlike the keyless End actions, this one records which FieldKey its array belongs to.
/// </summary>
internal sealed class EndArrayAction : FieldValue
{
    public EndArrayAction(FieldKey key) { Key = key; }
    public FieldKey Key { get; private set; }
}

internal sealed class EndDataAction : FieldValue
{
    public EndDataAction(FieldKey key) { Key = key; }
    public FieldKey Key { get; private set; }
}

/// <summary>
/// Keeps the text of a tag that matched no known step.
/// </summary>
internal sealed class UnknownTagAction : FieldValue
{
    public UnknownTagAction(string tag) { Tag = tag; }
    public string Tag { get; private set; }
}

/// <summary>
/// Maps a value of the response; ParseValue tells that its text is to be parsed.
/// </summary>
internal abstract class MapAction : FieldValue
{
    /// <summary>
    /// Both flags are fixed at construction and are read-only afterwards.
    /// </summary>
    protected MapAction(bool parseValue, bool inArray)
    {
        ParseValue = parseValue;
        InArray = inArray;
    }

    public bool ParseValue { get; private set; }
    public bool InArray { get; private set; }
}

/// <summary>
/// The Map subclasses add nothing to MapAction; only their type tells which kind of value is
/// mapped.
/// </summary>
internal sealed class MapBooleanAction : MapAction
{
    public MapBooleanAction(bool parseValue, bool inArray) : base(parseValue, inArray) { }
}

internal sealed class MapDataAction : MapAction
{
    public MapDataAction(bool parseValue, bool inArray) : base(parseValue, inArray) { }
}

internal sealed class MapStringAction : MapAction
{
    public MapStringAction(bool parseValue, bool inArray) : base(parseValue, inArray) { }
}

internal sealed class MapNumberAction : MapAction
{
    public MapNumberAction(bool parseValue, bool inArray) : base(parseValue, inArray) { }
}
