// Stand-in for the phone's Microsoft.Phone.Tasks launchers (store, review, mail, browser, share pages):
// Show() writes one line to standard output naming the task and the fields of the page it would open.
using System;
using System.Text;

namespace Microsoft.Phone.Tasks
{
    public enum MarketplaceContentType
    {
        Applications
    }

    static class TaskLine
    {
        // Pairs of field name and value; newlines in a value are written as \n so the task stays one line.
        public static void Write(string task, params object[] fields)
        {
            StringBuilder line = new StringBuilder(task);
            for (int i = 0; i < fields.Length; i += 2)
                line.AppendFormat(" {0}=\"{1}\"", fields[i], Convert.ToString(fields[i + 1]).Replace("\r", "\\r").Replace("\n", "\\n"));
            Console.WriteLine(line);
        }
    }

    public class MarketplaceDetailTask
    {
        public MarketplaceContentType ContentType { get; set; }

        public void Show()
        {
            TaskLine.Write("MarketplaceDetailTask", "ContentType", ContentType);
        }
    }

    public class MarketplaceReviewTask
    {
        public void Show()
        {
            TaskLine.Write("MarketplaceReviewTask");
        }
    }

    public class EmailComposeTask
    {
        public string To { get; set; }
        public string Subject { get; set; }
        public string Body { get; set; }

        public void Show()
        {
            TaskLine.Write("EmailComposeTask", "To", To, "Subject", Subject, "Body", Body);
        }
    }

    public class WebBrowserTask
    {
        public Uri Uri { get; set; }

        public void Show()
        {
            TaskLine.Write("WebBrowserTask", "Uri", Uri);
        }
    }

    public class ShareLinkTask
    {
        public string Title { get; set; }
        public Uri LinkUri { get; set; }
        public string Message { get; set; }

        public void Show()
        {
            TaskLine.Write("ShareLinkTask", "Title", Title, "LinkUri", LinkUri, "Message", Message);
        }
    }
}
