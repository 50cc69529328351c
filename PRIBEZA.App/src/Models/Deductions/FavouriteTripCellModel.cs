using System;
using System.Windows.Input;

namespace PRIBEZA.App.Models.Deductions
{
    /// <summary>
    /// One favourite trip in the favourites list, with the commands its row runs.
    /// </summary>
    public class FavouriteTripCellModel
    {
        public FavouriteTripCellModel(TripModel modelData)
        {
            ModelData = modelData;
        }

        public TripModel ModelData { get; }

        public Guid Id => ModelData.PK;

        /// <summary>
        /// The row's text: the trip's description and its two ends.
        /// </summary>
        public string Title => ModelData.Description;

        public string Description => $"{ModelData.StartLocation} to {ModelData.EndLocation}";

        public ICommand DeleteCommand { get; set; }

        public ICommand TappedCommand { get; set; }
    }
}
