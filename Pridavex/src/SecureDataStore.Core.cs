/*
 * Keeps SDK data in per-session files: each file name joins the key source's ID and an entry name,
 * and the content is a JSON Payload handed to Write with that key source. s_keySource is the
 * shared state: ReadSession and WriteSession set it from the session, and Save needs it to store
 * the static DataEntry nodes, so an entry can only be saved after a session has been read or
 * written.
 */
using System.Collections;
using System.IO;
using System.Security.Cryptography;
using Pridavex.CoreSocial.API.Model;

/// <summary>
/// Files are JSON, AES encrypted with the key source, named after the key source's ID. The
/// session file holds the device (unique ID, password) and the user.
/// </summary>
internal static partial class SecureDataStore
{
    private static readonly object syncRoot = new object();
    /// <summary>
    /// Null until ReadSession or WriteSession runs; Save checks it rather than failing.
    /// </summary>
    private static CryptoKeySource s_keySource;

    /// <summary>
    /// A named data node that callers fill; Save writes it with the key of the session last saved
    /// or read.
    /// </summary>
    internal sealed class DataEntry
    {
        internal DataEntry(string name)
        {
            Name = name;
        }

        internal readonly string Name;
        /// <summary>
        /// Created once per entry and filled in place by callers; the entries are static, so every
        /// caller shares the same node.
        /// </summary>
        internal readonly Payload Data = new Payload();
    }

    internal static readonly DataEntry userDataEntry = new DataEntry("user");
    internal static readonly DataEntry gameDataEntry = new DataEntry("game");
    internal static readonly DataEntry scoreDataEntry = new DataEntry("scores");
    internal static readonly DataEntry statsDataEntry = new DataEntry("stats");
    internal static readonly DataEntry friendsDataEntry = new DataEntry("friends");
    internal static readonly DataEntry achievementsDataEntry = new DataEntry("achievements");

    private static void Save(DataEntry entry)
    {
        CryptoKeySource keySource = s_keySource;
        // With no session key yet the save is skipped with a debug log, and the data stays only in
        // memory.
        if (keySource == null)
        {
            Log.Debug("No session key to save " + entry.Name + " with.");
            return;
        }
        Write(GetFileName(keySource.ID, entry.Name), keySource, entry.Data, new WriteCallback(WriteNode));
    }

    private static string GetFileName(string id, string name)
    {
        // For example, an ID of abc and the entry scores give abc.scores.
        return id + "." + name;
    }

    private static ICryptoTransform CreateEncryptor(CryptoKeySource keySource)
    {
        using (Aes aes = Aes.Create())
        {
            return aes.CreateEncryptor(keySource.Key, keySource.Key);
        }
    }

    private static ICryptoTransform CreateDecryptor(CryptoKeySource keySource)
    {
        using (Aes aes = Aes.Create())
        {
            return aes.CreateDecryptor(keySource.Key, keySource.Key);
        }
    }

    private static void WriteNode(TextWriter writer, object data)
    {
        writer.Write(((Payload) data).ToJson());
    }

    private static void WriteSession(TextWriter writer, object data)
    {
        Session session = (Session) data;
        // Recorded before writing, so later Save calls use this session's key.
        s_keySource = session.GetKeySource();
        Payload root = new Payload();
        root.Add(StringResources.KEY_DEVICE, new Payload().Add(StringResources.KEY_UNIQUE_ID, session.Device.GetUniqueId()).Add(StringResources.RESPONSE_DATA_KEY_PASSWORD, session.Device.Password));
        // The device node is always written; the user node only when the session has a user.
        if (session.User != null)
        {
            root.Add(StringResources.KEY_USER, new Payload().Add(StringResources.KEY_ID, session.User.ID).Add(StringResources.KEY_LOGIN, session.User.Login).Add(StringResources.KEY_EMAIL, session.User.Email));
        }
        WriteNode(writer, root);
    }

    /// <summary>
    /// Restores the saved device (only when it was this machine's) and user; the session still
    /// has to connect. False when there is no readable session file.
    /// </summary>
    public static bool ReadSession(Session session)
    {
        CryptoKeySource keySource = session.GetKeySource();
        // Set before reading, so later saves use this session's key even when no session file can
        // be read.
        s_keySource = keySource;
        return TryRead(GetFileName(keySource.ID, StringResources.Get(268396150)), keySource, reader =>
        {
            Payload root = Payload.Parse(reader.ReadToEnd());
            Payload device = root.GetValue(StringResources.KEY_DEVICE);
            // The stored password is applied only when the saved unique ID matches this device's;
            // otherwise the current device is kept.
            if (device != null && session.Device.HasIdenticalUniqueID(device.GetValue(StringResources.KEY_UNIQUE_ID, (string) null).StringValue()))
            {
                session.Device = new Device(session.Device, device.GetValue(StringResources.RESPONSE_DATA_KEY_PASSWORD), 0, session.Device.GetPlatform());
            }
            Payload user = root.GetValue(StringResources.KEY_USER);
            // A file without a user node clears any user the session already had.
            session.User = user == null ? null : new User(user, true);
            return true;
        });
    }

    private static void WriteProfiles(TextWriter writer, object data)
    {
        WriteList(writer, (ProfileList) data);
    }

    private static void WriteList(TextWriter writer, object data)
    {
        Payload list = new Payload();
        foreach (Entity entity in (IEnumerable) data)
        {
            // Each entity becomes an unnamed child of one list node, and the whole list is written
            // as a single JSON document.
            list.Add(null, entity.ToNode());
        }
        WriteNode(writer, list);
    }

    private static void SaveList(IEnumerable list, string name, CryptoKeySource keySource)
    {
        // Uses the key source passed in, not s_keySource.
        Write(GetFileName(keySource.ID, name), keySource, list, new WriteCallback(WriteList));
    }
}
