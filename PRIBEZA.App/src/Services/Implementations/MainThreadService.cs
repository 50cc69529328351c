/*
 * Passes each action straight to the Xamarin.Essentials MainThread dispatcher through
 * IMainThreadService.
 */
using System;

using Xamarin.Essentials;

using PRIBEZA.App.Services.Interfaces;

namespace PRIBEZA.App.Services.Implementations
{ 
    class MainThreadService : IMainThreadService
    {
        public void BeginInvokeOnMainThread(Action action) => MainThread.BeginInvokeOnMainThread(action);
    }
}
