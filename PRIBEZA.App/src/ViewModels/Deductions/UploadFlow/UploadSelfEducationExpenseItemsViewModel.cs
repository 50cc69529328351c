using PRIBEZA.App.Data.Interfaces;
using PRIBEZA.App.Managers.Deductions;
using PRIBEZA.App.Managers.Deductions.Upload;
using PRIBEZA.App.Common;
using PRIBEZA.App.Models.Deductions;
using System;
using System.Collections.Generic;
using System.Linq;

using PRIBEZA.App.Resx;
using PRIBEZA.App.Extensions;
using PRIBEZA.App.Models.Deductions.Upload;
using PRIBEZA.App.Models;
using PRIBEZA.App.Utilities;
using PRIBEZA.App.Services.Implementations;
using PRIBEZA.App.ViewModels.Deductions.Upload;

namespace PRIBEZA.App.ViewModels.Deductions.UploadFlow
{
    public class UploadSelfEducationExpenseItemsViewModel : BaseUploadVehicleListItemsViewModel<UploadSelfEducationExpenseItemsViewModel>
    {
        private int _itemIncludedInCalculationSoFar;
        private decimal _centPerKmTotal = 0.0M;
        private decimal _logbookTotal = 0.0M;

        /// <summary>
        /// Built from 1 January of the financial year. This is the text compared against row
        /// GroupHeader values when trips are placed.
        /// </summary>
        public string
            NonDeductibleExpensesHeader => DeductionTypeManager.MapTypeToDescriptionString(DeductionSubType.NonDeductibleExpenses, new DateTime(ModelData.FinancialYear, 1, 1));

        public UploadSelfEducationExpenseItemsViewModel(Func<AnalyticsContext> analyticsContext, DeductionsUploadModel modelData)
            : base(analyticsContext, modelData) { }

        public DeductionCalculationManager DeductionCalculator { get; set; }

