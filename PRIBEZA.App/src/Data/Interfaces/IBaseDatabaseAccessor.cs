/*
 * Declares the shared contract for SQLite table accessors over a row type T keyed by a struct
 * TKey. It covers per-row and bulk writes, reads, queries and explicit transactions. Row types
 * must implement IBaseDatabaseTable and have a parameterless constructor.
 */
using System;
using System.Collections.Generic;
using SQLite;

namespace PRIBEZA.App.Data.Interfaces
{
    public interface IBaseDatabaseAccessor<T, TKey>
        where T : IBaseDatabaseTable<TKey>, new()
        where TKey : struct
    {
        int CountAllRows();

        void DeleteAllRows();

        int DeleteSingleRow(TKey primaryKey);

        void Dispose();

        TKey InsertOrUpdate(T item);

        List<T> InsertOrUpdate(List<T> items);

        List<T> InsertOrReplace(List<T> items);

        IEnumerable<T> SelectAllRows();

        T SelectFirstRow();

        T SelectSingleRow(TKey primaryKey);

        void GetFinancialYearDateRange(int financialYear, out DateTime startDate, out DateTime endDate);

        IEnumerable<T> QueryTable();

        IEnumerable<T> QueryTableDeferred();

        void BeginTransaction();
        void CommitTransaction();
        void RollbackTransaction();
    }

    /// <summary>
    /// Row types expose PK, declared as an auto-incrementing, unique primary key stored in the _id
    /// column.
    /// </summary>
    public interface IBaseDatabaseTable<T>
        where T : struct
    {
        [PrimaryKey]
        [AutoIncrement]
        [Column("_id")]
        [Unique]
        T PK { get; set; }
    }
}
