// Stands in for the Android device as a whole: starts the main thread, the Forms platform and the
// app, then shows the text screen and takes typed commands, from the console or from tests.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Threading;
using Xamarin.Forms;

namespace PRIBEZA.App.Linux
{
    /// <summary>
    /// A running app on the Linux device.
    /// </summary>
    public sealed class LinuxDevice
    {
        private readonly List<string> _notices = new List<string>();

        private LinuxDevice(UiThread uiThread)
        {
            UiThread = uiThread;
            Screen = uiThread.Invoke(() => new TextScreen());
        }

        /// <summary>
        /// The app's main thread.
        /// </summary>
        public UiThread UiThread { get; }

        /// <summary>
        /// The running app.
        /// </summary>
        public Application App => Application.Current;

        /// <summary>
        /// The screen; use it on the main thread.
        /// </summary>
        public TextScreen Screen { get; }

        /// <summary>
        /// Raised on the main thread when the app is about to stop.
        /// </summary>
        public event Action Stopping;

        /// <summary>
        /// The device in this process, once started.
        /// </summary>
        public static LinuxDevice Current { get; private set; }

        /// <summary>
        /// Starts the app as the device does: on the main thread, the Forms platform, then the
        /// registrations, then the app and its OnStart; waits until the first screen settles.
        /// </summary>
        public static LinuxDevice Start(Action register, Func<Application> createApp)
        {
            var uiThread = new UiThread();
            uiThread.Invoke(() =>
            {
                FormsPlatform.Init(uiThread);
                FormsPlatform.UriOpened = uri => Current.Notice($"opened {uri}");
                Xamarin.Essentials.Platform.UriOpened = uri => Current.Notice($"opened {uri}");
            });
            Current = new LinuxDevice(uiThread);
            uiThread.Invoke(() =>
            {
                register();
                createApp().SendStart();
            });
            Current.Settle();
            return Current;
        }

        /// <summary>
        /// Adds a line that the next screen shows above the page (files written, pages opened).
        /// </summary>
        public void Notice(string text)
        {
            lock (_notices)
            {
                _notices.Add(text);
            }
        }

        /// <summary>
        /// Carries out one command, waits until the app settles, and returns the screen.
        /// </summary>
        public string Send(string command)
        {
            var done = UiThread.Invoke(() => Screen.Execute(command));
            Settle();
            var error = done.IsCompleted ? done.Result : null;
            return (error == null ? string.Empty : $"! {error}\n") + Show();
        }

        /// <summary>
        /// The screen as it is now, after any notices.
        /// </summary>
        public string Show()
        {
            var text = new StringBuilder();
            lock (_notices)
            {
                _notices.ForEach(x => text.Append("* ").Append(x).Append('\n'));
                _notices.Clear();
            }
            return text.Append(UiThread.Invoke(Screen.Render)).ToString();
        }

        /// <summary>
        /// Waits until the screen shows the text (work off the main thread, such as a server call,
        /// can outlast Settle), and returns the screen; throws when the time runs out.
        /// </summary>
        public string WaitFor(string text, int timeoutMilliseconds = 10000)
        {
            var screen = Show();
            for (var waited = 0; !screen.Contains(text); waited += 100)
            {
                if (waited >= timeoutMilliseconds)
                {
                    throw new TimeoutException($"The screen does not show \"{text}\":\n{screen}");
                }
                Thread.Sleep(100);
                Settle();
                screen = Show();
            }
            return screen;
        }

        /// <summary>
        /// Waits until the main thread is idle and the page on top has been told it is shown.
        /// </summary>
        public void Settle(int quietMilliseconds = 150)
        {
            do
            {
                UiThread.WaitIdle(quietMilliseconds);
            }
            while (UiThread.Invoke(Screen.Present));
        }

        /// <summary>
        /// Shows the screen and carries out each line read until quit or the end of the input.
        /// </summary>
        public void Run(TextReader input, TextWriter output)
        {
            output.Write(Show());
            var quit = false;
            FormsPlatform.QuitRequested += () => quit = true;
            while (!quit)
            {
                output.Write("> ");
                var line = input.ReadLine();
                if (line == null || line.Trim() == "quit")
                {
                    break;
                }
                output.Write(Send(line));
            }
            UiThread.Invoke(() =>
            {
                Stopping?.Invoke();
                App.SendSleep();
            });
        }
    }
}