        /// <summary>
        /// Gets the list item templates required to create the UploadWorkRelatedSelfEducationExpenseItemsPage.
        /// </summary>
        protected override List<ListItemTemplateModel> GetListItems()
        {
            using (new PerfTimerLogger("GetListItems"))
            {
                // These fields build up across the vehicle loop with +=. They are reset here so
                // that building the list again does not count the same vehicles twice.
                _centPerKmTotal = 0.0M;
                _logbookTotal = 0.0M;
                _itemIncludedInCalculationSoFar = 0;

                decimal repairsWeightedTotal = 0.0M;

                decimal generalWeightedTotal = 0.0M;

                decimal nonDeductibleExpensesWeightedTotal = 0.0M;

                // Created before the vehicle loop because CreateVehicleExpensesAndTrips reads this
                // property.
                DeductionCalculator = new DeductionCalculationManager(
                    ModelData.GSTRegisteredDates, ModelData.RegisteredForGst.GetValueOrDefault(), ModelData.RegisteredForGstWholeYear.GetValueOrDefault());

                var expensesExcludingTripsAndVehicleSelfEducation =
                    GetWorkRelatedSelfEducationExpenses();

                var excludedDeductionTypes = DeductionTypeManager.CarExpensesDeductionTypes;
                var nonPrivateVehicleExpenses = GeneralExpenseManager.Instance
                    .GetCompleteExpensesOfTypeThatAreNotCompletelyPrivate(
                    ModelData.FinancialYear, excludedDeductionTypes);

                var latestLogbookForEachVehicle = VehicleLogbookManager.Instance
                    .GetLatestClosedLogbooksForVehicleTypeWithUsePercentage(
                        ModelData.FinancialYear, UseInclusion.SelfEducationUse, VehicleInclusion.CarsIOwnLeaseOrHirePurchase);

                // Trips without CanClaimFlag never reach the vehicle rows.
                var tripsForWorkRelatedSelfEducation = TripManager.Instance
                    .GetCompletedTripsForUseAndVehicleType(ModelData.FinancialYear,
                        TripModel.TripUseType.SelfEducation,
                            VehicleInclusion.CarsIOwnLeaseOrHirePurchase)
                    .Where(c => c.CanClaimFlag);

                // From FY2022 on, no non-deductible trips are added.
                var nonDeductibleTrips = IsPostFY2022
                    ? new List<TripModel>()
                    : TripManager.Instance.GetNonDeductibleTrips(ModelData.FinancialYear).ToList();

                var serviceRequest = new VehicleServiceRequestModel
                {
                    Logbooks = latestLogbookForEachVehicle,
                    Trips = tripsForWorkRelatedSelfEducation,
                    Expenses = nonPrivateVehicleExpenses,
                    TripType = TripModel.TripUseType.SelfEducation,
                    GSTRegisteredDates = ModelData.GSTRegisteredDates,
                    RegisteredForGst = ModelData.RegisteredForGst.GetValueOrDefault(),
                    RegisteredForGstWholeYear = ModelData.RegisteredForGstWholeYear.GetValueOrDefault()
                };

                var vehicleService = new VehicleService();
                var result = vehicleService.GetOrderedCollatedVehicles(serviceRequest);

                var cellModelsList = new List<ListItemTemplateModel>();

                var nonVehicleExpenses = CreateNonVehicleExpenses(expensesExcludingTripsAndVehicleSelfEducation, nonDeductibleTrips);

                // This is a lazy query. It is read twice, here and by Count() below, and both
                // times over the same non-vehicle list.
                var nonVehicleExpensesGroupHeaders = nonVehicleExpenses.Where(x => x.IsGroupHeader);

                foreach (var listItemTemplateModel in nonVehicleExpensesGroupHeaders)
                {
                    // The header text is mapped back to its type using 1 January of the financial
                    // year. Only three categories feed the calculation; any other category is
                    // shown but does not reach the total.
                    var deductionSubCategory = DeductionTypeManager.MapDescriptionStringToType<DeductionSubType>(listItemTemplateModel.GroupHeader, new DateTime(ModelData.FinancialYear, 1, 1));

                    if (deductionSubCategory == DeductionSubType.RepairsExcludingCarRepairs)
                    {
                        // A group header's Value is its category total. For NonDeductibleExpenses
                        // it already includes the non-deductible trip value.
                        repairsWeightedTotal = listItemTemplateModel.Value;
                    }
                    else if (deductionSubCategory == DeductionSubType.GeneralExcludingCarExpenses)
                    {
                        generalWeightedTotal = listItemTemplateModel.Value;
                    }
                    else if (deductionSubCategory == DeductionSubType.NonDeductibleExpenses)
                    {
                        nonDeductibleExpensesWeightedTotal = listItemTemplateModel.Value;
                    }
                }

                cellModelsList.AddRange(nonVehicleExpenses);

                // The count starts after the non-vehicle category headers, and each vehicle adds
                // one before it is built. The limit at the vehicle step therefore counts
                // categories and vehicles together.
                _itemIncludedInCalculationSoFar = nonVehicleExpensesGroupHeaders.Count();

                foreach (VehicleModel vehicle in result.Vehicles)
                {
                    _itemIncludedInCalculationSoFar += 1;
                    // The full expense and trip sets are passed in each time and filtered by the
                    // vehicle's PK inside.
                    var listItemTemplateModel = CreateVehicleExpensesAndTrips(vehicle, nonPrivateVehicleExpenses, tripsForWorkRelatedSelfEducation);
                    cellModelsList.AddRange(listItemTemplateModel);
                }

                var total = DeductionCalculator.CalulateWorkRelatedSelfEdExpenses(ModelData.FinancialYear,
                    _logbookTotal, generalWeightedTotal, repairsWeightedTotal, _centPerKmTotal, nonDeductibleExpensesWeightedTotal);

                // Cents are dropped so that the total in the header is whole dollars.
                total = total.TruncateDecimal(0);

                // Before FY2017 the header shows no total.
                var formattedTotal = IsPostFY2017 ? total.FormatCurrencyRemoveCent() : string.Empty;

                // Inserted last at index 0 so the overall total sits above every category and
                // vehicle.
                cellModelsList.Insert(0, CreateHeaderCell(AppText.WorkRelatedSelfEducationExpenses, formattedTotal));

                return cellModelsList;
            }
        }

        /// <summary>
        /// Check if list items for this class is not empty
        /// 
        /// </summary>
        protected override bool ListItemsExist()
        {
            return DeductionUploadManager.HasValidWorkRelatedSelfEducationExpensesScreenItems(ModelData.FinancialYear);
        }

