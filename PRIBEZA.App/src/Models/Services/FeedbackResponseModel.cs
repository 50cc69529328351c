/*
 * Empty class: deserializing a response into it keeps no fields.
 */
namespace PRIBEZA.App.Models.Services
{
    public class FeedbackResponseModel
    {
    }
}
