using System;
using System.IO;

/// <summary>
/// Files of the SDK's storage area, by name.
/// </summary>
internal interface StorageContainer : IDisposable
{
    bool Exists(string fileName);
    Stream OpenRead(string fileName);
    Stream OpenWrite(string fileName);
}

internal delegate void WriteCallback(TextWriter writer, object data);
internal delegate bool ReadCallback(TextReader reader);

/// <summary>
/// Opens the SDK's area in the user's isolated storage folder.
/// </summary>
internal static class StorageProvider
{
    internal static readonly string Root = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.Create), "IsolatedStorage");

    public static StorageContainer Open()
    {
        return new ScratchDirectory(Root, "Pridavex");
    }
}
