/*
 * Bit flags that combine with OR, so PopToRoot | ShowLoadingOverlay gives 5, and None is 0.
 */
using System;

namespace PRIBEZA.App.Contracts
{
    [Flags]
    public enum DataInitialisationOptions
    {
        None = 0,
        PopToRoot = 1,
        SkipNetworkChecks = 2,
        ShowLoadingOverlay = 4
    }
}
