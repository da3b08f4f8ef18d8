internal sealed partial class LogProviderAdapter
{
    /// <summary>
    /// The category name, fixed when the adapter is created.
    /// </summary>
    private readonly string m_category;

    public LogProviderAdapter(string category)
    {
        m_category = category;
    }
}
