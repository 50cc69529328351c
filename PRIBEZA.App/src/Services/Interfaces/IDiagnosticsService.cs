/*
 * Initialises diagnostics and records the exceptions passed to LogException.
 */
using System;

namespace PRIBEZA.App.Services.Interfaces
{
    public interface IDiagnosticsService
    {
        void Initialise();

        void LogException(Exception ex);
    }
}
