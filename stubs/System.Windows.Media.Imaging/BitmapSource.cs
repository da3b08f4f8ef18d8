// Stand-in for the phone's System.Windows.Media.Imaging.BitmapSource (a decoded image), which the
// leaderboard SDK's IUserController names in its profile image members. Only the type is needed.
namespace System.Windows.Media.Imaging
{
    public class BitmapSource
    {
    }
}
