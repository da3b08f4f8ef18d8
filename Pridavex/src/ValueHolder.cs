/// <summary>
/// Holds one Payload passed to the protected constructor, so only derived classes can create
/// holders; GetValue returns that stored reference.
/// </summary>
internal class ValueHolder
{
    private Payload value;

    // MARK: - Initialization
    protected ValueHolder(Payload payload)
    {
        // A null payload is stored without a check, so GetValue then returns null.
        SetValue(payload);
    }

    // MARK: - Public
    public Payload GetValue()
    {
        return this.value;
    }

    // MARK: - Private
    private void SetValue(Payload payload)
    {
        this.value = payload;
    }
}
