/*
 * Accessor for client type rows keyed by int, adding a lookup by id and a listing of all types.
 */
using PRIBEZA.App.Models.Deductions;
using System.Collections.Generic;

namespace PRIBEZA.App.Data.Interfaces
{
    public interface IClientTypeDatabase : IBaseDatabaseAccessor<ClientTypeModel, int>
    {
        ClientTypeModel GetClientType(int id);

        IEnumerable<ClientTypeModel> GetClientTypes();
    }
}
