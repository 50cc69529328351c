using System;

namespace PRIBEZA.App.Auth.Attributes
{
    /// <summary>
    /// Gives an enum member the string value it stands for.
    /// </summary>
    internal class ValueAttribute : Attribute
    {
        #region Constructor
        internal ValueAttribute(string value)
        {
            Value = value;
        }
        #endregion

        #region Properties
        internal string Value { get; set; }
        #endregion
    }
}
