/*
 * Queues an action onto the main thread via Xamarin.Essentials, returning without waiting for it
 * to run.
 */
using System;
using PRIBEZA.App.Auth.Services.Interfaces;
using Xamarin.Essentials;

namespace PRIBEZA.App.Auth.Services.Implementations
{
    class MainThreadService : IMainThreadService
    {
        public void BeginInvokeOnMainThread (Action action)
        {
            MainThread.BeginInvokeOnMainThread(action);
        }
    }
}
