/// <summary>
/// A set of named request parameters.
/// </summary>
internal interface IParameterSet
{
}
