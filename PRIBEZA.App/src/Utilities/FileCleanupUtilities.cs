using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using PRIBEZA.App.Common;
using PRIBEZA.App.Data.Interfaces;
using PRIBEZA.App.Services;

namespace PRIBEZA.App.Utilities
{
    /// <summary>
    /// Removes files the app no longer needs.
    /// </summary>
    public static class FileCleanupUtilities
    {
        /// <summary>
        /// Clears the temporary files, then deletes every receipt photo in the photo folder that no
        /// expense or income record names. Photos are matched by file name, ignoring case. Errors
        /// are logged and end the cleanup.
        /// </summary>
        public static void CleanupOrphanedFiles()
        {
            try
            {
                var fileSystem = ServiceUtilities.FileSystem;

                fileSystem.RunFileCleanup();

                if (!fileSystem.DirectoryExists(StoragePaths.MyDeductionsPhotoPath))
                {
                    return;
                }

                var expensePhotos = ServiceContainer.Resolve<IGeneralExpenseDatabase>().GetExpensesWithPhotos().Select(x => x.PhotoPath);
                var incomePhotos = ServiceContainer.Resolve<IGeneralIncomeDatabase>().GetIncomeWithPhotos().Select(x => x.PhotoPath);
                var referencedPhotos = new HashSet<string>(expensePhotos.Concat(incomePhotos).Select(Path.GetFileName), StringComparer.OrdinalIgnoreCase);

                var orphanedPhotos = fileSystem.GetFiles(StoragePaths.MyDeductionsPhotoPath)
                                               .Where(x => !referencedPhotos.Contains(Path.GetFileName(x)))
                                               .ToArray();

                if (orphanedPhotos.Any())
                {
                    fileSystem.FileDelete(orphanedPhotos);
                }
            }
            catch (Exception ex)
            {
                ServiceUtilities.Logging.LogError(ex);
            }
        }
    }
}
