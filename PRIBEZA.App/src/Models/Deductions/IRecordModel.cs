using System;
using PRIBEZA.App.Data.Interfaces;

namespace PRIBEZA.App.Models.Deductions
{
    /// <summary>
    /// A row of the user's records: its key, and when it was created and last changed.
    /// </summary>
    public interface IRecordModel : IBaseDatabaseTable<Guid>
    {
        DateTime CreatedDate { get; set; }

        DateTime LastModified { get; set; }
    }
}
