/*
 * Loads and changes a user over the server. Each public call builds one request object
 * (UsersLoader, UserUpdater or UserRequestBodyWriter) and passes it to SubmitRequest. The answer
 * comes back through the overrides OnRequestSucceeded and OnRequestFailed, which route it to the
 * matching event. The flag m_friendsRequested keeps only the choice of the most recent load, and
 * the arriving answer is read with that choice. Calls that have no request behind them fail at
 * once through Fail.
 */
using System;
using System.Linq;
using System.Windows.Media.Imaging;
using Microsoft.Xna.Framework.Graphics;
using Pridavex.CoreSocial.API;
using Pridavex.CoreSocial.API.Model;

/// <summary>
/// Loads users and their friends with UsersLoader, changes login, e-mail, nationality and context
/// with UserUpdater and the image source with UserRequestBodyWriter. The server keeps no friends
/// and takes no image uploads: AddFriend and RemoveFriend change this controller's list, and an
/// image to upload ends in RequestFailed.
/// </summary>
internal sealed class UserController : ControllerBase, IUserController
{
    /// <summary>
    /// Reported as both the expected width and the expected height, so a profile image is expected
    /// to be 128 by 128.
    /// </summary>
    private const int ImageSize = 128;
    /// <summary>
    /// Starts empty rather than null, so Friends, AddFriend and RemoveFriend work before any load.
    /// It is always replaced whole and never changed in place, so an array a caller already holds
    /// stays as it was.
    /// </summary>
    private User[] m_friends = new User[0];
    /// <summary>
    /// Filled only from a failed UserUpdater and emptied at each new update, so it holds the
    /// suggestions of the latest refused update.
    /// </summary>
    private string[] m_proposedLogins = new string[0];
    /// <summary>
    /// Stays null until a load succeeds; until then User falls back to the session's user.
    /// </summary>
    private User m_user;
    /// <summary>
    /// Written by LoadUser before each load and read when an answer arrives, to choose between
    /// FriendsLoaded and UserLoaded.
    /// </summary>
    private bool m_friendsRequested;

    internal UserController(PridavexClient client) : base(client)
    {
    }

    public event EventHandler<RequestControllerEventArgs<IUserController>> FriendsLoaded;
    public event EventHandler<RequestControllerEventArgs<IUserController>> FriendAdded;
    public event EventHandler<RequestControllerEventArgs<IUserController>> FriendRemoved;
    public event EventHandler<RequestControllerEventArgs<IUserController>> UserLoaded;
    public event EventHandler<RequestControllerEventArgs<IUserController>> UserUpdated;

    public User[] Friends { get { return m_friends; } }
    public int ExpectedImageWidth { get { return ImageSize; } }
    public int ExpectedImageHeight { get { return ImageSize; } }
    public string[] ProposedLogins { get { return m_proposedLogins; } }
    public Game Game { get { return Client.Game; } }
    public User User { get { return m_user ?? Session.User; } }
    public Range Range { get { return Range.Zero; } }
    public uint ExpectedLength { get { return 0; } }

    public void LoadFriends() { LoadFriends(Session.User); }
    /// <summary>
    /// A friends load is a Minimal-scope load of that user; OnRequestSucceeded then takes the
    /// loaded items as the friend list.
    /// </summary>
    public void LoadFriends(User user) { LoadUser(user, UserLoadScope.Minimal, true); }

    public void AddFriend(User user)
    {
        // Appends without looking for the user, so adding the same user twice lists it twice. No
        // request is sent.
        m_friends = m_friends.Concat(new User[] { user }).ToArray();
        Raise(FriendAdded);
    }

    public void RemoveFriend(User user)
    {
        // Drops every entry with a matching ID, so duplicates all go. A user who is not listed
        // leaves the list as it was but still raises FriendRemoved.
        m_friends = m_friends.Where(friend => !friend.HasIdenticalID(user.ID)).ToArray();
        Raise(FriendRemoved);
    }

    public void Load(UserLoadScope scope) { Load(Session.User, scope); }
    public void Load(User user, UserLoadScope scope) { LoadUser(user, scope, false); }
    /// <summary>
    /// Fails at once with InvalidServerRequest and sends no request.
    /// </summary>
    public void Load(Activity activity, UserLoadScope scope) { Fail("An activity names no user here."); }

