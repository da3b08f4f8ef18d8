using System;
using System.Collections;
using System.Collections.Generic;

using Pridavex.CoreSocial.API.Model;

namespace Pridavex.CoreSocial.API
{
	/// <summary>
	/// UsersController.
	/// </summary>
	/// <example>
	/// <code>
	/// var controller = new UsersController((source, args) =&gt; {
	///                 if (args.Data == null) {
	///                         Logger.Error("error loading users");
	///                 }
	///         }
	/// ));
	/// </code>
	/// </example>
	public interface IUsersController : IRequestController, IRequestListController
    {
        /// <summary>
        /// Upon success of a LoadUser action, the users property is updated and this callback is invoked.
        /// </summary>
        event EventHandler<RequestControllerEventArgs<IUsersController>> UsersLoaded;

        /// <summary>
        /// Returns the users that were loaded by the controller.
        /// </summary>
        /// <value>The users.</value>
        User[] Users { get; }

        /// <summary>
        /// Gets a value indicating whether the query text exceeded the maximal allowed length, and all matching users were found.
        /// </summary>
        /// <remarks>The match with the smallest distance to the query text is returned.</remarks>
        /// <value><c>true</c> if is over limit, <c>false</c> otherwise.</value>
        bool IsOverLimit { get; }

        /// <summary>Gets the limit.</summary>
        /// <value>The limit.</value>
        uint Limit { get; }

        /// <summary>
        /// Gets the query text.
        /// The query text to match against the login and email for user search.
        /// </summary>
        /// <value>The query text.</value>
        string QueryText { get; }

        /// <summary>
        /// Returns the number of users that were found by the query text provided to LoadUsers()
        /// </summary>
        /// <value>The user count.</value>
        int Count { get; }

        /// <summary>
        /// Loads a specific user by login.
        /// </summary>
        /// <param name="login">The login of the user.</param>
        void LoadUser(string login);

        /// <summary>
        /// Loads users matching the query text.
        /// </summary>
        /// <param name="queryText">The query text.</param>
        /// <param name="limit">The maximum number of users to load.</param>
        void LoadUsers(string queryText, uint limit);

        /// <summary>
        /// Loads the users based on the query text and the options.
        /// </summary>
        /// <remarks>
        /// If a related user is set in options, the list order is defined by the query text nearness and the friend proximity.
        /// </remarks>
        /// <param name="queryText">The query text</param>
        /// <param name="options">The options</param>
        void LoadUsers(string queryText, UsersControllerSearchOptions options);
        
        /// <summary>
        /// Works like global user search, but only for the users given in the function.
        /// </summary>
        /// <remarks>
        /// Update <see cref="UsersController.Users"/> from search results. (i.e. update exist users array)
        /// </remarks>
        /// <param name="users">Users array</param>
        /// <param name="scope">Detalization of information about users</param>
        void LoadUsers(IEnumerable<User> users, UserLoadScope scope);
    }
}
