using System;
using System.Collections.Generic;
using System.Linq;
using PRIBEZA.App.Common;
using PRIBEZA.App.Data.Interfaces;
using PRIBEZA.App.Extensions;
using PRIBEZA.App.Models;
using PRIBEZA.App.Models.Deductions;
using PRIBEZA.App.Utilities;
using SQLite;

namespace PRIBEZA.App.Data
{
    /// <summary>
    /// Reads and writes one table of the user or app database, and builds the SQL criteria the
    /// database classes share. Dates are held as ticks, so criteria compare against ticks.
    /// </summary>
    public abstract class BaseDatabaseAccessor<T, TKey> : IBaseDatabaseAccessor<T, TKey>
        where T : IBaseDatabaseTable<TKey>, new()
        where TKey : struct
    {
        /// <summary>
        /// Serialises the work of the database classes of one table.
        /// </summary>
        protected static readonly object locker = new object();

        private readonly SQLiteConnection _database;
        private readonly SQLiteDatabaseType _databaseType;

        /// <summary>
        /// Uses the shared connection of the given database, looked up on every call so a reset
        /// connection is picked up.
        /// </summary>
        protected BaseDatabaseAccessor(SQLiteDatabaseType databaseType)
        {
            _databaseType = databaseType;
        }

        /// <summary>
        /// Uses the given connection for the base operations.
        /// </summary>
        protected BaseDatabaseAccessor(SQLiteConnection database, SQLiteDatabaseType databaseType)
        {
            _database = database;
            _databaseType = databaseType;
        }

        /// <summary>
        /// The connection the base operations use.
        /// </summary>
        protected SQLiteConnection Database => _database ??
            (_databaseType == SQLiteDatabaseType.AppDataDatabase ? DbAccessor.GetAppDatabaseConnection() : DbAccessor.GetUserDatabaseConnection());

        #region Table operations

        public int CountAllRows()
        {
            lock (locker)
            {
                return Database.Table<T>().Count();
            }
        }

        public void DeleteAllRows()
        {
            lock (locker)
            {
                Database.DeleteAll<T>();
            }
        }

        public int DeleteSingleRow(TKey primaryKey)
        {
            lock (locker)
            {
                return Database.Delete<T>(primaryKey);
            }
        }

        /// <summary>
        /// The connections are shared, so there is nothing of this accessor's own to release.
        /// </summary>
        public void Dispose()
        {
        }

        /// <summary>
        /// Updates the row with the item's key when there is one, otherwise inserts it (a Guid key
        /// left empty is given a new value). Returns the item's key.
        /// </summary>
        public virtual TKey InsertOrUpdate(T item)
        {
            lock (locker)
            {
                if (!EqualityComparer<TKey>.Default.Equals(item.PK, default(TKey)) && Database.Find<T>(item.PK) != null)
                {
                    Database.Update(item);
                }
                else
                {
                    Database.Insert(item);
                }
                return item.PK;
            }
        }

        public List<T> InsertOrUpdate(List<T> items)
        {
            foreach (var item in items)
            {
                InsertOrUpdate(item);
            }
            return items;
        }

        public List<T> InsertOrReplace(List<T> items)
        {
            lock (locker)
            {
                foreach (var item in items)
                {
                    Database.InsertOrReplace(item);
                }
                return items;
            }
        }

        public IEnumerable<T> SelectAllRows()
        {
            lock (locker)
            {
                return Database.Table<T>().ToList();
            }
        }

        public T SelectFirstRow()
        {
            lock (locker)
            {
                return Database.Table<T>().FirstOrDefault();
            }
        }

        /// <summary>
        /// Returns the row with the key, or null when there is none.
        /// </summary>
        public T SelectSingleRow(TKey primaryKey)
        {
            lock (locker)
            {
                return Database.Find<T>(primaryKey);
            }
        }

        public void GetFinancialYearDateRange(int financialYear, out DateTime startDate, out DateTime endDate)
        {
            startDate = financialYear.GetStartOfFinancialYearDateTime();
            endDate = financialYear.GetEndOfFinancialYearDateTime();
        }

        public IEnumerable<T> QueryTable()
        {
            lock (locker)
            {
                return Database.Table<T>().ToList();
            }
        }

        /// <summary>
        /// Rows are read as the result is enumerated.
        /// </summary>
        public IEnumerable<T> QueryTableDeferred()
        {
            return Database.Table<T>();
        }

        public void BeginTransaction()
        {
            Database.BeginTransaction();
        }

        public void CommitTransaction()
        {
            Database.Commit();
        }

        public void RollbackTransaction()
        {
            Database.Rollback();
        }

        #endregion

        #region SQL helpers

        protected TResult ExecuteScalar<TResult>(string sql, params object[] args)
        {
            lock (locker)
            {
                return Database.ExecuteScalar<TResult>(sql, args);
            }
        }

        /// <summary>
        /// The financial year (1 July to 30 June) that a ticks date column falls in, as SQL.
        /// </summary>
        protected static string GetFinancialYearSql(string dateColumnName)
        {
            var date = $"{dateColumnName}/10000000 - 62135596800, 'unixepoch'";
            return $"(CAST(strftime('%Y', {date}) AS INTEGER) + (CAST(strftime('%m', {date}) AS INTEGER) >= 7))";
        }

        /// <summary>
        /// Dates in the given financial year; a financial year of 0 matches every date.
        /// </summary>
        protected static string GetFinancialYearSqlCriterion(string dateColumnName, int financialYear)
        {
            if (financialYear == 0) return " (1=1) ";

            var startDate = financialYear.GetStartOfFinancialYearDateTime();
            var endDate = financialYear.GetEndOfFinancialYearDateTime();
            return $" {dateColumnName} BETWEEN {startDate.Ticks} AND {endDate.Ticks} ";
        }

        /// <summary>
        /// Selects each distinct financial year of the table's dates as Value. It ends with the
        /// table name, so a WHERE clause can be appended.
        /// </summary>
        protected static string GetFinancialYearsSql(string dateColumnName, string tableName)
        {
            return $"SELECT DISTINCT {GetFinancialYearSql(dateColumnName)} AS Value FROM {tableName}";
        }

        /// <summary>
        /// The financial years holding rows, latest first, with the current financial year added
        /// when asked for.
        /// </summary>
        protected IEnumerable<int> GetFinancialYears(string dateColumnName, string tableName, bool addCurrentFinancialYear)
        {
            List<int> years;
            lock (locker)
            {
                years = Database.Query<QueryResult<int>>(GetFinancialYearsSql(dateColumnName, tableName))
                    .Select(x => x.Value)
                    .Where(x => x > 0)
                    .ToList();
            }

            if (addCurrentFinancialYear)
            {
                years.Add(DateUtilities.DateTime.Now.FinancialYear());
            }

            return years.Distinct().OrderByDescending(x => x).ToList();
        }

        /// <summary>
        /// The latest financial year holding rows, or 0 when the table is empty.
        /// </summary>
        protected int GetLastFinancialYear(string dateColumnName, string tableName)
        {
            return ExecuteScalar<int>($"SELECT MAX({GetFinancialYearSql(dateColumnName)}) FROM {tableName}");
        }

        /// <summary>
        /// Rows of a joined VehicleModel that are (or are not) cars the user owns, leases or
        /// hire-purchases.
        /// </summary>
        protected static string GetVehicleInclusionSqlCriterion(VehicleInclusion vehicleInclusion)
        {
            var ownedCar = $"(COALESCE({nameof(VehicleModel)}.{nameof(VehicleModel.VehicleOwnership)}, 0) = {(int)VehicleOwnership.OwnLeaseOrHirePurchase} " +
                           $"AND COALESCE({nameof(VehicleModel)}.{nameof(VehicleModel.VehicleCapacity)}, 0) = {(int)VehicleCapacity.Car})";

            return vehicleInclusion == VehicleInclusion.CarsIOwnLeaseOrHirePurchase ? $" {ownedCar} " : $" NOT {ownedCar} ";
        }

        /// <summary>
        /// Expenses of any of the given deduction types; no types matches every expense.
        /// </summary>
        protected static string GetDeductionTypesSqlCriterion(List<DeductionType> deductionTypes)
        {
            if (deductionTypes == null || !deductionTypes.Any()) return " (1=1) ";

            return $" {nameof(GeneralExpenseModel)}.{nameof(GeneralExpenseModel.Type)} IN ({string.Join(",", deductionTypes.Select(x => (int)x))}) ";
        }

        /// <summary>
        /// Dates inside any of the periods (both ends included), or outside all of them.
        /// </summary>
        protected static string GetDateRangeCriterion(string dateColumnName, List<DateRangeModel> periods, DateRangeInclusion inclusion)
        {
            var ranges = periods.Select(x => $"({dateColumnName} BETWEEN {x.StartDate.Ticks} AND {x.EndDate.Ticks})");
            var inside = $"({string.Join(" OR ", ranges)})";

            return inclusion == DateRangeInclusion.Inside ? $" {inside} " : $" NOT {inside} ";
        }

        #endregion
    }
}
