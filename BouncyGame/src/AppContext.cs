/*
 * Keeps one shared app instance holding the saved GameData and current GameMode, reached through
 * static properties whose getters fall back to null or GameMode.Basic when no instance exists.
 * Initialize must run before any setter, Save or SubmitScore: it creates the instance and an empty
 * GameData, then Load swaps in stored data when storage succeeds. SubmitScore sends a score to
 * PridavexHandler and saves it when it beats the stored high score for its mode. The nested
 * PlayData holds per-round score and status and raises OnScoreChanged on every score assignment.
 */
namespace Bouncy.Game
{
	using System;
	using System.Windows;

	using Bouncy.Library;

	#region --Singleton--[AppContext]

	public class AppContext : IDisposable
	{
		#region --Fields--

		private bool isSaving = false;
		private GameData gameData;
		private GameMode gameMode;

		#endregion

		#region --Properties--

		/// <summary>
		/// Getters are guarded against a missing instance, but setters dereference singleton
		/// directly, so they need Initialize to have run.
		/// </summary>
		public static bool IsSaving { get { return singleton != null && singleton.isSaving; } set { singleton.isSaving = value; } }
		public static GameData GameData { get { if (singleton != null) return singleton.gameData; return null; } set { singleton.gameData = value; } }
		public static GameMode GameMode { get { if (singleton != null) return singleton.gameMode; return GameMode.Basic; } set { singleton.gameMode = value; } }

		#endregion

		#region --Singleton--

		public static AppContext Instance
		{
			get
			{
				return singleton;
			}
		}

		private static AppContext singleton;

		private AppContext()
		{
		}

		#endregion

		#region --Methods--

		public static void Initialize()
		{
			singleton = new AppContext();
			singleton.gameData = new GameData();
			AppContext.Load();
			// Runs after Load, so it overrides whatever RatePrompt value was stored.
			singleton.gameData.RatePrompt = true;
		}
		public static void Load()
		{
			GameData loadedData;
			string errorMessage;
			// On failure GameData keeps its previous value, and only error messages containing
			// "StackTrace" are reported to mtiks.
			if (GameDataStorage.LoadGameData(out loadedData, out errorMessage))
			{
				AppContext.GameData = loadedData;
				// IsLegacy is set from Utility.LegacyCheck on every successful load.
				AppContext.GameData.IsLegacy = Utility.LegacyCheck(loadedData);
			}
			else
			{
				if (!string.IsNullOrWhiteSpace(errorMessage) && errorMessage.Contains("StackTrace"))
				{
					com.mtiks.winmobile.mtiks.Instance.AddException(new Exception(errorMessage));
				}
			}
		}
		public static void Save()
		{
			string errorMessage;
			if (!GameDataStorage.SaveGameData(AppContext.GameData, out errorMessage))
			{
				if (errorMessage.Contains("StackTrace"))
				{
					com.mtiks.winmobile.mtiks.Instance.AddException(new Exception(errorMessage));
				}
			}
		}
		public static void SubmitScore(int score, GameMode gameMode)
		{
			// The whole submission, including the high-score check, is skipped while
			// BitGame.IsSavingScore is set.
			if (BitGame.IsSavingScore)
			{
				return;
			}

			try
			{
				// Basic maps to board 0; every other mode maps to 1.
				uint mode = gameMode == GameMode.Basic ? 0 : 1u;

				PridavexHandler.SubmitScore(
					 score,
					 score,
					 mode);

				// Any non-Basic mode is compared against CamoHiScore. For example, a Basic score
				// of 120 against a HiScore of 100 stores 120 and saves, while a score of 90
				// changes nothing and skips the save.
				switch (gameMode)
				{
					case GameMode.Basic:
						{
							if (AppContext.GameData.HiScore < score)
							{
								AppContext.GameData.HiScore = score;
								AppContext.Save();
							}
						}
						break;

					default:
						{
							if (AppContext.GameData.CamoHiScore < score)
							{
								AppContext.GameData.CamoHiScore = score;
								AppContext.Save();
							}
						}
						break;
				}
				BitGame.IsSavingScore = false;
			}
			catch (Exception exc)
			{
				com.mtiks.winmobile.mtiks.Instance.AddException(exc);
			}
		}
		public static void Unload()
		{
			// Clears GameData but keeps the instance, so the static GameData getter then returns
			// null.
			singleton.Dispose();
		}
		#endregion

		#region IDisposable

		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		// Protected implementation of Dispose pattern. 
		protected virtual void Dispose(bool disposing)
		{
			if (disposing)
			{
				singleton.gameData = null;
			}
		}

		#endregion

		#region PlayData

		public static class PlayData
		{
			static PlayData()
			{
				// The static constructor runs this once before first use; calling it again resets
				// the round for a new game.
				Initialize();
			}

			public static void Initialize()
			{
				score = 0;
				finalScore = 0;
				scoreSubmitted = false;
				// Going through the property also moves the old status into PreviousGameStatus.
				PlayData.CurrentGameStatus = GameStatus.Start;
			}

			#region CurrentGame

			static int finalScore;
			static int score;
			static bool scoreSubmitted;

			#endregion
			#region Properties

			/// <summary>
			/// Get or set CurrentGameStatus
			/// </summary>
			public static GameStatus CurrentGameStatus
			{
				get { return gameStatus; }
				set
				{
					// Every set shifts the old status, even when the new value is the same.
					previousGameStatus = gameStatus;
					gameStatus = value;
				}
			}
			static GameStatus gameStatus;
			static GameStatus previousGameStatus;

			/// <summary>
			/// Get or set PreviousGameStatus
			/// </summary>
			public static GameStatus PreviousGameStatus
			{
				get { return previousGameStatus; }
				set { previousGameStatus = value; }
			}

			/// <summary>
			/// Get or set ScoreSubmitted
			/// </summary>
			public static bool ScoreSubmitted
			{
				get { return scoreSubmitted; }
				set { scoreSubmitted = value; }
			}

			/// <summary>
			/// Get or set Score
			/// </summary>
			public static int Score
			{
				get { return score; }
				set
				{
					score = value;
					// Handlers receive the new score as the sender argument.
					if (OnScoreChanged != null)
						OnScoreChanged(score, EventArgs.Empty);
				}
			}

			/// <summary>
			/// Get or set FinalScore
			/// </summary>
			public static int FinalScore
			{
				get { return finalScore; }
				set { finalScore = value; }
			}

			#endregion

			public static event EventHandler<EventArgs> OnScoreChanged;
		}

		#endregion
	}

	#endregion
}
