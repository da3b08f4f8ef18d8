/// <summary>
/// Declares two kinds of lookup: a uint code maps to a string or a description, and a FieldKey maps
/// to a FieldValue or to a formatted string.
/// </summary>
internal interface IValueConverter
{
	string Lookup(uint code);
	string ToDescription(uint code);
	FieldValue Lookup(FieldKey key);
	string FormatKey(FieldKey key);
}