        /// <summary>
        /// Get all self ed expenses except other self ed expenses stored as trips and those for self ed vehicles.
        /// </summary>
        /// <returns>List of expenses</returns>
        private List<GeneralExpenseModel> GetWorkRelatedSelfEducationExpenses()
        {
            var excludedDedectionTypes = new List<DeductionType>
            {
                DeductionType.WorkRelatedSelfEducation
            };

            var generalExpenses = GeneralExpenseManager.Instance
                .GetCompleteExpensesOfTypeThatAreNotCompletelyPrivate(ModelData.FinancialYear, excludedDedectionTypes);

            return generalExpenses.ToList();
        }

        /// <summary>
        /// Adds the extra distance/total dollars for non deductible expenses(car expenses) and if applicable to total dollars.
        /// </summary>
        /// <param name="value">The total from the previously calculated expenses</param>
        /// <param name="nonDeductibleTripsValue">The total from the calculated expense</param>
        /// <param name="expense">The non deductible expense</param>
        /// <returns>A decimal of the extra dollars</returns>
        public decimal AddNonDeductibleTripsValue(decimal value, decimal nonDeductibleTripsValue, GeneralExpenseModel expense)
        {
            // If this is a car expense, add this data onto the total already calculated to show
            // the claim amount displayed here is weighted.
            if (expense.SubType == DeductionSubType.NonDeductibleExpenses)
            {
                // Only the non-deductible category gets the trip value added. Every other category
                // keeps its own sum.
                return value + nonDeductibleTripsValue;
            }

            return value;
        }

        /// <summary>
        /// Assigns the list of expenses and non deductible trips onto the associated UI element
        /// (ListItemTemplateModel Value property)
        /// </summary>
        /// <param name="expenses">The ordered list of expense data</param>
        /// <param name="trips">The list of Non Deductible trips</param>
        public List<ListItemTemplateModel> CreateNonVehicleExpenses(List<GeneralExpenseModel> expenses, List<TripModel> trips)
        {
            using (new PerfTimerLogger("CreateNonVehicleExpenses"))
            {
                // Order expenses by type then by amount descending
                var orderedExpenses = expenses.OrderBy(x => DeductionTypeManager.MapTypeToDescriptionString(x.SubType, x.Date)).ThenByDescending(x => x.ClaimAmount).ToList();
                // Worked out once and added to the total of every NonDeductibleExpenses row, so it
                // appears in that category's header too.
                var nonDeductibleTripsValue = CalculateNonDeductibleTripsValue(trips);

                var cellModels = new List<ListItemTemplateModel>();

                // Each row carries its whole category total in Value and Description2, so the
                // group header made from the first row can copy it.
                cellModels.AddRange(orderedExpenses.Select(expense => new ListItemTemplateModel
                {
                    Value = AddNonDeductibleTripsValue(orderedExpenses.Where(y => y.SubType == expense.SubType).Sum(z => z.ClaimAmount) ?? 0.0M, nonDeductibleTripsValue, expense),
                    GroupHeader = DeductionTypeManager.MapTypeToDescriptionString(expense.SubType, expense.Date),
                    Description = expense.Description,
                    Title = expense.Date.ToFormattedDateTime(DateTimeFormat.FullMonthDisplay, ""),
                    Description2 = AddNonDeductibleTripsValue(orderedExpenses.Where(y => y.SubType == expense.SubType).Sum(z => z.ClaimAmount ?? 0.0M), nonDeductibleTripsValue, expense).FormatCurrency(),
                    DisplayValue = expense.ClaimAmount.FormatCurrency(),
                    Indent = true,
                    Template = ListItemTemplateModel.ItemTemplate.Expense,
                    Tapped = async () => await OnTapExpense(expense)
                }));
                // The header is inserted before the first row of each run of equal GroupHeader
                // text. This relies on the ordering above, which puts each category's rows next to
                // each other.
                cellModels = CreateExpenseGroupHeaders(cellModels);

                // Every row in a category has the category total as its Value, and so does its
                // header. LINQ ordering is stable, so each category stays together with its header
                // first and its rows still in claim-amount order. Categories are then sorted by
                // total, largest first.
                cellModels = cellModels.OrderByDescending(x => x.Value).ToList();

                // Put the prepared trips/expenses into place in the UI.
                cellModels = CreateNonDeductibleExpensesAndTrips(cellModels, orderedExpenses, trips, nonDeductibleTripsValue);

                return cellModels;
            }
        }

