/*
 * Names three text attributes as enum values: underline, bold and italic.
 */
using Newtonsoft.Json;

namespace PRIBEZA.App.Models.Services
{
    public enum Attributes
    {
        Underline,
        Bold,
        Italic
    }
}
