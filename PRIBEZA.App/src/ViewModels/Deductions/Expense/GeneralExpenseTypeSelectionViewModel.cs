/*
 * Lists the deduction types that have a description for the model's date and match its client
 * types, and writes the chosen type into the shared GeneralExpenseTypeSelectionModel. Any change
 * of type resets the sub-type to Default. In drill-down mode a type with sub-types opens
 * GeneralExpenseSubTypeSelectionView on the same model instance, and that page publishes the
 * update. Otherwise this view model publishes GeneralExpenseTypeUpdatedMessage and pops its own
 * page.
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
    public class GeneralExpenseTypeSelectionViewModel : BaseViewModel<GeneralExpenseTypeSelectionViewModel>
    {
        public GeneralExpenseTypeSelectionViewModel(GeneralExpenseTypeSelectionModel model)
        {
            Model = model;

            var deductionTypes = DeductionTypeManager.DeductionTypes
                .Where(x => DeductionTypeManager.MapTypeToDescriptionString(x, Model.Date) != null && DeductionTypeManager.HasMatchingClientType(x, Model.ClientTypes))
                .ToList();

            ListItems = deductionTypes
                .Select(x => new ListItemTemplateModel
                {
                    Description1 = DeductionTypeManager.MapTypeToDescriptionString(x, Model.Date),
                    ShowChevron = Model.DrillDown && DeductionTypeManager.HasSubTypes(x, Model.Date),
                    Tapped = async () => await OnTypeTapped(x)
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
                // The current row is matched by description string, so this is null when no listed
                // type has the stored type's description.
                var typeDesc = DeductionTypeManager.MapTypeToDescriptionString(Model.DeductionType, Model.Date);
                return _listItems.FirstOrDefault(x => x.Description1 == typeDesc);
            }
            set
            {
                if (value != null)
                {
                    var item = value.Description1;
                    // Not awaited, so exceptions raised after the first await are logged inside
                    // OnTypeTapped and this setter returns before navigation ends. OnTypeTapped
                    // stores the type, so it still sees the old one and clears the sub-type.
                    OnTypeTapped(DeductionTypeManager.MapDescriptionStringToType<DeductionType>(item, Model.Date));
                    TriggerPropertyChanged(nameof(SelectedItem));
                }
            }
        }

        public async System.Threading.Tasks.Task OnTypeTapped(DeductionType type)
        {
            try
            {
                // Re-choosing the stored type keeps the existing sub-type; any other type resets
                // it to Default.
                if (Model.DeductionType != type)
                {
                    // Choose later is stored as Default, so the model never takes ChooseLater from
                    // this method.
                    if (type == DeductionType.ChooseLater)
                    {
                        Model.DeductionType = DeductionType.Default;
                    }
                    else
                    {
                        Model.DeductionType = type;
                    }

                    Model.DeductionSubType = DeductionSubType.Default;
                }

                // This tests the tapped type, not the value just stored, so a ChooseLater tap is
                // checked as ChooseLater.
                if (Model.DrillDown && DeductionTypeManager.HasSubTypes(type, Model.Date))
                {
                    // No message is published on this path; the sub-type page publishes it once a
                    // sub-type is chosen.
                    await AppNavigation.PushPage(new GeneralExpenseSubTypeSelectionView(Model));
                }
                else
                {
                    ServiceUtilities.Messenger.Publish(new GeneralExpenseTypeUpdatedMessage(this, Model));
                    await AppNavigation.PopCurrentPage();
                }
            }
            catch (Exception ex)
            {
                ServiceUtilities.Logging.LogError(ex);
            }
        }
    }
}
