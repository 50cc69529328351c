/*
 * Lists the kinds of value, such as currency, postcode, acronym or ABN, that a text-to-speech
 * format can be chosen for.
 */
namespace PRIBEZA.App.Common
{
    public enum TextToSpeechFormat
    {
        Default,
        Currency,
        Distance,
        States,
        PostCode,
        AcronymSimple,
        AcronymShortDescription,
        AcronymLongDescription,
        ABN,
        Percentage,
        VehicleRego
    }
}
