/*
 * Builds the list of vehicles to show for the logbooks, trips and expenses in a request, in two
 * forms: one ranked by claim weight and one in plain collation order. Both methods resolve vehicle
 * ids against the full vehicle set from VehicleManager and drop empty or unknown ids. They then
 * split vehicles into fixed groups: vehicles with a logbook, vehicles with trips but no logbook,
 * and, for sole traders only, expense-only vehicles that are not claimable. The groups are
 * appended in that order in both methods, so a logbook vehicle comes before any trip-only vehicle
 * whatever the amounts.
 */
using System.Collections.Generic;
using System.Linq;
using PRIBEZA.App.Extensions;
using PRIBEZA.App.Managers.Deductions;
using PRIBEZA.App.Models.Deductions;
using PRIBEZA.App.Services.Interfaces;

using GeneralExpense = PRIBEZA.App.Models.Deductions.GeneralExpenseModel;
using Vehicle = PRIBEZA.App.Models.Deductions.VehicleModel;
using VehicleLogbook = PRIBEZA.App.Models.Deductions.VehicleLogbookModel;

using static PRIBEZA.App.Models.Deductions.TripModel;

namespace PRIBEZA.App.Services.Implementations
{
    public class VehicleService : IVehicleService
    {
        /// <summary>
        /// The logbook group is split three ways by what each vehicle can be ranked on: its expense
        /// total, then its trip distance, then its logbook percentage. Each subgroup is sorted
        /// descending by its key, and the earlier VehicleAddedDate comes first on ties.
        /// </summary>
        public VehicleServiceResponseModel GetOrderedCollatedVehicles(VehicleServiceRequestModel request)
        {
            var result = new VehicleServiceResponseModel();
            // Keyed by PK so each id is resolved with one lookup. The ContainsKey filters below
            // mean later indexer calls always find an entry. ToDictionary throws if two vehicles
            // share a PK.
            var allVehicles = VehicleManager.Instance.GetAllVehicles().ToDictionary(x => x.PK);
            var isSoleTraderTrips = request.TripType == TripUseType.SoleTrader;
            // These are lazy LINQ queries, so they are re-evaluated on every enumeration, Contains
            // and Except below. Distinct keeps the order in which ids are first seen.
            var vehiclesWithLogbook = request.Logbooks.Select(a => a.VehicleID).Distinct().Where(x => x.HasNonEmptyValue() && allVehicles.ContainsKey(x.Value));
            var vehiclesWithTrips = request.Trips.Select(a => a.VehicleId).Distinct().Where(x => x.HasNonEmptyValue() && allVehicles.ContainsKey(x.Value));
            var vehiclesWithExpenses = request.Expenses.Select(a => a.VehicleId).Distinct().Where(x => x.HasNonEmptyValue() && allVehicles.ContainsKey(x.Value));

            // Shared by the loop and the sole-trader block, and assigned before every read, so no
            // earlier vehicle's total carries over.
            decimal totalValue = 0.0m;
            List<KeyValuePair<decimal, Vehicle>> carsIOwnWithLogbook = new List<KeyValuePair<decimal, Vehicle>>();
            List<KeyValuePair<decimal, Vehicle>> carsIOwnWithTripsOnly = new List<KeyValuePair<decimal, Vehicle>>();
            List<KeyValuePair<decimal, Vehicle>> carsIOwnWithLogbookOnly = new List<KeyValuePair<decimal, Vehicle>>();

            foreach (var vehicleId in vehiclesWithLogbook)
            {
                if (vehicleId.HasNonEmptyValue())
                {
                    // Sole traders are ranked on GST-adjusted amounts using the request's
                    // registration flags and dates. Other trip types use the raw ClaimAmount, with
                    // null counted as zero.
                    if (request.TripType == TripUseType.SoleTrader)
                    {
                        totalValue = request.Expenses
                            .Where(a => a.VehicleId == vehicleId)
                            .Sum(a => a.GstAdjustedClaimAmount(
                                request.RegisteredForGst,
                                request.RegisteredForGstWholeYear,
                                request.GSTRegisteredDates));
                    }
                    else
                    {
                        totalValue = request.Expenses
                            .Where(a => a.VehicleId == vehicleId)
                            .Sum(a => a.ClaimAmount ?? 0);
                    }

                    // Only a positive expense total ranks by money: for example, expenses of 300
                    // and 200 give key 500. A zero or negative total falls through to trips, then
                    // to the logbook percentage.
                    if (totalValue > decimal.Zero)
                    {
                        carsIOwnWithLogbook.Add(new KeyValuePair<decimal, Vehicle>(totalValue, allVehicles[vehicleId.Value]));
                    }
                    else if (vehiclesWithTrips.Contains(vehicleId))
                    {
                        // The key is summed distance, so trips of 120 and 80 give 200. Distance
                        // keys are never compared with money keys, because each subgroup is sorted
                        // separately.
                        var totalTrips = request.Trips.Where(a => a.VehicleId == vehicleId).Sum(a => a.TotalDistance);
                        carsIOwnWithTripsOnly.Add(new KeyValuePair<decimal, Vehicle>(totalTrips, allVehicles[vehicleId.Value]));
                    }
                    else
                    {
                        // The field depends on trip type: business use for sole traders, work use
                        // for public officers, and self-education for any other type. If a vehicle
                        // has several logbooks, only the first in request order is read.
                        decimal percentage = 0.0m;

                        if (request.TripType == TripUseType.SoleTrader)
                        {
                            percentage = request.Logbooks
                                .Where(v => v.VehicleID == vehicleId)
                                .Select(v => v.BusinessPercentage)
                                .FirstOrDefault();
                        }
                        else if (request.TripType == TripUseType.PublicOfficer)
                        {
                            percentage = request.Logbooks
                                .Where(v => v.VehicleID == vehicleId)
                                .Select(v => v.WorkUsePercentage)
                                .FirstOrDefault();
                        }
                        else
                        {
                            percentage = request.Logbooks
                                .Where(v => v.VehicleID == vehicleId)
                                .Select(v => v.SelfEducationPercentage)
                                .FirstOrDefault();
                        }

                        carsIOwnWithLogbookOnly.Add(new KeyValuePair<decimal, Vehicle>(percentage, allVehicles[vehicleId.Value]));
                    }
                }
            }

            List<KeyValuePair<decimal, Vehicle>> carsIOwnWithoutLogbook = new List<KeyValuePair<decimal, Vehicle>>();
            // Vehicles with trips but no logbook are ranked by total distance. Except also removes
            // any repeated ids.
            vehiclesWithTrips.Except(vehiclesWithLogbook).ForEach(x =>
            {
                var totalTrips = request.Trips.Where(a => a.VehicleId == x).Sum(a => a.TotalDistance);
                carsIOwnWithoutLogbook.Add(new KeyValuePair<decimal, Vehicle>(totalTrips, allVehicles[x.Value]));
            });

            List<KeyValuePair<decimal, Vehicle>> otherVehicles = new List<KeyValuePair<decimal, Vehicle>>();
            if (isSoleTraderTrips)
            {
                // Sole traders only: vehicles that appear only in expenses, ranked by GST-adjusted
                // total. Claimable ones are left out of the result entirely.
                vehiclesWithExpenses.Except(vehiclesWithTrips).Except(vehiclesWithLogbook).ForEach(x =>
                {
                    var vehicle = allVehicles[x.Value];
                    if (!vehicle.IsClaimableVehicle())
                    {
                        totalValue = request.Expenses.Where(a => a.VehicleId == x)
                            .Sum(a => a.GstAdjustedClaimAmount(
                                request.RegisteredForGst,
                                request.RegisteredForGstWholeYear,
                                request.GSTRegisteredDates));
                        otherVehicles.Add(new KeyValuePair<decimal, Vehicle>(totalValue, vehicle));
                    }
                });
            }

            var vehicles = new List<Vehicle>();
            // Each subgroup is sorted on its own key and appended in a fixed order, so a vehicle's
            // position across subgroups depends only on its group.
            vehicles.AddRange(carsIOwnWithLogbook.OrderByDescending(x => x.Key).ThenBy(x => x.Value.VehicleAddedDate).Select(x => x.Value));
            vehicles.AddRange(carsIOwnWithTripsOnly.OrderByDescending(x => x.Key).ThenBy(x => x.Value.VehicleAddedDate).Select(x => x.Value));
            vehicles.AddRange(carsIOwnWithLogbookOnly.OrderByDescending(x => x.Key).ThenBy(x => x.Value.VehicleAddedDate).Select(x => x.Value));
            vehicles.AddRange(carsIOwnWithoutLogbook.OrderByDescending(x => x.Key).ThenBy(x => x.Value.VehicleAddedDate).Select(x => x.Value));
            // This group has no date tiebreak. OrderByDescending is stable, so equal totals keep
            // their discovery order.
            vehicles.AddRange(otherVehicles.OrderByDescending(x => x.Key).Select(x => x.Value));
            result.Vehicles = vehicles;
            return result;
        }

