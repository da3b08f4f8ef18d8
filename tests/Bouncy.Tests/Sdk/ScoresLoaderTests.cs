/*
 * Tests for how ScoresLoader builds its request path and turns a reply envelope into ranked Score
 * items, state, total count and errors, plus how BuddiesLoader starts and cancels. Every loader
 * gets a CountingProcessor, so nothing goes over the network, and replies are built by hand and
 * passed to ProcessResponse. A reply that is refused or carries an error ends the loader in
 * FinishedWithFailure, and later replies then change nothing.
 */
using System.Linq;
using Pridavex.CoreSocial.API.Model;
using Xunit;
using static Bouncy.Tests.Sdk.SdkTestData;

namespace Bouncy.Tests.Sdk
{
    public class ScoresLoaderTests
    {
        /// <summary>
        /// Builds a loader on a global list with no country or social scope, so only the range, my
        /// own score and the user to centre on vary between tests.
        /// </summary>
        private static ScoresLoader Loader(Range range, Score mine, User around = null)
        {
            ScoreSearchList list = new ScoreSearchList(ScoreSearchListTimeScope.Global, ScoreSearchListCountryScope.None, ScoreSearchListSocialScope.None);
            return new ScoresLoader(TestGame, Me, list, 1, range, mine, around, new CountingProcessor());
        }

        /// <summary>
        /// Builds a 200 reply whose score ids double as user ids, all with result 5; metadata is
        /// pasted inside braces, so callers pass bare JSON members or an empty string.
        /// </summary>
        private static RequestInfo Page(string resource, string metadata, params string[] ids)
        {
            string scores = string.Join(",", ids.Select(id => "{\"score\":{\"id\":\"" + id + "\",\"result\":5,\"user\":{\"id\":\"" + id + "\"}}}"));
            return new RequestInfo(PaymentProviderContext.Parse("{\"resource\":\"" + resource + "\",\"data\":{\"scores\":[" + scores + "]},\"metadata\":{" + metadata + "}}"), 200);
        }

        /// <summary>
        /// Renders the loaded items as space-separated id:rank pairs, so one string assertion
        /// checks both order and ranks.
        /// </summary>
        private static string Ranks(ScoresLoader loader)
        {
            return string.Join(" ", loader.GetItems().Cast<Score>().Select(s => s.ID + ":" + s.Rank));
        }

        /// <summary>
        /// My score has id m and user me, and its rank is given directly rather than read from a
        /// reply.
        /// </summary>
        private static Score Mine(ulong rank)
        {
            return new Score(PaymentProviderContext.Parse("{\"id\":\"m\",\"user\":{\"id\":\"me\"}}"), Me, rank);
        }

        [Fact]
        public void FindMeSplicesMyScoreAtItsRankFromTheMetadata()
        {
            // Centring on a user puts that user into the query; the loader is given no score of
            // its own here.
            ScoresLoader loader = Loader(new Range(0, 5), null, Me);
            Assert.Contains("user=me", loader.Path);
            loader.ProcessResponse(Page("scores", "\"offset\":10,\"total\":40,\"myScore\":{\"id\":\"m\",\"rank\":12}", "a", "b"));
            Assert.Equal(ActionState.FinishedWithSuccess, loader.State);
            // Offset 10 gives the first page score rank 11, the myScore entry with rank 12 is
            // placed after it, and b then gets 13.
            Assert.Equal("a:11 m:12 b:13", Ranks(loader));
            Assert.Equal(40u, loader.GetTotalCount());
        }

        [Fact]
        public void MyRankAtTheLocationComesFirst()
        {
            // The range starts at 10 and the reply has no offset, so the page ranks run 11 and 12
            // and my rank 10 sorts in front of them.
            ScoresLoader loader = Loader(new Range(10, 5), Mine(10));
            loader.ProcessResponse(Page("scores", "", "a", "b"));
            Assert.Equal("m:10 a:11 b:12", Ranks(loader));
        }

