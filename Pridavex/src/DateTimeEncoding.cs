/// <summary>
/// Lists five encodings for a DateTime value; Default is zero, so it is the default of the enum.
/// </summary>
internal enum DateTimeEncoding
{
	Default,
	JavaScript,
	UnixEpochSeconds,
	UnixEpochMilliseconds,
	Ticks
}
