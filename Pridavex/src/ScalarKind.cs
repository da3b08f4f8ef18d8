/// <summary>
/// Lists Default plus four numeric kinds: Int32, Int64, Double and Decimal.
/// </summary>
internal enum ScalarKind
{
	Default,
	AsInt32,
	AsInt64,
	AsDouble,
	AsDecimal
}
