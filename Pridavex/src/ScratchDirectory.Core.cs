using System.IO;

internal sealed partial class ScratchDirectory
{
    private readonly string m_path;

    public bool Exists(string fileName)
    {
        return File.Exists(Path.Combine(m_path, fileName));
    }

    public Stream OpenRead(string fileName)
    {
        return new FileStream(Path.Combine(m_path, fileName), FileMode.Open, FileAccess.Read, FileShare.Read);
    }

    /// <summary>
    /// Replaces the file: the old one is removed first.
    /// </summary>
    public Stream OpenWrite(string fileName)
    {
        string filePath = Path.Combine(m_path, fileName);
        SafelyDeleteFile(filePath);
        return new FileStream(filePath, FileMode.Create, FileAccess.Write, FileShare.None);
    }

    /// <summary>
    /// Files are opened and closed one by one, so nothing stays open.
    /// </summary>
    public void Dispose()
    {
    }
}
