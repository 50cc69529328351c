/*
 * Builds the help page's item list from a JSON document and keeps only the items whose conditions
 * match the caller's list. It also holds a loading flag for the view.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PRIBEZA.App.Extensions;
using PRIBEZA.App.Models;
using PRIBEZA.App.Models.Services;
using PRIBEZA.App.Utilities;
using static PRIBEZA.App.Utilities.ServiceUtilities;
using Newtonsoft.Json;

namespace PRIBEZA.App.ViewModels.Help
{
    public class HelpViewModel : BaseViewModel<HelpViewModel>
    {
        /// <summary>
        /// Keeps the items that meet the screen's conditions. Invalid or null json is logged, and
        /// HelpItems keeps its initial empty list.
        /// </summary>
        public HelpViewModel(Func<AnalyticsContext> analyticsContext, string json, List<string> conditions = null) : base(analyticsContext)
        {
            try
            {
                // Every item in the deserialized content is tested with MeetsConditions against
                // the caller's list, which may be null. Only the items that match are stored.
                HelpItems = JsonConvert.DeserializeObject<HelpContentModel>(json).Content.Where(x => x.MeetsConditions(conditions)).ToList();
            }
            catch (Exception ex)
            {
                Logging.LogError(ex);
            }
        }

        private bool _isLoading;
        public bool IsLoading
        {
            get => _isLoading;
            set
            {
                if (_isLoading != value)
                {
                    _isLoading = value;
                    TriggerPropertyChanged(nameof(IsLoading));
                }
            }
        }

        /// <summary>
        /// The field starts as an empty list, so the view has a list to bind to even when parsing
        /// fails in the constructor.
        /// </summary>
        private List<HelpContentModel.HelpItemModel> _helpItems = new List<HelpContentModel.HelpItemModel>();
        public List<HelpContentModel.HelpItemModel> HelpItems
        {
            get => _helpItems;
            set
            {
                // The setter has no equality check, so assigning a list always raises a
                // notification.
                _helpItems = value;
                TriggerPropertyChanged(nameof(HelpItems));
            }
        }
    }
}
