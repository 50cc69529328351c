// Stand-in for Xamarin.Essentials.MainThread: runs work on the thread named by Platform.Init.
using System;

namespace Xamarin.Essentials
{
    /// <summary>
    /// Runs code on the main thread.
    /// </summary>
    public static class MainThread
    {
        /// <summary>
        /// Whether the caller is on the main thread.
        /// </summary>
        public static bool IsMainThread => Platform.IsMainThread;

        /// <summary>
        /// Runs the action at once on the main thread, or queues it there from any other thread.
        /// </summary>
        public static void BeginInvokeOnMainThread(Action action)
        {
            if (IsMainThread)
            {
                action();
            }
            else
            {
                Platform.Post(action);
            }
        }
    }
}