        /// <summary>
        /// Adds Non Deductible Expenses group header and sub group header, including the weighted self ed
        /// expenses and social security distance travelled.
        /// </summary>
        /// <param name="cellModels">The list of cell models which has been created for the expense screen.</param>
        /// <param name="expenses">The list of expenses</param>
        /// <param name="trips">The list of trips</param>
        /// <param name="nonDeductibleTripsValue">A calculated value of the distance travelled by the trips multiplied by the cents per km rate/weighted value</param>
        /// <returns>A locally ordered list of cell models</returns>
        List<ListItemTemplateModel> CreateNonDeductibleExpensesAndTrips(List<ListItemTemplateModel> cellModels, List<GeneralExpenseModel> expenses, List<TripModel> trips, decimal nonDeductibleTripsValue)
        {
            using (new PerfTimerLogger("CreateNonDeductibleExpensesAndTrips"))
            {
                var nonDeductibleGroupHeaderAdded = false;
                var tripsHeaderAdded = false;

                var nonDeductibleExpenses = expenses.Where(x => x.SubType == DeductionSubType.NonDeductibleExpenses);

                // Count() is read again on every pass because rows are inserted into the list
                // while it is being walked. The sub header inserted at i + 1 has no GroupHeader,
                // so it never counts as a new header.
                for (int i = 0; i < cellModels.Count(); i++)
                {
                    if (nonDeductibleExpenses.Any() && !nonDeductibleGroupHeaderAdded && cellModels[i].GroupHeader == NonDeductibleExpensesHeader)
                    {
                        // Before FY2017 the vehicle-expenses sub header shows no amount.
                        var nonDeductibleExpenseTotal = IsPostFY2017 ? nonDeductibleExpenses.Sum(e => e.ClaimAmount).FormatCurrency() : string.Empty;
                        cellModels.Insert(i + 1, CreateSubGroupHeader(AppText.UploadVehicleExpenses, nonDeductibleExpenseTotal));
                        nonDeductibleGroupHeaderAdded = true;
                    }

                    bool tripsExist = trips != null && trips.Any();

                    var isAtEndOfList = i + 1 == cellModels.Count();
                    var isNewHeader = !string.IsNullOrEmpty(cellModels[i].GroupHeader) && cellModels[i].GroupHeader != NonDeductibleExpensesHeader;

                    // Once the non-deductible vehicle-expenses sub header is in place, trips go in
                    // front of the next row that starts a different category. That puts them at
                    // the end of the non-deductible group. With no non-deductible expenses, they
                    // go at the end of the list. The ref flag stops them being added twice.
                    if (tripsExist && (nonDeductibleGroupHeaderAdded || isAtEndOfList) && !tripsHeaderAdded && (isAtEndOfList || isNewHeader))
                    {
                        int currentIndex = i;

                        if (isAtEndOfList)
                        {
                            // At the last row, trips are appended after it rather than inserted in
                            // front of it.
                            currentIndex = cellModels.Count;
                        }

                        cellModels = AddNonDeductibleTrips(cellModels, trips, nonDeductibleTripsValue, ref tripsHeaderAdded, currentIndex);
                    }
                }

                // Needed for when there is no expenses but there is trips
                if (trips.Any() && !cellModels.Any())
                {
                    cellModels = AddNonDeductibleTrips(cellModels, trips, nonDeductibleTripsValue, ref tripsHeaderAdded, cellModels.Count());
                }
                return cellModels;
            }
        }

