/*
 * Holds the display state of one notification detail: whether it is due, an image, a title, a
 * description and two links, each pairing text with a command. It has no logic of its own. Whoever
 * creates it fills these properties, and each setter stores the value through the base class's
 * SetProperty.
 */
using System.ComponentModel;
using System.Windows.Input;
using PRIBEZA.App.Contracts;
using PRIBEZA.App.Exceptions;
using PRIBEZA.App.Extensions;
using PRIBEZA.App.Messages;
using PRIBEZA.App.Models;
using PRIBEZA.App.Services;
using PRIBEZA.App.Utilities;
using PRIBEZA.App.Views.BusinessPerformanceCheck;
using PRIBEZA.App.Views.Deductions;
using PRIBEZA.App.Views.Details;
using Xamarin.Forms;

namespace PRIBEZA.App.ViewModels.Dashboard
{
    public class NotificationDetailsViewModel : BaseViewModel<NotificationDetailsViewModel>
    {
        bool _isDue;
        string _imageSource;
        string _title;
        string _description;
        string _leftLinkText;
        string _rightLinkText;
        ICommand _leftCommand;
        ICommand _rightCommand;

        /// <summary>
        /// Unlike the other view models here, it passes no analytics context to its base.
        /// </summary>
        public NotificationDetailsViewModel() { }

        public bool IsDue
        {
            get => _isDue;
            set => SetProperty(ref _isDue, value);
        }

        public string ImageSource
        {
            get => _imageSource;
            set => SetProperty(ref _imageSource, value);
        }

        public string Title
        {
            get => _title;
            set => SetProperty(ref _title, value);
        }

        public string Description
        {
            get => _description;
            set => SetProperty(ref _description, value);
        }

        public string LeftLinkText
        {
            get => _leftLinkText;
            set => SetProperty(ref _leftLinkText, value);
        }

        public string RightLinkText
        {
            get => _rightLinkText;
            set => SetProperty(ref _rightLinkText, value);
        }

        /// <summary>
        /// Nothing here ties LeftCommand to LeftLinkText, so each can be set or left null on its
        /// own. The same holds for the right pair.
        /// </summary>
        public ICommand LeftCommand
        {
            get => _leftCommand;
            set => SetProperty(ref _leftCommand, value);
        }

        public ICommand RightCommand
        {
            get => _rightCommand;
            set => SetProperty(ref _rightCommand, value);
        }
    }
}