    /// <summary>
    /// A null argument leaves that field alone, because UserUpdater sends only non-null values. For
    /// example, Update("de") becomes Submit(Session.User, null, null, "de", null) and sends only
    /// the ID and the nationality.
    /// </summary>
    public void Update(string login, string email) { Update(login, email, null); }
    public void Update(string login, string email, string nationality) { Submit(Session.User, login, email, nationality, null); }
    public void Update(string nationality) { Update(null, null, nationality); }
    /// <summary>
    /// Only this overload can change a user other than Session.User, and it changes only the
    /// context.
    /// </summary>
    public void Update(User user, Context context) { Submit(user, null, null, null, context); }
    public void Update(Context context) { Update(Session.User, context); }

    /// <summary>
    /// Returns the same image; no scaling to ExpectedImageWidth happens here.
    /// </summary>
    public BitmapSource PreviewProfileImage(BitmapSource profileImage) { return profileImage; }
    public Texture2D PreviewProfileImage(Texture2D profileImage) { return profileImage; }
    public void UpdateProfileImage(BitmapSource profileImage) { Fail("Image uploads are not served."); }
    public void UpdateProfileImage(Texture2D profileImage) { Fail("Image uploads are not served."); }
    /// <summary>
    /// Sends only the network's ImageSource, as the source of Session.User's portrait.
    /// </summary>
    public void UpdateProfileImage(ISocialNetwork socialNetwork) { SetImageSource(socialNetwork.ImageSource); }
    /// <summary>
    /// Deleting is the same PUT with the source set to None.
    /// </summary>
    public void DeleteProfileImage() { SetImageSource(UserImageSource.None); }

    private void LoadUser(User user, UserLoadScope scope, bool friends)
    {
        m_friendsRequested = friends;
        SubmitRequest(new UsersLoader(user, scope, Client.GetRequestContext()));
    }

    private void SetImageSource(UserImageSource source)
    {
        // The image id is null because these calls name only a source, and the kind is always
        // Portrait.
        SubmitRequest(new UserRequestBodyWriter(Session.User, source, null, ImageKind.Portrait, Client.GetRequestContext()));
    }

    private void Submit(User user, string login, string email, string nationality, Context context)
    {
        // Cleared before sending so that suggestions from an earlier refusal don't linger if this
        // update succeeds.
        m_proposedLogins = new string[0];
        SubmitRequest(new UserUpdater(user, login, email, nationality, context, Client.GetRequestContext()));
    }

    private void Fail(string message)
    {
        // The error is set before RequestFailed is raised, with this controller as the sender.
        SetError(new PridavexError(message, StatusCode.InvalidServerRequest));
        RaiseRequestFailed(new RequestControllerEventArgs<IRequestController>(this));
    }

    private void Raise(EventHandler<RequestControllerEventArgs<IUserController>> handler)
    {
        EventDispatcher.Raise(handler, this, new RequestControllerEventArgs<IUserController>(this));
    }

    /// <summary>
    /// The session's user takes the login and e-mail the server answered with.
    /// </summary>
    protected override void OnRequestSucceeded(ServerRequest request)
    {
        UsersLoader loader = request as UsersLoader;
        UserUpdater updater = request as UserUpdater;
        // Any other request, such as UserRequestBodyWriter, gives null here and ends at
        // UserUpdated below.
        User user = loader != null ? loader.LoadedUser : (updater != null ? updater.UpdatedUser : null);
        // If the answer is about the signed-in user, the Session.User object itself is updated and
        // used from then on, so existing references to it see the change. Its e-mail is kept when
        // the answer has none.
        if (user != null && user.HasIdenticalID(Session.User.ID))
        {
            Session.User.Login = user.Login;
            Session.User.Email = user.Email ?? Session.User.Email;
            user = Session.User;
        }
        // Updates and image-source changes stop here and never touch m_user or the friend list.
        if (loader == null)
        {
            Raise(UserUpdated);
            return;
        }
        // Set for a friends load as well, so User then returns the user whose friends were loaded.
        m_user = user;
        if (m_friendsRequested)
        {
            // Each item is cast to User, and an item of another type makes Cast throw
            // InvalidCastException.
            m_friends = loader.GetItems().Cast<User>().ToArray();
            Raise(FriendsLoaded);
        }
        else
        {
            Raise(UserLoaded);
        }
    }

    protected override void OnRequestFailed(ServerRequest request, PridavexError error)
    {
        UserUpdater updater = request as UserUpdater;
        // Only an updater carries suggestions. Other failures keep the previous list, which Submit
        // already emptied for updates.
        if (updater != null && updater.ProposedLogins != null)
        {
            m_proposedLogins = updater.ProposedLogins;
        }
        // The list is filled before the base call, so whatever the base method triggers already
        // sees the new ProposedLogins.
        base.OnRequestFailed(request, error);
    }
}
