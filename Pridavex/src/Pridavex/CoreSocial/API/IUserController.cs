using System;
using System.Windows.Media.Imaging;
using Pridavex.CoreSocial.API.Model;

using Microsoft.Xna.Framework.Graphics;

namespace Pridavex.CoreSocial.API
{
	/// <summary>
	/// The user controller manages user objects.
	/// </summary>
	/// <remarks>
	/// <para>If there is a user and session, the controller updates the user with news from the Pridavex server.</para>
	/// </remarks>
	/// <example>
	/// <para>The following code shows how a user controller is initiated with an event handle, receiving an information object reporting weather the request failed or succeeded.</para>
	/// <code>
	/// var controller = new UserController((source, args) =&gt; {
	///         if (args.Data == null) {
	///                 Logger.Error("error loading user");
	///         }
	/// });
	/// controller.LoadUser();
	/// </code>
	/// </example>
	public interface IUserController : IRequestController, IRequestListController
    {
        /// <summary>
        /// Upon success of a LoadFriends or AddFriend action, the friends and FriendCount properties are updated and this callback is invoked.
        /// </summary>
        event EventHandler<RequestControllerEventArgs<IUserController>> FriendsLoaded;

        /// <summary>
        /// Upon success of an AddFriend action, the friends and FriendCount properties are updated and this callback is invoked.
        /// </summary>
        event EventHandler<RequestControllerEventArgs<IUserController>> FriendAdded;

        /// <summary>
        /// Upon success of a RemoveFriend action, the friends and FriendCount properties are updated and this callback is invoked.
        /// </summary>
        event EventHandler<RequestControllerEventArgs<IUserController>> FriendRemoved;

        /// <summary>
        /// Upon success of a LoadUser action, user properties are updated and this callback is invoked.
        /// </summary>
        event EventHandler<RequestControllerEventArgs<IUserController>> UserLoaded;

        /// <summary>
        /// Upon success of an Update action, the user properties are updated and this callback is invoked.
        /// </summary>
        event EventHandler<RequestControllerEventArgs<IUserController>> UserUpdated;

        /// <summary>
        /// Gets a collection of friends that were loaded by the controller. 
        /// </summary>
        /// <value>The friends.</value>
        User[] Friends { get; }

        /// <summary>
        /// Gets the expected image width for user profile images.
        /// </summary>
        /// <value>The width in pixels.</value>
        int ExpectedImageWidth { get; }

        /// <summary>
        /// Gets the expected image height for user profile images.
        /// </summary>
        /// <value>The height in pixels.</value>
        int ExpectedImageHeight { get; }

        /// <summary>
        /// Gets proposed user logins after an update request containing already taken or otherwise invalid logins failed.
        /// </summary>
        /// <value>The proposed login names.</value>
        string[] ProposedLogins { get; }

        /// <summary>
        /// Loads a list of friends.
        /// </summary>
        void LoadFriends();

        /// <summary>
        /// Loads a list of friends for a given user.
        /// </summary>
        /// <param name="user">The user to retrieve the friends for.</param>
        void LoadFriends(User user);

        /// <summary>
        /// Adds a friend.
        /// </summary>
        /// <param name="user">The user to add.</param>
        void AddFriend(User user);

        /// <summary>
        /// Removes a friend.
        /// </summary>
        /// <param name="user">The user to remove.</param>
        void RemoveFriend(User user);

        /// <summary>
        /// Loads the user. 
        /// </summary>
        /// <remarks>
        /// The login name and e-mail address are included only if the user property detailed is set to TRUE.
        /// </remarks>
        /// <param name="scope">Whirle loading</param>
        void Load(UserLoadScope scope);

        /// <summary>
        /// Loads a user. 
        /// </summary>
        /// <remarks>
        /// The login name and e-mail address are included only if the user property detailed is set to TRUE.
        /// </remarks>
        /// <param name="user">The user to load</param>
        /// <param name="scope">Whirle loading</param>
        void Load(User user, UserLoadScope scope);

		/// <summary>
		/// Loads user object of activity.
		/// </summary>
		/// <param name="activity">Specific user activity to be loaded</param>
		/// <param name="scope">Whirle loading</param>
		void Load(Activity activity, UserLoadScope scope);

        /// <summary>
        /// Updates the login name and the e-mail address. 
        /// </summary>
        /// <param name="login">The login name.</param>
        /// <param name="email">The e-mail.</param>
        void Update(string login, string email);

        /// <summary>
        /// Updates the login name and the e-mail address. 
        /// </summary>
        /// <param name="login">The login name.</param>
        /// <param name="email">The e-mail.</param>
        /// <param name="nationality">The nationality code, eg "US".</param>
        void Update(string login, string email, string nationality);

        /// <summary>
        /// Updates the nationality code for a user.
        /// </summary>
        /// <param name="nationality">The nationality code, eg "US".</param>
        void Update(string nationality);

        /// <summary>
        /// Preview user profile image. The preview is returned. NOTE: After receiving the result, dispose the request controller.
        /// </summary>
        /// <param name="profileImage">The profile image.</param>
        /// <returns>The actual applied BitmapSource.</returns>
        BitmapSource PreviewProfileImage(BitmapSource profileImage);

        /// <summary>
        /// Updates the user profile image.
        /// </summary>
        /// <param name="profileImage">The profile image.</param>
        void UpdateProfileImage(BitmapSource profileImage);
        
        /// <summary>
        /// Preview user profile image. The preview is returned. NOTE: After receiving the result, dispose the request controller.
        /// </summary>
        /// <param name="profileImage">The profile image.</param>
        /// <returns>The actual applied Texture2D.</returns>
        Texture2D PreviewProfileImage(Texture2D profileImage);

        /// <summary>
        /// Updates the user profile image.
        /// </summary>
        /// <param name="profileImage">The profile image.</param>
        void UpdateProfileImage(Texture2D profileImage);
        
        /// <summary>
        /// Uses profile image from specified social network.
        /// </summary>
        /// <param name="socialNetwork">The social network.</param>
        void UpdateProfileImage(ISocialNetwork socialNetwork);

        /// <summary>
        /// Removes the user profile image.
        /// </summary>
        void DeleteProfileImage();

        /// <summary>
        /// Updates the given user with the given context.
        /// </summary>
        /// <param name="user">The user.</param>
        /// <param name="context">The context.</param>
        void Update(User user, Context context);

        /// <summary>
        /// Updates the user context. Only the modified context items have to be specified.
        /// </summary>
        /// <param name="context">The context.</param>
        void Update(Context context);
    }
}
