/*
 * Delegate for completion callbacks; both parameters are optional, defaulting to false and null.
 */
using System;

namespace PRIBEZA.App.Models
{
    public delegate void ActionCompletion(bool isNavigating = false, Action action = null);
}