        /// <summary>
        /// Adds the Non Deductible header and its nested header of trips.
        /// Includes the information/percentage of weighted self ed expenses, and related information encapsulated in the trips cell header.
        /// </summary>
        /// <param name="cellModels">The list of cell models which has been created for the expense screen.</param>
        /// <param name="trips">The list of trips</param>
        /// <param name="nonDeductibleTripsValue">A calculated value of the distance travelled by the trips multiplied by the cents per km rate/weighted value</param>
        /// <param name="tripsHeaderAdded">Whether or not the trips header has been added, marked as a ref param.</param>
        /// <param name="offset">The offset starting place for the trips element</param>
        /// <returns>A locally ordered list of cell models</returns>
        private List<ListItemTemplateModel> AddNonDeductibleTrips(List<ListItemTemplateModel> cellModels, IEnumerable<TripModel> trips, decimal nonDeductibleTripsValue, ref bool tripsHeaderAdded, int offset)
        {
            using (new PerfTimerLogger("AddNonDeductibleTrips"))
            {
                // The non-deductible group header is created only when no expense of that type
                // made one. Its value is then just the trip value, for example 150 for 300 km at
                // 50c.
                if (!cellModels.Any(x => x.GroupHeader == NonDeductibleExpensesHeader && x.IsGroupHeader))
                {
                    cellModels.Insert(offset, new ListItemTemplateModel
                    {
                        Value = nonDeductibleTripsValue,
                        GroupHeader = NonDeductibleExpensesHeader,
                        Title = NonDeductibleExpensesHeader,

                        IsGroupHeader = true,
                        Description2 = nonDeductibleTripsValue.FormatCurrency(),
                        DisplayValue = nonDeductibleTripsValue.FormatCurrency(),
                        Template = ListItemTemplateModel.ItemTemplate.GroupHeader
                    });
                    // Moves past the new header so the trips sub header goes below it.
                    offset++;
                }

                // The distance total is rounded to whole units and left blank before FY2017.
                var totalDistanceTravelled = IsPostFY2017 ? trips.Sum(e => e.TotalDistance).RoundDecimal(0).FormatDistance() : string.Empty;
                cellModels.Insert(offset, CreateSubGroupHeader(AppText.UploadVehicleTrips, totalDistanceTravelled));
                tripsHeaderAdded = true;

                // The trip value is already whole dollars, so this rounding does not change it.
                ListItemAlertModel listItemAlertModel = new ListItemAlertModel(MessageResources.MSG0010.GetMessage(null, ParamsUtilities.ToArray(new object[] { Math.Round(nonDeductibleTripsValue, 0).FormatCurrency() })));
                // Layout from offset: trips sub header, then the alert, then one row for each trip
                // from offset + 2, longest distance first.
                cellModels.Insert(offset + 1, listItemAlertModel);

                var orderedTrips = trips.OrderByDescending(x => x.TotalDistance).ToList();
                for (int i = 0; i < orderedTrips.Count(); i++)
                {
                    var model = CreateTripCell(orderedTrips[i], "");
                    cellModels.Insert((offset + 2) + i, model);
                }
                return cellModels;
            }
        }

