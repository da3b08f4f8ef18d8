/*
 * Persists user, game, score, stats, friends, achievement, session and list data as encrypted
 * files in a storage container. Every read and write holds syncRoot, opens a container from
 * StorageProvider, and wraps the file stream in a CryptoStream built from a CryptoKeySource. A
 * callback then serializes or parses the UTF-8 text. File names are built by GetFileName from the
 * key source ID and a per-kind name. Crypto failures are logged instead of thrown, and TryRead
 * reports every failure as false.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

using Pridavex.CoreSocial.API.Model;

internal static partial class SecureDataStore
{
	/// <summary>
	/// Each argument-free Save method logs and then passes one stored entry field to Save.
	/// </summary>
	public static void SaveUserData()
	{
		Log.Debug(StringResources.Get(268396389));
		Save(userDataEntry);
	}

	public static void SaveGameData()
	{
		Log.Debug(StringResources.Get(268396419));
		Save(gameDataEntry);
	}

	public static void SaveScoreData()
	{
		Log.Debug(StringResources.Get(268396506));
		Save(scoreDataEntry);
	}

	public static void SaveStatsData()
	{
		Log.Debug(StringResources.Get(268396535));
		Save(statsDataEntry);
	}

	public static void SaveFriendsData()
	{
		Log.Debug(StringResources.Get(268396050));
		Save(friendsDataEntry);
	}

	public static void SaveAchievementsData()
	{
		Log.Debug(StringResources.Get(268396085));
		Save(achievementsDataEntry);
	}

	public static void SaveSession(Session session)
	{
		Log.Debug(StringResources.Get(268396129));
		// The session's own key source supplies both the ID for the file name and the encryption
		// key, and WriteSession serializes the session into the writer.
		Write(GetFileName(session.GetKeySource().ID, StringResources.Get(268396150)), session.GetKeySource(), session, new WriteCallback(WriteSession));
	}

	/// <summary>
	/// The nested usings dispose the writer, then the CryptoStream, then the file stream, so
	/// buffered text and the final cipher block are flushed before the file closes.
	/// </summary>
	private static void Write(string fileName, CryptoKeySource keySource, object data, WriteCallback write)
	{
		// The lock serializes all file access through this class across threads, so reads and
		// writes of the same file never interleave.
		lock (syncRoot)
		{
			using (StorageContainer container = StorageProvider.Open())
			{
				using (Stream stream = container.OpenWrite(fileName))
				{
					try
					{
						using (ICryptoTransform encryptor = CreateEncryptor(keySource))
						using (CryptoStream cryptoStream = new CryptoStream(stream, encryptor, CryptoStreamMode.Write))
						using (StreamWriter writer = new StreamWriter(cryptoStream, Encoding.UTF8))
						{
							write(writer, data);
						}
					}
					catch (CryptographicException exception)
					{
						// Only CryptographicException is logged and swallowed here; exceptions
						// from the container, the stream or the callback reach the caller, and the
						// lock statement still releases syncRoot.
						Log.Debug(StringResources.Get(268400911) + fileName + StringResources.Get(268379373));
						Log.Debug(exception);
					}
				}
			}
		}
	}

	/// <summary>
	/// Returns false when the file is absent or reading fails. Otherwise it returns the read
	/// callback's own result, so the callback can also reject content by returning false.
	/// </summary>
	private static bool TryRead(string fileName, CryptoKeySource keySource, ReadCallback read)
	{
		lock (syncRoot)
		{
			using (StorageContainer container = StorageProvider.Open())
			{
				// The existence check means a missing file is an ordinary false result and
				// OpenRead is never tried on it.
				if (!container.Exists(fileName))
				{
					return false;
				}
				using (Stream stream = container.OpenRead(fileName))
				{
					try
					{
						using (ICryptoTransform decryptor = CreateDecryptor(keySource))
						using (CryptoStream cryptoStream = new CryptoStream(stream, decryptor, CryptoStreamMode.Read))
						using (StreamReader reader = new StreamReader(cryptoStream, Encoding.UTF8))
						{
							return read(reader);
						}
					}
					catch (Exception exception)
					{
						// Unlike Write, any exception type lands here, including parse errors
						// thrown by the callback.
						Log.Debug(StringResources.Get(268400911) + fileName + StringResources.Get(268379373));
						Log.Debug(exception);
						return false;
					}
				}
			}
		}
	}

	/// <summary>
	/// SaveAchievements, SaveGameItems and SavePayments pass their list to SaveList with a per-kind
	/// file name and do no argument checks of their own.
	/// </summary>
	public static void SaveAchievements(AchievementList achievements, CryptoKeySource keySource)
	{
		Log.Debug(StringResources.Get(268400974));
		SaveList(achievements, StringResources.Get(268401043), keySource);
	}

	public static void SaveGameItems(GameItemList gameItems, CryptoKeySource keySource)
	{
		Log.Debug(StringResources.Get(268401079));
		SaveList(gameItems, StringResources.Get(268401146), keySource);
	}

	public static void SavePayments(PaymentList payments, CryptoKeySource keySource)
	{
		Log.Debug(StringResources.Get(268401123));
		SaveList(payments, StringResources.Get(268400680), keySource);
	}

	public static void SaveProfiles(ProfileList profiles, CryptoKeySource keySource)
	{
		// The key source is checked first because its ID is read to build the file name.
		if (keySource == null)
		{
			throw new ArgumentNullException(StringResources.Get(268370048));
		}
		Log.Debug(StringResources.Get(268401123));
		Write(GetFileName(keySource.ID, StringResources.Get(268400720)), keySource, profiles, new WriteCallback(WriteProfiles));
	}

	public static void SaveScores(ScoreList scores, CryptoKeySource keySource)
	{
		if (keySource == null)
		{
			throw new ArgumentNullException(StringResources.Get(268370048));
		}
		// Scores must be non-null because scores.GetMode() is called to build the log message.
		if (scores == null)
		{
			throw new ArgumentNullException(StringResources.Get(268400764));
		}
		Log.Debug(StringResources.Get(268400748) + scores.GetMode() + StringResources.Get(268400774));
		SaveList(scores, StringResources.Get(268400807), keySource);
	}
}
