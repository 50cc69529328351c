/*
 * Backs an action-sheet popup whose buttons are identified by their text. ButtonCommand looks up
 * the tapped text in Actions and lets a matching action run and decide when to close through an
 * ActionCompletion callback. Otherwise the sheet closes at once with a false result. Complete
 * reports the result to Closed, pops the popup and then runs any follow-up action.
 */
using System;
using PRIBEZA.App.Models;
using PRIBEZA.App.Utilities;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;

namespace PRIBEZA.App.ViewModels.PopUpMessages
{
    public class ActionSheetViewModel : BasePopupViewModel<ActionSheetViewModel>
    {
        #region Public Properties

        public List<AlertAction> Actions { get; private set; }

        public Action<bool> Closed { get; private set; }

        public ICommand ButtonCommand { get; private set; }

        #endregion

        #region Constructors

        public ActionSheetViewModel(Func<AnalyticsContext> analyticsContext,
            List<AlertAction> actions, Action<bool> closed) : base(analyticsContext)
        {
            try
            {
                Actions = actions;
                Closed = closed;

                ButtonCommand = new Command<object>(async parameter =>
                    await HandleButtonCommand(parameter));
            }
            catch (Exception ex)
            {
                ServiceUtilities.Logging.LogError(ex);
            }
        }

        #endregion

        #region Private Methods

        private async Task HandleButtonCommand(object parameter)
        {
            try
            {
                if (parameter is string buttonText)
                {
                    // The first action whose Text equals the tapped string wins, so a duplicate
                    // text hides any later entry.
                    var action = Actions.FirstOrDefault(x => x.Text == buttonText);
                    if (action?.Action != null)
                    {
                        // The sheet stays open while the action runs. Here it closes with a true
                        // result only through the ActionCompletion the action receives, which
                        // passes whether navigation is under way and an optional follow-up.
                        action.Action(AnalyticsContext, new ActionCompletion(async (isNavigating, completion) =>
                            await Complete(isNavigating, true, completion)));
                        return;
                    }
                }

                // Reached for a non-string parameter, an unmatched text or an action without a
                // delegate; the sheet closes reporting false.
                await Complete(false, false, null);
            }
            catch (Exception ex)
            {
                ServiceUtilities.Logging.LogError(ex);
            }
        }

        private async Task Complete(bool isNavigating, bool result, Action action)
        {
            try
            {
                // Closed hears the result before the popup is removed, and the follow-up action
                // runs only after PopPopup finishes.
                Closed?.Invoke(result);

                await PopPopup(isNavigating);

                action?.Invoke();
            }
            catch (Exception ex)
            {
                ServiceUtilities.Logging.LogError(ex);
            }
        }

        #endregion
    }
}
