// Stand-in for the phone's System.Windows.Application.Current.UnhandledException: raised from
// AppDomain.CurrentDomain.UnhandledException.
namespace System.Windows
{
    public class Application
    {
        public static Application Current { get; } = new Application();

        public event EventHandler<ApplicationUnhandledExceptionEventArgs> UnhandledException;

        Application()
        {
            AppDomain.CurrentDomain.UnhandledException += (sender, e) =>
                UnhandledException?.Invoke(this, new ApplicationUnhandledExceptionEventArgs(e.ExceptionObject as Exception));
        }
    }

    /// <summary>
    /// Unlike the phone's class, these args have no Handled property to mark the exception handled.
    /// </summary>
    public class ApplicationUnhandledExceptionEventArgs : EventArgs
    {
        public ApplicationUnhandledExceptionEventArgs(Exception exceptionObject)
        {
            ExceptionObject = exceptionObject;
        }

        public Exception ExceptionObject { get; private set; }
    }
}
