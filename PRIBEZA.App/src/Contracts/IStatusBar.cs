/*
 * Status bar appearance choices, and the interface through which a type reports which one it
 * wants.
 */
using PRIBEZA.App.Common;

namespace PRIBEZA.App.Contracts
{
    public enum StatusBarType
    {
        Default,
        LightContent
    }

    public interface IStatusBar
    {
        StatusBarType StatusBarColor();
    }
}
