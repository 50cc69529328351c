/*
 * Completion filter: all records, only complete ones, or only incomplete ones.
 */
namespace PRIBEZA.App.Data.Interfaces
{
    public enum CompletionInclusion
    {
        All,
        Complete,
        Incomplete
    }
}
