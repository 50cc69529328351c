/*
 * Keeps a local record of what deductions data was uploaded for each financial year, held in one
 * parent table and four child tables for expenses, logbooks, trips and incomes. A single lazily
 * created instance resolves the five table interfaces from the service container, and resolves
 * them again whenever an UpdateDatabaseRepositoriesMessage is published, so later calls use the
 * current repositories. Reads log any exception and return null, or an empty or partly filled
 * list. A save writes the parent first, stamps its PK onto the child rows, then writes each child
 * set in its own transaction.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using PRIBEZA.App.Data.Interfaces;
using PRIBEZA.App.Models.Deductions.Upload;
using PRIBEZA.App.Models.Messages;
using PRIBEZA.App.Services;
using PRIBEZA.App.Utilities;

namespace PRIBEZA.App.Managers.Deductions.Upload
{
    public class DeductionsUploadRecordManager
    {
        /// <summary>
        /// These repository fields are static, so any constructor run, not only the singleton's,
        /// reassigns the references that every instance uses.
        /// </summary>
        static DeductionsUploadRecordManager _instance;
        static IDeductionsUploadRecordDatabase _uploadRecordDatabase;
        static IDeductionsUploadExpenseRecordDatabase _uploadExpenseRecordDatabase;
        static IDeductionsUploadTripRecordDatabase _uploadTripRecordDatabase;
        static IDeductionsUploadLogbookRecordDatabase _uploadLogbookRecordDatabase;
        static IDeductionsUploadIncomeRecordDatabase _uploadIncomeRecordDatabase;

        /// <summary>
        /// Token returned by Subscribe for the handler registered in the constructor.
        /// </summary>
        private TinyMessenger.TinyMessageSubscriptionToken _messageToken;

        public DeductionsUploadRecordManager()
        {
            // If any Resolve throws, the error is logged and the remaining assignments and the
            // subscription are skipped, so those fields keep whatever value they held before.
            try
            {
                _uploadRecordDatabase = ServiceContainer.Resolve<IDeductionsUploadRecordDatabase>();
                _uploadExpenseRecordDatabase = ServiceContainer.Resolve<IDeductionsUploadExpenseRecordDatabase>();
                _uploadLogbookRecordDatabase = ServiceContainer.Resolve<IDeductionsUploadLogbookRecordDatabase>();
                _uploadTripRecordDatabase = ServiceContainer.Resolve<IDeductionsUploadTripRecordDatabase>();
                _uploadIncomeRecordDatabase = ServiceContainer.Resolve<IDeductionsUploadIncomeRecordDatabase>();

                // The handler re-resolves the same five interfaces, so the manager follows a swap
                // of the underlying repositories without being recreated.
                _messageToken = ServiceUtilities.Messenger.Subscribe<UpdateDatabaseRepositoriesMessage>(
                    message =>
                    {
                        _uploadRecordDatabase = ServiceContainer.Resolve<IDeductionsUploadRecordDatabase>();
                        _uploadExpenseRecordDatabase = ServiceContainer.Resolve<IDeductionsUploadExpenseRecordDatabase>();
                        _uploadLogbookRecordDatabase = ServiceContainer.Resolve<IDeductionsUploadLogbookRecordDatabase>();
                        _uploadTripRecordDatabase = ServiceContainer.Resolve<IDeductionsUploadTripRecordDatabase>();
                        _uploadIncomeRecordDatabase = ServiceContainer.Resolve<IDeductionsUploadIncomeRecordDatabase>();
                    });
            }
            catch (Exception e)
            {
                ServiceUtilities.Logging.LogError(e);
            }
        }

        /// <summary>
        /// The first read constructs the manager and later reads return that same object.
        /// </summary>
        public static DeductionsUploadRecordManager Instance
        {
            get
            {
                if (_instance == null)
                    _instance = new DeductionsUploadRecordManager();
                return _instance;
            }
        }

        /// <summary>
        /// Unlike the other reads, this one has no try/catch, so a database error reaches the
        /// caller.
        /// </summary>
        public int GetAllUploadRecordsCount()
        {
            return _uploadRecordDatabase.CountAllRows();
        }

        /// <summary>
        /// Returns null both when the year has no record and when the lookup throws.
        /// </summary>
        public DeductionsUploadRecord RetrieveUploadRecordForFinancialYear(int financialYear)
        {
            DeductionsUploadRecord result = null;
            try
            {
                result = _uploadRecordDatabase.SelectByFinancialYear(financialYear);
            }
            catch (Exception e)
            {
                ServiceUtilities.Logging.LogError(e);
            }
            return result;
        }

        /// <summary>
        /// With a year given, the list holds zero or one record. Without a year, it holds every
        /// row, or is null if SelectAllRows returns null. Loading child records runs four extra
        /// queries per parent, so three parents cost 1 + 12 queries.
        /// </summary>
        public List<DeductionsUploadRecord> RetrieveAllUploadRecords(int? financialYear = null, bool includeChildRecords = false)
        {
            List<DeductionsUploadRecord> uploadRecords = new List<DeductionsUploadRecord>();

            try
            {
                if (financialYear != null)
                {
                    var uploadRecord = _uploadRecordDatabase.SelectByFinancialYear(financialYear.Value);
                    if (uploadRecord != null)
                        uploadRecords.Add(uploadRecord);
                }
                else
                {
                    uploadRecords = _uploadRecordDatabase.SelectAllRows()?.ToList();
                }

                // The null check covers the case where SelectAllRows gave null. If a child query
                // throws, parents handled before it keep their loaded children and the rest do
                // not.
                if (includeChildRecords && uploadRecords != null)
                {
                    foreach (var uploadRecord in uploadRecords)
                    {
                        uploadRecord.Expenses = _uploadExpenseRecordDatabase.SelectByDeductionsUploadRecordId(uploadRecord.PK);
                        uploadRecord.Logbooks = _uploadLogbookRecordDatabase.SelectByDeductionsUploadRecordId(uploadRecord.PK);
                        uploadRecord.Trips = _uploadTripRecordDatabase.SelectByDeductionsUploadRecordId(uploadRecord.PK);
                        uploadRecord.Incomes = _uploadIncomeRecordDatabase.SelectByDeductionsUploadRecordId(uploadRecord.PK);
                    }
                }
            }
            catch (Exception e)
            {
                ServiceUtilities.Logging.LogError(e);
            }

            return uploadRecords;
        }

        /// <summary>
        /// Returns null both for an unknown id and on error.
        /// </summary>
        public DeductionsUploadRecord RetrieveUploadRecord(Guid uploadRecordId)
        {
            DeductionsUploadRecord result = null;
            try
            {
                result = _uploadRecordDatabase.SelectSingleRow(uploadRecordId);
            }
            catch (Exception e)
            {
                ServiceUtilities.Logging.LogError(e);
            }
            return result;
        }

        public DeductionsUploadTripRecord RetrieveUploadRecordForTrip(Guid tripId)
        {
            DeductionsUploadTripRecord result = null;
            try
            {
                // The trip lookup yields a sequence and only its first match is returned, or null
                // if there is none. A null sequence makes FirstOrDefault throw, which is logged,
                // and null is returned.
                result = _uploadTripRecordDatabase.SelectByTripId(tripId) .FirstOrDefault();
            }
            catch (Exception e)
            {
                ServiceUtilities.Logging.LogError(e);
            }
            return result;
        }

        public DeductionsUploadExpenseRecord RetrieveUploadRecordForExpense(Guid expenseId)
        {
            DeductionsUploadExpenseRecord result = null;
            try
            {
                // Unlike the trip lookup, the expense lookup returns a single record directly.
                result = _uploadExpenseRecordDatabase.SelectByExpenseId(expenseId);
            }
            catch (Exception e)
            {
                ServiceUtilities.Logging.LogError(e);
            }
            return result;
        }

        public DeductionsUploadIncomeRecord RetrieveUploadRecordForIncome(Guid incomeId)
        {
            DeductionsUploadIncomeRecord result = null;
            try
            {
                result = _uploadIncomeRecordDatabase.SelectByIncomeId(incomeId);
            }
            catch (Exception e)
            {
                ServiceUtilities.Logging.LogError(e);
            }
            return result;
        }

        /// <summary>
        /// The first table that throws ends the block, so the tables after it in this order are
        /// left intact.
        /// </summary>
        public void DeleteUploadRecords()
        {
            try
            {
                _uploadRecordDatabase.DeleteAllRows();
                _uploadExpenseRecordDatabase.DeleteAllRows();
                _uploadLogbookRecordDatabase.DeleteAllRows();
                _uploadTripRecordDatabase.DeleteAllRows();
                _uploadIncomeRecordDatabase.DeleteAllRows();
            }
            catch (Exception e)
            {
                ServiceUtilities.Logging.LogError(e);
            }
        }

        /// <summary>
        /// The returned task is already complete because all of the work runs synchronously on the
        /// caller's thread. It completes with true even when a child set's transaction was rolled
        /// back, because those errors are caught inside. It faults only when the parent write, the
        /// PK stamping or the year check throws, for example on a null child list.
        /// </summary>
        public Task<bool> RecordUploadForFinancialYear(DeductionsUploadRecord uploadRecord)
        {
            var taskCompletionSource = new TaskCompletionSource<bool>();
            try
            {
                using (new PerfTimerLogger())
                {
                    // The parent is written before the children are stamped with uploadRecord.PK,
                    // so they receive whatever key the record holds after this write.
                    _uploadRecordDatabase.InsertOrUpdate(uploadRecord);

                    // Incomes are not stamped here; they are stamped only after the year check
                    // below passes.
                    uploadRecord.Expenses.ForEach(x => { x.DeductionsUploadRecordId = uploadRecord.PK; });
                    uploadRecord.Logbooks.ForEach(x => { x.DeductionsUploadRecordId = uploadRecord.PK; });
                    uploadRecord.Trips.ForEach(x => { x.DeductionsUploadRecordId = uploadRecord.PK; });

                    using (new PerfTimerLogger(nameof(RecordUploadForFinancialYear) + ": Expenses"))
                    {
                        try
                        {
                            // Each child set gets its own transaction. If logbooks fail, the
                            // expenses already committed stay committed, the logbooks are rolled
                            // back, and trips are still attempted.
                            _uploadExpenseRecordDatabase.BeginTransaction();
                            _uploadExpenseRecordDatabase.InsertOrReplace(uploadRecord.Expenses);
                            _uploadExpenseRecordDatabase.CommitTransaction();
                        }
                        catch (Exception e)
                        {
                            ServiceUtilities.Logging.LogError(e);
                            _uploadExpenseRecordDatabase.RollbackTransaction();
                        }
                    }

                    using (new PerfTimerLogger(nameof(RecordUploadForFinancialYear) + ": Logbooks"))
                    {
                        try
                        {
                            _uploadLogbookRecordDatabase.BeginTransaction();
                            _uploadLogbookRecordDatabase.InsertOrReplace(uploadRecord.Logbooks);
                            _uploadLogbookRecordDatabase.CommitTransaction();
                        }
                        catch (Exception e)
                        {
                            ServiceUtilities.Logging.LogError(e);
                            _uploadLogbookRecordDatabase.RollbackTransaction();
                        }
                    }

                    using (new PerfTimerLogger(nameof(RecordUploadForFinancialYear) + ": Trips"))
                    {
                        try
                        {
                            _uploadTripRecordDatabase.BeginTransaction();
                            _uploadTripRecordDatabase.InsertOrReplace(uploadRecord.Trips);
                            _uploadTripRecordDatabase.CommitTransaction();
                        }
                        catch (Exception e)
                        {
                            ServiceUtilities.Logging.LogError(e);
                            _uploadTripRecordDatabase.RollbackTransaction();
                        }
                    }

                    // Income rows are stamped and saved only for years that pass
                    // ValidYearForBusinessRecords. For any other year they are left untouched.
                    if (DeductionYearsManager.ValidYearForBusinessRecords(uploadRecord.FinancialYear))
                    {
                        uploadRecord.Incomes.ForEach(x => { x.DeductionsUploadRecordId = uploadRecord.PK; });

                        using (new PerfTimerLogger(nameof(RecordUploadForFinancialYear) + ": Incomes"))
                        {
                            try
                            {
                                _uploadIncomeRecordDatabase.BeginTransaction();
                                _uploadIncomeRecordDatabase.InsertOrReplace(uploadRecord.Incomes);
                                _uploadIncomeRecordDatabase.CommitTransaction();
                            }
                            catch (Exception e)
                            {
                                ServiceUtilities.Logging.LogError(e);
                                _uploadIncomeRecordDatabase.RollbackTransaction();
                            }
                        }
                    }
                }

                // Execution also reaches this line after a child set has failed and been rolled
                // back, so true does not mean that every child row was stored.
                taskCompletionSource.SetResult(true);

            }
            catch (Exception e)
            {
                // Passing the exception to the task means a caller that awaits it sees the
                // exception rethrown.
                taskCompletionSource.SetException(e);
            }
            return taskCompletionSource.Task;
        }
    }
}
