using System;
using System.Linq;
using System.Net;
using System.Threading;
using System.Windows.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace MultiView.Tests
{
    // One message-loop thread for all tests, as the program's own UI thread: forms are made and
    // driven on it so that their worker threads' Invoke calls are pumped.
    public static class Ui
    {
        private static Control s_Marshal;
        private static readonly object s_Lock = new object();

        // Started on first use, not from a static constructor: the new thread sets s_Marshal and
        // would wait for the type's initialisation to end.
        private static Control Marshal()
        {
            lock (s_Lock)
            {
                if (s_Marshal == null)
                    Start();
                return s_Marshal;
            }
        }

        private static void Start()
        {
            // Every main window checks for updates at the address fixed in the code: in tests that
            // request goes to a closed port on this machine instead, never off it.
            WebRequest.DefaultWebProxy = new WebProxy("http://127.0.7.1:9/");
            ManualResetEvent ready = new ManualResetEvent(false);
            Thread t = new Thread(() =>
            {
                Control c = new Control();
                c.CreateControl();
                s_Marshal = c;
                ready.Set();
                Application.Run();
            });
            t.SetApartmentState(ApartmentState.STA);
            t.IsBackground = true;
            t.Start();
            ready.WaitOne();
        }

        public static T Run<T>(Func<T> f)
        {
            return (T)Marshal().Invoke(f);
        }

        public static void Run(Action a)
        {
            Marshal().Invoke(a);
        }

        // Waits until a form that matches is open and visible, and gives it.
        public static Form WaitForForm(Func<Form, bool> match)
        {
            Form found = null;
            Assert.True(WaitFor(() => (found = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Visible && match(f))) != null));
            return found;
        }

        // Waits, with the UI thread free, until cond (checked on the UI thread) holds or the time is up.
        public static bool WaitFor(Func<bool> cond, int timeoutMs = 10000)
        {
            DateTime end = DateTime.Now.AddMilliseconds(timeoutMs);
            while (DateTime.Now < end)
            {
                if (Run(cond))
                    return true;
                Thread.Sleep(50);
            }
            return Run(cond);
        }
    }
}
