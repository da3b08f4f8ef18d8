/*
 * Reads and writes the single saved-game file and reports success as a bool with a readable
 * message instead of throwing. Loading checks the root element name to choose the old or the
 * current XML shape. Saving always writes the current shape and replaces any earlier file.
 */
using System;
using System.IO;
using System.IO.IsolatedStorage;
using System.Xml;
using System.Xml.Serialization;

namespace Bouncy.Library
{
    /// <summary>
    /// Keeps GameData as XML in the user's isolated storage. A save whose root element is
    /// LegacyGameData is read in that form and upgraded.
    /// </summary>
    public static class GameDataStorage
    {
        const string FileName = "GameData.xml";

        public static bool LoadGameData(out GameData gameData, out string errorMessage)
        {
            // This stays null on every failure path, including a missing file.
            gameData = null;
            try
            {
                using (IsolatedStorageFile store = IsolatedStorageFile.GetUserStoreForAssembly())
                {
                    if (!store.FileExists(FileName))
                    {
                        errorMessage = "No game data saved yet.";
                        return false;
                    }

                    using (Stream stream = store.OpenFile(FileName, FileMode.Open, FileAccess.Read))
                    using (XmlReader reader = XmlReader.Create(stream))
                    {
                        // MoveToContent skips the XML declaration and whitespace to reach the root
                        // element, whose name picks the serializer. The serializer then reads from
                        // this same position.
                        reader.MoveToContent();
                        if (reader.LocalName == typeof(LegacyGameData).Name)
                            gameData = ((LegacyGameData)new XmlSerializer(typeof(LegacyGameData)).Deserialize(reader)).UpgradeGameData();
                        else
                            gameData = (GameData)new XmlSerializer(typeof(GameData)).Deserialize(reader);
                    }
                }
                errorMessage = null;
                return true;
            }
            catch (Exception ex)
            {
                // Any failure while opening, reading or parsing ends here. The message joins the
                // exception's text with its full string form, which includes the stack trace.
                errorMessage = Describe(ex);
                return false;
            }
        }

        public static bool SaveGameData(GameData gameData, out string errorMessage)
        {
            try
            {
                // The passed object is stamped before writing, so it keeps the new time even if
                // the write then fails.
                gameData.LastDateActive = DateTime.Now;
                using (IsolatedStorageFile store = IsolatedStorageFile.GetUserStoreForAssembly())
                using (Stream stream = store.CreateFile(FileName))
                    new XmlSerializer(typeof(GameData)).Serialize(stream, gameData);
                errorMessage = null;
                return true;
            }
            catch (Exception ex)
            {
                errorMessage = Describe(ex);
                return false;
            }
        }

        static string Describe(Exception ex)
        {
            return ex.Message + Environment.NewLine + "StackTrace:" + Environment.NewLine + ex;
        }
    }
}