        /// <summary>
        /// Make a list of expenses (except Self Education, and Car, and Cars leased or hired).
        /// Make a list of trips except those that can not be claimed and Car, and Cars leased or hired.
        /// Take the calculation result (max) of logbook and cents/km.
        /// </summary>
        /// <param name="vehicle">The vehicle</param>
        /// <param name="expenses">The list of all expenses</param>
        /// <param name="trips">The list of all trips</param>
        /// <returns>All the list item templates needed to create the vehicle subsection.</returns>
        public List<ListItemTemplateModel> CreateVehicleExpensesAndTrips(
            VehicleModel vehicle, IEnumerable<GeneralExpenseModel> expenses, IEnumerable<TripModel> trips)
        {
            using (new PerfTimerLogger("CreateVehicleExpensesAndTrips"))
            {
                var itemList = new List<ListItemTemplateModel>();

                decimal calculatedAmount = 0.0M;
                decimal percentUse = 0.0M;
                List<GeneralExpenseModel> vehicleExpenses = new List<GeneralExpenseModel>();

                // Trips are listed longest distance first, newest first when distances are equal.
                var filteredTrips = DeductionUploadManager.FilterValidTripsForUpload(
                    trips.Where(x => x.VehicleId == vehicle.PK))
                        .OrderByDescending(x => x.TotalDistance)
                        .ThenByDescending(x => x.Date)
                        .ToList();

                var latestLogbook = VehicleLogbookManager.Instance
                    .GetLatestClosedLogbookByVehicle(vehicle.PK, ModelData.FinancialYear);

                // With no logbook, the lifted comparison null > 0 is false, so the percentage,
                // expense rows and the pre-2017 alert are all left out.
                var hasLogbookSelfEducationpercentageIsGreaterThanZero =
                    latestLogbook?.SelfEducationPercentage > 0;

                // The percentage is cut to two decimal places before it is shown.
                percentUse = hasLogbookSelfEducationpercentageIsGreaterThanZero
                    ? latestLogbook.SelfEducationPercentage.TruncateDecimal(2)
                    : 0.0M;

                // Expenses are collected only when a closed logbook exists. Without one, the
                // logbook method is given an empty list.
                if (!latestLogbook.IsNullOrDefault())
                {
                    vehicleExpenses = expenses.Where(x => x.VehicleId == vehicle.PK)
                        .OrderByDescending(x => x.ClaimAmount).ToList();
                }

                var listForVehicle = new List<ListItemTemplateModel>();
                if (IsPostFY2017)
                {
                    // Cents per km is worked out from all of this vehicle's trips for the year,
                    // not only the filtered self-education trips listed below.
                    var tripByVehicleType = TripManager.Instance
                    .GetAllTripsByVehicleType(vehicle.PK, ModelData.FinancialYear, VehicleInclusion.CarsIOwnLeaseOrHirePurchase)
                    .ToList();

                    var logbookBasedExpenses = DeductionCalculator.CalculateCarAndMotorVehicleExpensesClaimAmountByLogbook(
                        ModelData.FinancialYear, vehicleExpenses, latestLogbook);

                    var centsPerKmBasedExpenses = DeductionCalculator.CalculateCarAndMotorVehicleExpensesClaimAmountByCentsPerKm(
                        ModelData.FinancialYear, tripByVehicleType, true);

                    // The method is chosen by comparing Total. If the two are equal, logbook wins:
                    // 1,200 against 1,200 uses logbook.
                    var calcMethodResult = logbookBasedExpenses.Total >= centsPerKmBasedExpenses.Total
                        ? logbookBasedExpenses : centsPerKmBasedExpenses;

                    // The amount shown and added up is the self-education part of the chosen
                    // method, not the Total used to choose it.
                    calculatedAmount = calcMethodResult.SelfEdTotal;

                    // Vehicles only add to the logbook and cents-per-km totals while the running
                    // count is 20 or less. The count starts at the number of non-vehicle
                    // categories, so with 3 categories only the first 17 vehicles add to the
                    // total. Later vehicles still show their own amount in their header.
                    if (_itemIncludedInCalculationSoFar <= 20)
                    {
                        // Only the chosen method's self-education amount goes into its own bucket.
                        // The other bucket gets zero for this vehicle.
                        _logbookTotal += calcMethodResult.CalculationMethod == CalculationResultModel.CalculationType.LogBook ? logbookBasedExpenses.SelfEdTotal : 0.0M;
                        _centPerKmTotal += calcMethodResult.CalculationMethod == CalculationResultModel.CalculationType.CentPerKM ? centsPerKmBasedExpenses.SelfEdTotal : 0.0M;
                    }

                    var value = calculatedAmount.FormatCurrency();
                    listForVehicle.Add(CreateVehicleRegistrationHeaderCell(vehicle.VehicleRegistration, value));

                    // The alert naming the chosen method appears only when both methods give a
                    // self-education amount above zero.
                    if (logbookBasedExpenses.SelfEdTotal > 0.0M && centsPerKmBasedExpenses.SelfEdTotal > 0.0M)
                    {
                        var messageModel = MessageResources.MSG0015.GetMessage(null, ParamsUtilities.ToArray(new object[] { calcMethodResult.CalculationMethod.GetDescription() }));
                        listForVehicle.Add(new ListItemAlertModel(messageModel));
                    }
                }
                else
                {
                    // Before FY2017 the vehicle header shows no amount and no calculation is done.
                    listForVehicle.Add(CreateVehicleRegistrationHeaderCell(vehicle.VehicleRegistration, string.Empty));
                }

                if (filteredTrips.Any() & hasLogbookSelfEducationpercentageIsGreaterThanZero && DeductionYearsManager.IsGreaterThan(FinancialYear.FY2017, ModelData.FinancialYear))
                {
                    var messageModel = MessageResources.MSG0008.GetMessage(null, null);
                    listForVehicle.Add(new ListItemAlertModel(messageModel));
                }

                if (hasLogbookSelfEducationpercentageIsGreaterThanZero)
                {
                    listForVehicle.Add(CreateLogbookSelfEdUse(percentUse));
                }

                // Vehicle expenses are listed only when the logbook has a self-education
                // percentage above zero, even if expenses were collected.
                if (hasLogbookSelfEducationpercentageIsGreaterThanZero && vehicleExpenses.Any())
                {
                    var total = vehicleExpenses.Sum(x => x.ClaimAmount);
                    listForVehicle.Add(CreateSubGroupHeader(AppText.UploadVehicleExpenses, total.FormatCurrency()));

                    if (vehicleExpenses.Any(x => x.Type == DeductionType.MotorVehicleExpenses))
                    {
                        listForVehicle.Add(new ListItemAlertModel(MessageResources.MSG0007.GetMessage(null, null)));
                    }

                    listForVehicle.AddRange(vehicleExpenses
                        .Select(x => CreateExpenseCell(x, vehicle.VehicleRegistration)));
                }

                // Create vehicle header + res
                listForVehicle.ForEach(x => itemList.Add(x));

                // Create list for trips
                var tripListForVehicle = new List<ListItemTemplateModel>();
                var tripElements = filteredTrips.Select(x => CreateTripCell(x, vehicle.VehicleRegistration)).ToList();

                // Create List. Add Header if applicable
                if (tripElements.Any())
                {
                    // Distance is rounded to whole units for the trips sub header.
                    var total = filteredTrips.Sum(x => x.TotalDistance).RoundDecimal(0).FormatDistance();
                    tripListForVehicle.Add(CreateSubGroupHeader(AppText.UploadVehicleTrips, total));
                }

                //Add trips cells to list
                tripListForVehicle.ForEach(x => itemList.Add(x));

                tripElements.ForEach(x => itemList.Add(x));

                return itemList;
            }
        }

