/// <summary>
/// Holds the same encodings as DateTimeEncoding except JavaScript; Default is zero.
/// </summary>
internal enum TimeEncoding
{
	Default,
	UnixEpochSeconds,
	UnixEpochMilliseconds,
	Ticks
}
