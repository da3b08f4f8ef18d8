/// <summary>
/// A page of a list: Location is the zero-based index of its first entry, Length its size.
/// </summary>
public struct Range
{
    public static readonly Range Zero = new Range(0, 0);

    public Range(int location, int length)
    {
        Location = location;
        Length = length;
    }

    public int Location { get; private set; }
    public int Length { get; private set; }

    public static bool operator ==(Range a, Range b)
    {
        return a.Location == b.Location && a.Length == b.Length;
    }

    public static bool operator !=(Range a, Range b)
    {
        return !(a == b);
    }

    public override bool Equals(object obj)
    {
        return obj is Range && (Range) obj == this;
    }

    public override int GetHashCode()
    {
        return Location * 397 ^ Length;
    }
}