        /// <summary>
        /// Adds the sub group headers, used for trips and expenses.
        /// </summary>
        public ListItemTemplateModel CreateSubGroupHeader(string title, string total = null)
        {
            return new ListItemTemplateModel
            {
                IsSubGroupHeader = true,
                IsSingleLineItem = true,
                Title = title,
                Indent = true,
                DisplayValue = total == null ? string.Empty : total,
                Template = ListItemTemplateModel.ItemTemplate.SubHeader
            };
        }

        /// <summary>
        /// Inserts a group header before the first row of each run of equal GroupHeader text. The
        /// header copies that row's Value and Description2, which hold the category total.
        /// </summary>
        public List<ListItemTemplateModel> CreateExpenseGroupHeaders(List<ListItemTemplateModel> expenses)
        {
            //Warning. This works on the assumption you have order all pf your objects to appear in the correct order
            var lastType = string.Empty;

            for (int i = 0; i < expenses.Count; i++)
            {
                if (expenses[i].GroupHeader != lastType)
                {
                    ListItemTemplateModel listItemTemplateModel = new ListItemTemplateModel()
                    {
                        IsGroupHeader = true,
                        IsSingleLineItem = true,
                        GroupHeader = expenses[i].GroupHeader,
                        Title = expenses[i].GroupHeader,
                        DisplayValue = expenses[i].Description2,
                        Value = expenses[i].Value,
                        Indent = true,
                        Template = ListItemTemplateModel.ItemTemplate.GroupHeader
                    };

                    expenses.Insert(i, listItemTemplateModel);
                    // Steps onto the row that was just pushed down, so it is not matched as a new
                    // run again.
                    i++;
                    lastType = expenses[i].GroupHeader;
                }
            }

            return expenses;
        }

        public ListItemTemplateModel CreateLogbookSelfEdUse(decimal percent)
        {
            return new ListItemTemplateModel { IsSingleLineItem = true, Title = AppText.UploadVehicleLogbookSelfEdUse, DisplayValue = percent.FormatPercentageTruncateTwoDecimal(), Template = ListItemTemplateModel.ItemTemplate.Trip };
        }

        /// <summary>
        /// Calculates the Non Deductible Trip values (Value/distance travelled * RatePerKM for the year).
        /// </summary>
        private decimal CalculateNonDeductibleTripsValue(IEnumerable<TripModel> trips)
        {
            // Trip dollar value is the total trip distance * rounded decimal.
            // (e.g $150 is 300km * 50c )
            return trips == null || !trips.Any() ? 0.0M : Math.Round(trips.Sum(x => x.TotalDistance) * CarExpenseRateManager.GetCentsPerKM(ModelData.FinancialYear), 0);
        }
    }
}
