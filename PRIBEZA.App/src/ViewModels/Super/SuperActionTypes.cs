namespace PRIBEZA.App.ViewModels.Super
{
    /// <summary>
    /// Member names double as the action codes, so renaming changes ToString().
    /// </summary>
    public enum SuperActionTypes
    {
        M_TFR_SUPER, //Transfer Super
        M_WDRW_PRIBEZA_HELD,
        M_CC_ELCT, // New Choice Disposal
        M_NCC_ELCT, //Non-Choice Disposal
        M_D293_ELCT, //Division 293 - Yes
        M_D293_DEF_ELCT, //Division 293 - Request to defer
        M_TFR_BAL_ELCT//Balance transfer request
    }
}
