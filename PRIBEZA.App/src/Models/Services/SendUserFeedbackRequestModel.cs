/*
 * JSON body for sending user feedback: a feedback type, an optional satisfaction rating, three
 * free-text descriptions, and app version, OS version and installation ID strings. The rating is
 * nullable, so it can go out as null.
 */
using Newtonsoft.Json;

namespace PRIBEZA.App.Models.Services
{
    public class SendUserFeedbackRequestModel
    {
        [JsonProperty("userFeedbackTypeText")]
        public string UserFeedbackTypeText { get; set; }
        
        [JsonProperty("userSatisfactionRatingNumber")]
        public int? UserSatisfactionRatingNumber { get; set; }

        [JsonProperty("descriptionTextOne")]
        public string DescriptionTextOne { get; set; }

        [JsonProperty("descriptionTextTwo")]
        public string DescriptionTextTwo { get; set; }

        [JsonProperty("descriptionTextThree")]
        public string DescriptionTextThree { get; set; }

        [JsonProperty("mobileAppVersionNumber")]
        public string MobileAppVersionNumber { get; set; }

        [JsonProperty("mobileAppOperatingSystemVersionNumber")]
        public string MobileAppOperatingSystemVersionNumber { get; set; }

        [JsonProperty("mobileAppInstallationID")]
        public string MobileAppInstallationID { get; set; }
    }
}
