/*
 * Record change kinds; Unknown is 0, so an unset value reads as Unknown.
 */
namespace PRIBEZA.App.Models.Messages
{
    public enum RecordChangeType
    {
        Unknown,
        Create, 
        Delete,
        Update
    }
}
