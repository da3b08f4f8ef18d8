// Stand-in for the mtiks analytics client (com.mtiks.winmobile.mtiks): each call writes a line to standard error.
using System;
using System.Reflection;

namespace com.mtiks.winmobile
{
#pragma warning disable CS8981 // the client's own lower-case type name
    public class mtiks
    {
        public static mtiks Instance { get; } = new mtiks();

        public void Start(string appId, Assembly assembly)
        {
            Console.Error.WriteLine("mtiks: start {0} {1}", appId, assembly.GetName());
        }

        public void Stop()
        {
            Console.Error.WriteLine("mtiks: stop");
        }

        public void AddException(Exception exception)
        {
            Console.Error.WriteLine("mtiks: exception {0}", exception);
        }
    }
}
