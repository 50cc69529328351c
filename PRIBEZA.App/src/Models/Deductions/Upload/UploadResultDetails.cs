using System.Collections.Generic;
using PRIBEZA.App.Models.Services;

namespace PRIBEZA.App.Models.Deductions.Upload
{
    /// <summary>
    /// The outcome of an eligibility check or an upload, and the messages the tax office sent.
    /// </summary>
    public class UploadResultDetails
    {
        public MDUploadResultDisplayType ResultType { get; set; }

        public List<ProcessMessageModel> Messages { get; set; } = new List<ProcessMessageModel>();
    }
}
