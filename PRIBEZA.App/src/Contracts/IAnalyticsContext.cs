/*
 * Exposes a delegate that returns an AnalyticsContext when invoked, rather than a stored value.
 */
using PRIBEZA.App.Models;
using System;

namespace PRIBEZA.App.Contracts
{
    public interface IAnalyticsContext
    {
        Func<AnalyticsContext> AnalyticsContext { get; }
    }
}
