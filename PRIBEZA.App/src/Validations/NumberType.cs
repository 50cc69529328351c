/*
 * Number input kinds; Integer is zero, so it is the default.
 */
namespace PRIBEZA.App.Validations
{
    public enum NumberType
    {
        Integer,
        Decimal,
        AlphaNumeric
    }
}