        // Sole Trader flow is the same as Individual, except they have additional vehicle that cannot be claimed listed at the bottom.
        public VehicleServiceResponseModel GetCollatedVehicles(VehicleServiceRequestModel request)
        {
            var result = new VehicleServiceResponseModel();
            var isSoleTraderTrips = request.TripType == TripUseType.SoleTrader;
            // Uses the same id filtering as the ordered method. No amounts are computed here, so
            // vehicles keep the order in which their ids first appear.
            var allVehicles = VehicleManager.Instance.GetAllVehicles().ToDictionary(x => x.PK);

            var vehiclesWithLogbook = request.Logbooks.Select(a => a.VehicleID).Distinct().Where(x => x.HasNonEmptyValue() && allVehicles.ContainsKey(x.Value));
            var vehiclesWithTrips = request.Trips.Select(a => a.VehicleId).Distinct().Where(x => x.HasNonEmptyValue() && allVehicles.ContainsKey(x.Value));
            var vehiclesWithExpenses = request.Expenses.Select(a => a.VehicleId).Distinct().Where(x => x.HasNonEmptyValue() && allVehicles.ContainsKey(x.Value));

            List<Vehicle> carsIOwnWithLogbook = new List<Vehicle>();
            // Every logbook vehicle goes here whatever its expenses or trips, unlike the three-way
            // split in the ordered method.
            vehiclesWithLogbook.ForEach(x => carsIOwnWithLogbook.Add(allVehicles[x.Value]));

            List<Vehicle> carsIOwnWithoutLogbook = new List<Vehicle>();
            vehiclesWithTrips.Except(vehiclesWithLogbook).ForEach(x => carsIOwnWithoutLogbook.Add(allVehicles[x.Value]));

            List<Vehicle> otherVehicles = new List<Vehicle>();
            if (isSoleTraderTrips)
            {
                // Unlike the ordered method, these vehicles are not sorted. Claimable expense-only
                // vehicles are omitted.
                vehiclesWithExpenses.Except(vehiclesWithTrips).Except(vehiclesWithLogbook).ForEach(x =>
                {
                    var vehicle = allVehicles[x.Value];
                    if (!vehicle.IsClaimableVehicle())
                    {
                        otherVehicles.Add(vehicle);
                    }
                });
            }

            var vehicles = new List<Vehicle>();
            vehicles.AddRange(carsIOwnWithLogbook);
            vehicles.AddRange(carsIOwnWithoutLogbook);
            vehicles.AddRange(otherVehicles);
            result.Vehicles = vehicles;
            return result;
        }
    }
}