        [Fact]
        public void MyRankJustAfterThePageIsAppended()
        {
            // My rank 13 is one past the page, which covers 11 and 12, so my score lands at the
            // end.
            ScoresLoader loader = Loader(new Range(10, 5), Mine(13));
            loader.ProcessResponse(Page("scores", "", "a", "b"));
            Assert.Equal("a:11 b:12 m:13", Ranks(loader));
            // The appended score carries the loader's own User instance, not a copy built from the
            // reply.
            Assert.Same(Me, ((Score) loader.GetItems()[2]).User);
        }

        [Fact]
        public void PageIsTrimmedToTheRangeLength()
        {
            ScoresLoader full = Loader(new Range(0, 2), null);
            // One more entry than the range length is requested, and getting that extra row back
            // is how the loader knows more results exist.
            Assert.Contains("length=3", full.Path);
            // Three rows for a range of 2 are cut down to 2, and the dropped row sets
            // HasMoreResults.
            full.ProcessResponse(Page("scores", "", "a", "b", "c"));
            Assert.Equal("a:1 b:2", Ranks(full));
            Assert.True(full.HasMoreResults);

            ScoresLoader last = Loader(new Range(0, 3), null);
            // Here three rows are not more than the range length of 3, so all are kept and no
            // further page is reported.
            last.ProcessResponse(Page("scores", "", "a", "b", "c"));
            Assert.Equal(3, last.GetItems().Count);
            Assert.False(last.HasMoreResults);
        }

        [Fact]
        public void ReplyForAnotherResourceFailsAndLaterRepliesAreIgnored()
        {
            ScoresLoader loader = Loader(new Range(0, 5), null);
            // A reply naming a different resource than the loader asked for is refused.
            loader.ProcessResponse(Page("users", "", "a"));
            Assert.Equal(ActionState.FinishedWithFailure, loader.State);
            Assert.Equal(Pridavex.CoreSocial.API.StatusCode.InvalidServerOperation, loader.Error.Status);

            // Once failed, the loader ignores a later valid reply and its items stay null.
            loader.ProcessResponse(Page("scores", "", "a"));
            Assert.Equal(ActionState.FinishedWithFailure, loader.State);
            Assert.Null(loader.GetItems());
        }

        [Fact]
        public void ErrorStatusInTheEnvelopeFails()
        {
            ScoresLoader loader = Loader(new Range(0, 5), null);
            // The HTTP status is 200, but the envelope has its own status and error object, and
            // those decide the outcome.
            loader.ProcessResponse(new RequestInfo(PaymentProviderContext.Parse("{\"resource\":\"scores\",\"status\":404,\"error\":{\"message\":\"no list\",\"code\":80}}"), 200));
            Assert.Equal(ActionState.FinishedWithFailure, loader.State);
            Assert.Equal(Pridavex.CoreSocial.API.ErrorCode.SearchListNotFound, loader.Error.Code);
        }

        [Fact]
        public void StartSkipsSendingWhenPreconditionsFinish()
        {
            CountingProcessor processor = new CountingProcessor();
            // A query that is only whitespace lets the loader finish during Start, with an empty
            // list and nothing sent.
            BuddiesLoader empty = new BuddiesLoader(TestGame, Me, "  ", processor);
            empty.Start(null);
            Assert.Equal(ActionState.FinishedWithSuccess, empty.State);
            Assert.Empty(empty.GetItems());
            Assert.Equal(0, processor.Sent);

            // The same processor is reused, so Sent going to 1 counts only this loader's request.
            BuddiesLoader query = new BuddiesLoader(TestGame, Me, "bob", processor);
            query.Start(null);
            Assert.Equal(ActionState.Executing, query.State);
            Assert.Equal(1, processor.Sent);
        }

        [Fact]
        public void CancellingASentRequestAbortsItsExchange()
        {
            CountingProcessor processor = new CountingProcessor();
            BuddiesLoader query = new BuddiesLoader(TestGame, Me, "bob", processor);
            query.Start(null);
            // Cancelling after the request was sent also tells the processor to cancel, once.
            query.Cancel(new Pridavex.CoreSocial.API.PridavexError(GsNetworkingError.RequestIsCancelled, Pridavex.CoreSocial.API.StatusCode.RequestCancelled));
            Assert.Equal(1, processor.Cancelled);
            Assert.Equal(ActionState.FinishedWithCancel, query.State);
        }
    }
}
