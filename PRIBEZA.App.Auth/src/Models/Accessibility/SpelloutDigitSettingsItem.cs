namespace PRIBEZA.App.Auth.Models.Accessibility
{
    /// <summary>
    /// Numbers longer than DigitCountBeforeSpellout are read digit by digit.
    /// </summary>
    internal class SpelloutDigitSettingsItem
    {
        internal int DigitCountBeforeSpellout { get; set; }
    }
}
