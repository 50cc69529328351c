/*
 * Single-method contract for handing an Action to the main thread.
 */
using System;

namespace PRIBEZA.App.Services.Interfaces
{
    public interface IMainThreadService
    {
        void BeginInvokeOnMainThread(Action action);
    }
}
