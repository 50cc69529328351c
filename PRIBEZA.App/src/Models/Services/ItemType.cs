using System.Runtime.Serialization;
using Newtonsoft.Json;

namespace PRIBEZA.App.Models.Services
{
    /// <summary>
    /// The EnumMember strings apply only where a converter that honours them is used, since this
    /// enum carries no converter attribute of its own. With StringEnumConverter, OrderedList is
    /// written as "Ordered list" and Title as "Page title", not "Title". UnknownItemType is 0, so
    /// an unset or unmatched value falls to it. The nesting rules in the summaries are not enforced
    /// by the type; whatever builds or renders the content must keep them.
    /// </summary>
    public enum ItemType
    {
        /// <summary>
        /// Default value for the enum type
        /// </summary>
        [EnumMember(Value = "Unknown item type")]
        UnknownItemType,

        /// <summary>
        /// Displays any words or phrase that does not fit the Title, Message or AlertMessage hierarchy provided.
        /// Frequently used for definitions as part of a View
        /// </summary>
        [EnumMember(Value = "Label")]
        Label,

        /// <summary>
        /// The Title of the HVD Help View should correspond to the screen title
        /// </summary>
        [EnumMember(Value = "Page title")]
        Title,

        /// <summary>
        /// Displays container of mixed ItemTypes, more commonly for headings but not always. 
        /// For ease of use, text only sections and headings are an ItemType View. 
        /// The nesting of alerts for information, success, warning and error are within a View itemType.
        /// </summary>
        [EnumMember(Value = "View")]
        View,

        /// <summary>
        /// Provided for use as an ordered list structure only. 
        /// These lists are indented, have a list number and have either a specific blank line above or below the entire list, not each entry.
        /// </summary>
        [EnumMember(Value = "Ordered list")]
        OrderedList,

        /// <summary>
        /// Provided for use as an unordered list structure only. 
        /// These lists are indented, have bullet points and have either a specific blank line above or below the entire list, 
        /// not each entry.
        /// </summary>
        [EnumMember(Value = "Unordered list")]
        UnorderedList,

        /// <summary>
        /// Provided to be nested only within Ordered or Unordered lists and is numbered or bulleted as appropriate. 
        /// A list item must not be nested within another list item.
        /// </summary>
        [EnumMember(Value = "List item")]
        ListItem,

        /// <summary>
        /// Provided to be used within a View itemType only. 
        /// When used with a Feature or part of the UDF, the displayed alert box is blue.
        /// </summary>
        [EnumMember(Value = "Information alert")]
        InformationAlert,

        /// <summary>
        /// Provided to be used within a `View` itemType only. 
        /// Typically used in the feature to show success. When used with a Feature or part of the User Defined File, the displayed alert box is green.
        /// </summary>
        [EnumMember(Value = "Success alert")]
        SuccessAlert,

        /// <summary>
        /// Provided to be used within a `View` itemType only. 
        /// Typically used in the feature to show warning. When used with a Feature or part of the User Defined File, 
        /// the displayed alert box is amber.
        /// </summary>
        [EnumMember(Value = "Warning alert")]
        WarningAlert,

        /// <summary>
        /// Provided to be used within a `View` itemType only. 
        /// Typically used in the feature to show error. When used with a Feature or part of the User Defined File, 
        /// the displayed alert box is red.
        /// </summary>
        [EnumMember(Value = "Error alert")]
        ErrorAlert
    }
}
