using System;
using PRIBEZA.App.Managers.Deductions.Upload;

namespace PRIBEZA.App.Utilities
{
    /// <summary>
    /// What an upload to the tax return means for a record afterwards.
    /// </summary>
    public static class DeductionsUploadUtilities
    {
        /// <summary>
        /// True when the trip was part of an upload, so it can no longer be edited.
        /// </summary>
        public static bool IsTripLocked(Guid tripId)
        {
            return DeductionsUploadRecordManager.Instance.RetrieveUploadRecordForTrip(tripId) != null;
        }

        /// <summary>
        /// True when the trip was uploaded while still incomplete.
        /// </summary>
        public static bool WasTripIncompleteAtUpload(Guid tripId)
        {
            return DeductionsUploadRecordManager.Instance.RetrieveUploadRecordForTrip(tripId)?.WasIncompleteAtUpload == true;
        }
    }
}
