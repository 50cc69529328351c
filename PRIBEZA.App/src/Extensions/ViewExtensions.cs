using System.Windows.Input;
using Xamarin.Forms;

namespace PRIBEZA.App.Extensions
{
    #region Public Classes
    /// <summary>
    /// Helpers for views.
    /// </summary>
    public static class ViewExtensions
    {
        /// <summary>
        /// Runs the command when the view is tapped.
        /// </summary>
        public static void AddTapGestureRecognizer(this View view, ICommand command)
        {
            view.GestureRecognizers.Add(new TapGestureRecognizer { Command = command });
        }
    }
    #endregion
}
