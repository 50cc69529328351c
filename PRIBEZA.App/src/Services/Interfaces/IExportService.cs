/*
 * Opens a file with a content type and anchor text, taking an optional completion callback, or
 * prints the file.
 */
using System;

namespace PRIBEZA.App.Services.Interfaces
{
    public interface IExportService
    {
        void Open(
            string filePath,
            string contentType,
            string anchorText,
            Action completion = null);

        void Print(string filePath);
    }
}
