/*
 * Translates single-character format codes into field actions appended to an ops list. A
 * recognized tag adds one action, and ParseResponse then continues past the characters used. An
 * unknown code logs, adds an UnknownTagAction holding the whole tag and stops. Response tags close
 * responses, entries, errors, metadata, arrays and data blocks. Data tags map booleans, data,
 * strings or numbers, and an optional leading '0' sets the parse-value flag.
 */
using System.Collections.Generic;

internal static partial class FormatCodeParser
{
    private static void ParseResponseTag(string tag, IValueConverter attrs, bool inArray, IList<FieldValue> ops)
    {
        // Only the first character chooses the action; the rest of the tag, from index 1, is
        // handed to ParseResponse.
        switch (tag[0])
        {
            case 'r':
                ops.Add(new EndResponseAction());
                break;

            case 'R':
                ops.Add(new EndArrayAction(FieldKey.Results));
                break;

            case 'q':
                ops.Add(new EndEntryAction());
                break;

            case 'Q':
                ops.Add(new EndArrayAction(FieldKey.PageableList));
                break;

            case 'l':
                ops.Add(new EndErrorAction());
                break;

            case 'L':
                ops.Add(new EndArrayAction(FieldKey.Errors));
                break;

            case 'm':
                ops.Add(new EndMetaDataAction());
                break;

            case 'M':
                ops.Add(new EndArrayAction(FieldKey.Metadata));
                break;

            case 'S':
                ops.Add(new EndArrayAction(FieldKey.PlainData));
                break;

            case 't':
                ops.Add(new EndDataAction(FieldKey.List));
                break;

            case 'T':
                ops.Add(new EndDataAction(FieldKey.Result));
                break;

            default:
                Log.WriteInfo("Unknown http response tag: " + tag[0] + ".");
                ops.Add(new UnknownTagAction(tag));
                // Returning here instead of breaking stops any further parsing of this tag.
                return;
        }
        ParseResponse(tag, 1, ops);
    }

    private static void ParseDataTag(string tag, IValueConverter attrs, bool inArray, IList<FieldValue> ops)
    {
        int startIndex = 0;
        char c = tag[startIndex];
        bool parseValue = false;
        // A leading '0' sets parseValue and is skipped. For example, "0s" yields
        // MapStringAction(true, inArray) and parsing resumes at index 2, while "0" alone adds no
        // action.
        if (c == '0')
        {
            parseValue = true;
            if (tag.Length == 1)
            {
                Log.WriteInfo("Dummy tag '0' ignored.");
                return;
            }
            else
            {
                startIndex++;
                c = tag[startIndex];
            }
        }
        switch (c)
        {
            case 'h':
                ops.Add(new MapBooleanAction(parseValue, inArray));
                break;

            case 'm':
                ops.Add(new MapDataAction(parseValue, inArray));
                break;

            case 's':
                ops.Add(new MapStringAction(parseValue, inArray));
                break;

            case 'q':
                ops.Add(new MapNumberAction(parseValue, inArray));
                break;

            default:
                Log.WriteInfo("Unknown response data tag: " + c + ".");
                ops.Add(new UnknownTagAction(tag));
                return;
        }
        // startIndex + 1 skips the type character and any leading '0' before parsing continues.
        ParseResponse(tag, startIndex + 1, ops);
    }
}
