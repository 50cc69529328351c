/*
 * Shows the sub-types of the deduction type already stored in a shared
 * GeneralExpenseTypeSelectionModel, and writes the chosen sub-type back into that same model
 * instance. DeductionTypeManager supplies the sub-type list from the model's type, date and
 * work-vehicle flag; in drill-down mode a "choose later" row is added at the end. Tapping a row
 * and setting SelectedItem both end in OnTypeTapped, which updates the model, publishes
 * GeneralExpenseTypeUpdatedMessage and navigates to GeneralExpenseView.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PRIBEZA.App.Managers.Deductions;
using PRIBEZA.App.Messages;
using PRIBEZA.App.Models.Deductions;
using PRIBEZA.App.Utilities;
using PRIBEZA.App.Views.Deductions.Expense;

namespace PRIBEZA.App.ViewModels.Deductions.Expense
{
    public class GeneralExpenseSubTypeSelectionViewModel : BaseViewModel<GeneralExpenseSubTypeSelectionViewModel>
    {
        public GeneralExpenseSubTypeSelectionViewModel(GeneralExpenseTypeSelectionModel model)
        {
            Model = model;

            var subTypes = DeductionTypeManager.GetSubTypeList(model.DeductionType, model.Date, model.IsWorkVehicle);
            if (Model.DrillDown)
            {
                // Only drill-down lists get this row, and OnTypeTapped turns it into Default
                // before it reaches the model.
                subTypes.Add(DeductionSubType.ChooseLater);
            }

            ListItems = subTypes
                .Select(x => new ListItemTemplateModel
                {
                    Description1 = DeductionTypeManager.MapTypeToDescriptionString(x, Model.Date),
                    ShowChevron = false,
                    Tapped = () => OnTypeTapped(x)
                })
                .ToList();
        }

        public GeneralExpenseTypeSelectionModel Model;

        private List<ListItemTemplateModel> _listItems;

        public List<ListItemTemplateModel> ListItems
        {
            get => _listItems;
            set
            {
                _listItems = value;
                TriggerPropertyChanged(nameof(ListItems));
            }
        }

        public ListItemTemplateModel SelectedItem
        {
            get
            {
                // The current row is found by comparing description strings, so this is null when
                // no row's Description1 matches the stored sub-type's description.
                var typeDesc = DeductionTypeManager.MapTypeToDescriptionString(Model.DeductionSubType, Model.Date);
                return _listItems.FirstOrDefault(x => x.Description1 == typeDesc);
            }
            set
            {
                if (value != null)
                {
                    var item = value.Description1;
                    // OnTypeTapped stores the sub-type, storing "choose later" as Default.
                    OnTypeTapped(DeductionTypeManager.MapDescriptionStringToType<DeductionSubType>(item, Model.Date));
                    TriggerPropertyChanged(nameof(SelectedItem));
                }
            }
        }

        public void OnTypeTapped(DeductionSubType subType)
        {
            try
            {
                // Re-choosing the stored sub-type leaves the model unchanged, but the message is
                // still published and navigation still happens.
                if (Model.DeductionSubType != subType)
                {
                    if (subType == DeductionSubType.ChooseLater)
                    {
                        Model.DeductionSubType = DeductionSubType.Default;
                    }
                    else
                    {
                        Model.DeductionSubType = subType;
                    }
                }

                // The message carries the same model instance this view model was given, so the
                // receiver sees the updated sub-type.
                ServiceUtilities.Messenger.Publish(new GeneralExpenseTypeUpdatedMessage(this, Model));
                AppNavigation.NavigateBackToPage(typeof(GeneralExpenseView));
            }
            catch (Exception ex)
            {
                ServiceUtilities.Logging.LogError(ex);
            }
        }
    }
}
