// Stand-in for System.Threading.Tasks.TaskEx (the phone's async pack): Run hands on to Task.Run.
namespace System.Threading.Tasks
{
    public static class TaskEx
    {
        public static Task Run(Action action)
        {
            return Task.Run(action);
        }
    }
}
