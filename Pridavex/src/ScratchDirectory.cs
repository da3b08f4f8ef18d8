/*
 * Roots a storage area at a directory path formed from the app name and an optional subpath,
 * creating the directory if it is absent. File deletion logs access-denied errors instead of
 * throwing them.
 */
using System;
using System.IO;

internal sealed partial class ScratchDirectory : IDisposable, StorageContainer
{
    public ScratchDirectory(string pAppName, string pPath)
    {
        if (string.IsNullOrEmpty(pAppName))
        {
            throw new ArgumentNullException("pAppName");
        }
        // A null or empty pPath uses the app name alone as the path. Otherwise the two are
        // combined, so "App" and "cache" become "App" and "cache" joined by the platform
        // separator.
        if (string.IsNullOrEmpty(pPath))
        {
            this.m_path = pAppName;
        }
        else
        {
            this.m_path = Path.Combine(pAppName, pPath);
        }
        if (!Directory.Exists(this.m_path))
        {
            Directory.CreateDirectory(this.m_path);
        }
        Log.WriteInfo("Isolated Storage Root: " + this.m_path + ".");
    }

    private static void SafelyDeleteFile(string pFilePath)
    {
        if (File.Exists(pFilePath))
        {
            // Only UnauthorizedAccessException is caught; other exceptions from File.Delete
            // propagate to the caller.
            try
            {
                File.Delete(pFilePath);
            }
            catch (UnauthorizedAccessException exception)
            {
                Log.WriteError("Cannot delete file from Isolated Storage Area: " + pFilePath + ".");
                Log.WriteInfo(exception);
            }
        }
    }
}
