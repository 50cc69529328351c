/*
 * Three outcomes of an address prediction request: OK, NotFound and Failed.
 */
namespace PRIBEZA.App.Models
{
    public enum AddressPredictionsStatus
    {
        OK,
        NotFound,
        Failed
    }
}
