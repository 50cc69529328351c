namespace PRIBEZA.App.Models.Accessibility
{
    /// <summary>
    /// Marks text, such as a business number, whose characters are read one at a time.
    /// </summary>
    public class SpelloutDigitSettingsItem
    {
    }
}
