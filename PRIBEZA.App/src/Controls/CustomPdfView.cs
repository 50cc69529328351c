using Xamarin.Forms;

namespace PRIBEZA.App.Controls
{
    /// <summary>
    /// Shows the PDF file at FilePath; the platform renderer draws the pages.
    /// </summary>
    public class CustomPdfView : View
    {
        public static readonly BindableProperty FilePathProperty =
            BindableProperty.Create(nameof(FilePath), typeof(string), typeof(CustomPdfView), null);

        public string FilePath
        {
            get => (string)GetValue(FilePathProperty);
            set => SetValue(FilePathProperty, value);
        }
    }
}
