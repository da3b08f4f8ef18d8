/*
 * Wraps the leaderboard SDK in static calls and static result events. Each public job goes through
 * WithSession. If the session is authenticated, the job runs at once; otherwise it is parked in
 * waiting and one sign-in is started, whose end runs or fails every parked job. Every job makes
 * its own SDK controller and wires its success and failure handlers before starting the request,
 * and each result becomes one of the four public events. The SDK's dispatcher only queues
 * callbacks, so handlers and events run only when DispatchEvents is called.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Bouncy.Engine.Data;
using Microsoft.Xna.Framework.GamerServices;
using Pridavex.CoreSocial.API;
using Pridavex.CoreSocial.API.Model;

namespace Bouncy.Library
{
    /// <summary>
    /// The game's way to the leaderboard. Every job first needs an open session: a job asked for
    /// before it waits for Authenticate, and a failed or declined sign-in ends it through its own
    /// failure event. SDK events are queued and run by DispatchEvents on the game's thread.
    /// </summary>
    public static class PridavexHandler
    {
        // Rows the leaderboard panel shows above the profile button (29 units each from y = 175),
        // then the player's own row.
        const int PageLength = 15;
        const uint FindMeLength = 1;

        public delegate void UserScoreSubmitted(bool result);
        public delegate void ScoresLoadSuccess(List<PridaVexUser> scores);
        public delegate void ScoresLoadFailed(bool wasCancelled);
        public delegate void UserInformationChange(bool result, string message);

        public static event UserScoreSubmitted OnScoreSubmittedResponse;
        public static event ScoresLoadSuccess OnScoresLoadSuccessResponse;
        public static event ScoresLoadFailed OnScoresLoadFailResponse;
        public static event UserInformationChange OnUserInformationChangeResponse;

        /// <summary>
        /// Initialize sets this. IsSessionOpen treats null as signed out, while the other calls
        /// assume Initialize has already run.
        /// </summary>
        public static PridavexClient slClient;
        public static bool ProfileLoaded { get; private set; }

        static string gameName;
        /// <summary>
        /// This is non-null only while a sign-in is in progress. It marks the controller whose end
        /// is accepted and stops a second sign-in from starting.
        /// </summary>
        static ISessionController session;
        // Jobs waiting for the session, told how the sign-in ended (cancelled is null on success).
        static readonly List<Action<bool?, string>> waiting = new List<Action<bool?, string>>();
        /// <summary>
        /// EventQueue fills this and DispatchEvents drains it, and both sides lock on it.
        /// </summary>
        static readonly Queue<Action> events = new Queue<Action>();

        /// <summary>
        /// How scores are written in the leaderboard rows.
        /// </summary>
        public static class ScoreFormatter
        {
            public static MinorScoreFormat MinorScoreType = MinorScoreFormat.None;
            public static string ScoreDataFormat = "{0}";
            public static string MinorScoreDataFormat = "{0}";

            /// <summary>
            /// Results are whole numbers; a time minor result is its seconds.
            /// </summary>
            internal static string Format(Score score)
            {
                // The result is cut to a whole number, so 1234.7 is shown as 1234 with the default
                // format.
                string text = string.Format(ScoreDataFormat, (long)score.Result);
                if (MinorScoreType == MinorScoreFormat.None)
                    return text;
                // With Time, a minor result of 75 becomes 00:01:15, giving "1234 00:01:15".
                // Otherwise the minor result is also cut to a whole number.
                object minor = MinorScoreType == MinorScoreFormat.Time ? TimeSpan.FromSeconds(score.MinorResult) : (long)score.MinorResult;
                return text + " " + string.Format(MinorScoreDataFormat, minor);
            }
        }

        /// <summary>
        /// Given to the SDK as its dispatcher. It never runs a callback; it only wraps the callback
        /// and queues it for DispatchEvents.
        /// </summary>
        sealed class EventQueue : IEventDispatcher
        {
            public void Invoke(ActionCallback action) { Enqueue(() => action()); }
            public void Invoke<T>(T e, Action<T> action) { Enqueue(() => action(e)); }
            public void Invoke<T>(EventHandler<T> eventHandler, object sender, T e) where T : EventArgs { Enqueue(() => eventHandler(sender, e)); }

            static void Enqueue(Action action)
            {
                lock (events)
                    events.Enqueue(action);
            }
        }

        public static void Initialize(string name, string gameId, string secret, string currency, Version version)
        {
            gameName = name;
            Game game = new Game(gameId, secret);
            slClient = new PridavexClient(game, new LicenseGuard(game), new EventQueue());
            slClient.TermsRequested += new EventHandler<EventArgs>(slClient_TermsRequested);
            // Resetting the session state makes EndAuthentication ignore a controller from an
            // earlier client. Jobs still waiting are dropped without a reply.
            ProfileLoaded = false;
            session = null;
            waiting.Clear();
        }

        /// <summary>
        /// Runs the SDK callbacks queued since the last call; the game loop calls it once per frame.
        /// </summary>
        public static void DispatchEvents()
        {
            while (true)
            {
                Action action;
                // The lock is held only long enough to take one action. An action that queues more
                // callbacks therefore does not block, and those callbacks run in this same call.
                lock (events)
                {
                    if (events.Count == 0)
                        return;
                    action = events.Dequeue();
                }
                action();
            }
        }

        public static bool IsSessionOpen()
        {
            return slClient != null && slClient.Session.IsAuthenticated;
        }

        public static void Authenticate()
        {
            // A sign-in already under way is joined rather than repeated, and its end serves every
            // waiting job.
            if (session != null)
                return;
            ISessionController controller = session = slClient.GetService<ISessionController>();
            // Success and both kinds of failure go to EndAuthentication with the same controller.
            // The first to arrive settles the waiting jobs, and later ones find session cleared
            // and return.
            controller.SessionAuthenticated += (sender, e) => EndAuthentication(controller, null, null);
            Watch(controller, (cancelled, message) => EndAuthentication(controller, cancelled, message));
            controller.Authenticate();
        }

        /// <summary>
        /// Runs or fails the jobs waiting for the session; an earlier client's controller is ignored.
        /// </summary>
        static void EndAuthentication(ISessionController controller, bool? cancelled, string message)
        {
            if (controller != session)
                return;
            session = null;
            // Session is cleared first so that a job can start a fresh sign-in. The list is copied
            // first so that jobs added by a callback are neither run nor cleared in this pass.
            var jobs = waiting.ToArray();
            waiting.Clear();
            foreach (var job in jobs)
                job(cancelled, message);
        }

        static void WithSession(Action job, Action<bool, string> failed)
        {
            if (IsSessionOpen())
            {
                job();
                return;
            }
            waiting.Add((cancelled, message) =>
            {
                // On success the job runs; on failure the job's own handler gets the cancelled
                // flag and the message.
                if (cancelled == null)
                    job();
                else
                    failed(cancelled.Value, message);
            });
            Authenticate();
        }

        static void Watch(IRequestController controller, Action<bool, string> failed)
        {
            // Failure and cancellation both read the controller's Error message; only the flag
            // tells them apart.
            controller.RequestFailed += (sender, e) => failed(false, controller.Error.Message);
            controller.RequestCancelled += (sender, e) => failed(true, controller.Error.Message);
        }

        static void slClient_TermsRequested(object sender, EventArgs e)
        {
            PridavexClient client = (PridavexClient)sender;
            Guide.BeginShowMessageBox(gameName,
                "Online scores need your agreement to the terms of use at " + client.LicenseUrl,
                new string[] { "Accept", "Decline" },
                0,
                MessageBoxIcon.None,
                delegate(IAsyncResult async)
                {
                    // Button 0 is Accept, and any other result declines.
                    if (Guide.EndShowMessageBox(async) == 0)
                        client.AcceptTerms();
                    else
                        client.DeclineTerms();
                }, null);
        }

        public static void SubmitScore(int score, double minorScore, uint mode)
        {
            WithSession(() =>
            {
                // Handlers are attached before Submit, and a failure or cancellation of either the
                // sign-in or the request reports false.
                IScoreController scores = slClient.GetService<IScoreController>();
                scores.ScoreSubmitted += (sender, e) => ScoreSubmitted(true);
                Watch(scores, (cancelled, message) => ScoreSubmitted(false));
                scores.Submit(scores.CreateScore(score, minorScore, mode));
            }, (cancelled, message) => ScoreSubmitted(false));
        }

        static void ScoreSubmitted(bool result)
        {
            if (OnScoreSubmittedResponse != null)
                OnScoreSubmittedResponse(result);
        }

        public static void LoadLeaderboard(uint mode, bool last24h)
        {
            LoadScores(last24h, (scores, list) => scores.LoadScores(list, new Range(0, PageLength), mode));
        }

        /// <summary>
        /// The player's own row: the page of one around the player's best score.
        /// </summary>
        public static void Leaderboard_FindMe(uint mode, bool last24h)
        {
            LoadScores(last24h, (scores, list) => scores.LoadScores(list, slClient.Session.User, FindMeLength, mode));
        }

        static void LoadScores(bool last24h, Action<IScoresController, ScoreSearchList> load)
        {
            WithSession(() =>
            {
                IScoresController scores = slClient.GetService<IScoresController>();
                scores.ScoresLoaded += (sender, e) =>
                {
                    // Each row keeps the SDK's rank and login and takes its score text from
                    // ScoreFormatter.
                    if (OnScoresLoadSuccessResponse != null)
                        OnScoresLoadSuccessResponse(scores.Scores.Select(s => new PridaVexUser(s.Rank, s.User.Login, ScoreFormatter.Format(s))).ToList());
                };
                Watch(scores, ScoresFailed);
                // The last24h flag chooses between the SDK's last-day list and its all-time list.
                load(scores, last24h ? scores.Last24hTimeSearchList : scores.GlobalSearchList);
            }, ScoresFailed);
        }

        static void ScoresFailed(bool cancelled, string message)
        {
            if (OnScoresLoadFailResponse != null)
                OnScoresLoadFailResponse(cancelled);
        }

        public static void LoadProfile()
        {
            WithSession(() =>
            {
                IUserController users = slClient.GetService<IUserController>();
                // Only success is reported, through ProfileLoaded. A failed sign-in or load raises
                // no event and leaves ProfileLoaded as it was.
                users.UserLoaded += (sender, e) => ProfileLoaded = true;
                users.Load(UserLoadScope.Detailed);
            }, (cancelled, message) => { });
        }

        public static void UpdateLoginAndEmail(string login, string email)
        {
            WithSession(() =>
            {
                IUserController users = slClient.GetService<IUserController>();
                // Success reports an empty message, and failures pass the SDK's message on.
                users.UserUpdated += (sender, e) => UserInformationChanged(true, string.Empty);
                Watch(users, (cancelled, message) => UserInformationChanged(false, message));
                users.Update(login, email);
            }, (cancelled, message) => UserInformationChanged(false, message));
        }

        static void UserInformationChanged(bool result, string message)
        {
            if (OnUserInformationChangeResponse != null)
                OnUserInformationChangeResponse(result, message);
        }
    }
}
