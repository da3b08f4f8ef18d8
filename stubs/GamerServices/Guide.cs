// Stand-in for the phone's Microsoft.Xna.Framework.GamerServices.Guide (system message box and
// on-screen keyboard), which MonoGame DesktopGL does not have. Each prompt is asked on the
// console: the title, text and numbered buttons (or the current text) go to standard output and
// the answer is read from standard input on a worker thread, then the callback runs.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace Microsoft.Xna.Framework.GamerServices
{
    public enum MessageBoxIcon
    {
        None,
        Alert,
        Error,
        Warning
    }

    public static class Guide
    {
        // One prompt reads standard input at a time, in the order they were asked.
        static readonly object promptLock = new object();

        public static IAsyncResult BeginShowMessageBox(string title, string text, IEnumerable<string> buttons,
            int focusButton, MessageBoxIcon icon, AsyncCallback callback, object state)
        {
            var labels = buttons.ToList();
            return Ask(() =>
            {
                Console.WriteLine("[{0}] {1}", title, text);
                for (int i = 0; i < labels.Count; i++)
                    Console.WriteLine("  {0}) {1}{2}", i + 1, labels[i], i == focusButton ? " *" : "");
                Console.WriteLine("Choose 1-{0}:", labels.Count);
                string line;
                while ((line = Console.ReadLine()) != null)
                {
                    int choice;
                    if (int.TryParse(line.Trim(), out choice) && choice >= 1 && choice <= labels.Count)
                        return (int?)(choice - 1);
                    Console.WriteLine("Choose 1-{0}:", labels.Count);
                }
                return (int?)null;
            }, callback, state);
        }

        public static int? EndShowMessageBox(IAsyncResult result)
        {
            return ((Task<int?>)result).Result;
        }

        public static IAsyncResult BeginShowKeyboardInput(PlayerIndex player, string title, string description,
            string defaultText, AsyncCallback callback, object state)
        {
            return Ask(() =>
            {
                Console.WriteLine("[{0}] {1}", title, description);
                Console.WriteLine("Type the text (current: \"{0}\"):", defaultText);
                return Console.ReadLine();
            }, callback, state);
        }

        public static string EndShowKeyboardInput(IAsyncResult result)
        {
            return ((Task<string>)result).Result;
        }

        static Task<T> Ask<T>(Func<T> prompt, AsyncCallback callback, object state)
        {
            var source = new TaskCompletionSource<T>(state);
            var worker = new Thread(() =>
            {
                T answer;
                lock (promptLock)
                {
                    answer = prompt();
                }
                source.SetResult(answer);
                if (callback != null)
                    callback(source.Task);
            });
            worker.IsBackground = true;
            worker.Start();
            return source.Task;
        }
    }
}
