/*
 * Base page for views bound to a self-referencing view model type. It supplies shared styles,
 * colours and sizes, opens help screens, and reads validation errors aloud through accessibility.
 * It also reports analytics screen-view and screen-load events. A stopwatch runs from construction
 * until SendScreenLoad stops it once. That call comes from OnAppearing when the page has no
 * LoadingContainer, or from the ShowLoading change callback when loading ends. ShowLoading
 * combines its bindable value with the view model's IsBusy flag, and OnAppearing needs ViewModel
 * to be set beforehand.
 */
using PRIBEZA.App.Components;
using PRIBEZA.App.Contracts;
using PRIBEZA.App.Controls;
using PRIBEZA.App.Extensions;
using PRIBEZA.App.Managers.HelpContent;
using PRIBEZA.App.Models;
using PRIBEZA.App.ViewModels;
using PRIBEZA.App.Utilities;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq.Expressions;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;

namespace PRIBEZA.App.Views.Common
{
    /// <summary>
    /// TViewModel must derive from BaseViewModel closed over itself, so members such as
    /// HelpScreenConditions, IsBusy and OnAppearing are available on ViewModel.
    /// </summary>
    public abstract class BaseContentPage<TViewModel> : CustomContentPage, IAnalyticsContext where TViewModel : BaseViewModel<TViewModel>
    {
        private TViewModel _viewModel;
        public virtual TViewModel ViewModel
        {
            get => _viewModel;
            set
            {
                _viewModel = value;
                // The change notification is raised after the field is assigned. The property name
                // comes from GetName2 applied to a lambda that reads ViewModel.
                OnPropertyChanged(ViewModel.GetName2(() => ViewModel));
            }
        }
        /// <summary>
        /// These resource lookups run as field initializers, so each page instance resolves them
        /// once, before the constructor body runs.
        /// </summary>
        protected readonly Style ContentBodyStackLayoutStyle = ResourceUtilities.GetResourceValue<Style>("ContentBodyStyle");
        protected readonly Style ContentComponentStyle = ResourceUtilities.GetResourceValue<Style>("ContentComponentStyle");
        /// <summary>
        /// Built in code rather than looked up: it takes the font family and size from resources
        /// but uses a fixed colour.
        /// </summary>
        protected readonly Style SectionHeadingLabelStyle = new Style(typeof(Label))
        {
            Setters =
            {
                new Setter
                {
                   Property = Label.FontFamilyProperty,
                   Value = ResourceUtilities.GetResourceValue<string>("SemiBold")
                },
                new Setter
                {
                    Property = Label.FontSizeProperty,
                    Value = ResourceUtilities.GetResourceValue<double>("Caption")
                },
                new Setter
                {
                    Property = Label.TextColorProperty,
                    Value = Color.FromHex("AAAAAA")
                }
            }
        };
        protected readonly Style Heading3LabelStyle = new Style(typeof(Label))
        {
            Setters =
            {

                new Setter
                {
                    Property = Label.FontAttributesProperty,
                    Value = FontAttributes.Bold
                },
                new Setter
                {
                    Property = Label.FontSizeProperty,
                    Value = ResourceUtilities.GetResourceValue<double>("Header")
                },
                new Setter
                {
                    Property = Label.TextColorProperty,
                    Value = Color.FromHex("002341")
                }
            }
        };
        protected readonly Style PrimaryButtonComponentStyle = ResourceUtilities.GetResourceValue<Style>("PrimaryButtonComponentStyle");
        protected readonly Style SecondaryButtonComponentStyle = ResourceUtilities.GetResourceValue<Style>("SecondaryButtonComponentStyle");
        protected readonly Style DisabledButtonComponentStyle = ResourceUtilities.GetResourceValue<Style>("DisabledButtonComponentStyle");
        protected readonly Color LightBackgroundColour = Color.FromHex("FFFFFF");
        protected readonly Color BodySmallLabelColor = Color.FromHex("0E8387");
        protected readonly Color RegularTextColor = Color.FromHex("333333");
        protected readonly string ChevronRightImage = ResourceUtilities.GetResourceValue<string>("ChevronRightImage");

        protected readonly double BodyFontSize = ResourceUtilities.GetResourceValue<double>("Medium");
        protected readonly double BodySmallFontSize = ResourceUtilities.GetResourceValue<double>("Small");
        /// <summary>
        /// Zero padding and margin let derived card layouts control all spacing themselves.
        /// </summary>
        protected readonly Style CardBodyStyle = new Style(typeof(StackLayout))
        {
            Setters =
            {
                new Setter
                {
                    Property = StackLayout.PaddingProperty,
                    Value = 0
                },
                new Setter
                {
                    Property = StackLayout.MarginProperty,
                    Value = 0
                }
            }
        };

        
        protected readonly double BaseSpacing = 17;
        public BaseContentPage(Stopwatch analyticsScreenTimer = null)

        {
            // A caller can pass an already running stopwatch so the measured load time includes
            // work done before this page existed; otherwise timing starts here.
            AnalyticsScreenTimer = analyticsScreenTimer ?? System.Diagnostics.Stopwatch.StartNew();
            
        }

        /// <summary>
        /// This getter-only property is never assigned in this class, so it stays null unless a
        /// derived page overrides it.
        /// </summary>
        public override string HelpScreenName { get; }

        /// <summary>
        /// Each read creates a new Command, and that command is also handed to the help manager
        /// when the help screen loads.
        /// </summary>
        public override ICommand HelpScreenCommand =>  new Command(HandleLoadHelpCommand);

        private async void HandleLoadHelpCommand()
        {
            // GetHelpScreen yields a task whose result is another task: the first await unwraps it
            // and the second waits for the inner one. Help conditions fall back to an empty list
            // when there is no view model or it has no conditions.
            await await HelpContentManager.GetHelpScreen(AnalyticsContext, HelpScreenName, _viewModel?.HelpScreenConditions ?? new List<string>(), HelpScreenCommand);
        }

        /// <summary>
        /// Does nothing unless accessibility is enabled. With the default prefix and error text
        /// "Name is required", it posts "Unable to save, error is detected. Name is required".
        /// </summary>
        public async Task AnnounceFieldValidationErrors(string errorPrefixText = "Unable to save, error is detected.")
        {
            try
            {
                if (ServiceUtilities.Accessibility.IsAccessibilityEnabled())
                {
                    var result = Content.GetAllUserInputComponentErrors(true);

                    if (!string.IsNullOrEmpty(result))
                    {
                        var message = errorPrefixText + " " + result;

                        // The returned task completes only after both 100 ms pauses around the
                        // notification have elapsed.
                        await Task.Delay(100);
                        ServiceUtilities.Accessibility.PostNotification(message);
                        await Task.Delay(100);
                    }
                }
            }
            catch (Exception e)
            {
                ServiceUtilities.Logging.LogError(e);
            }
        }

        #region Analytics
        protected Stopwatch AnalyticsScreenTimer { get; set; }

        public virtual string AnalyticsScreenName { get; set; }

        public virtual FeatureName AnalyticsFeatureName { get; set; }

        public virtual Dictionary<ParameterName, object> AnalyticsExtraParameters { get; set; }

        /// <summary>
        /// Returns a delegate rather than a context, so each invocation builds a fresh context from
        /// the current screen name, feature and extra parameters.
        /// </summary>
        public Func<AnalyticsContext> AnalyticsContext
        {
            get
            {
                return () => GetAnalyticsContext();
            }
        }
        public virtual AnalyticsContext GetAnalyticsContext()
        {
            try
            {
                // Both values are required. A blank or whitespace screen name, or
                // FeatureName.Default, yields null.
                if (!string.IsNullOrWhiteSpace(AnalyticsScreenName) && AnalyticsFeatureName != FeatureName.Default)
                {
                    return new AnalyticsContext(this, AnalyticsScreenName, AnalyticsFeatureName, AnalyticsExtraParameters);
                }
            }
            catch (Exception e)
            {
                ServiceUtilities.Logging.LogError(e);
            }
            return null;
        }

        public virtual bool SendScreenView()
        {
            try
            {
                // The delegate is passed, not an evaluated context, so the utility decides when to
                // build it.
                return PRIBEZA.App.Utilities.AnalyticsUtilities.SendScreenViewEvent(AnalyticsContext);
            }
            catch (Exception e)
            {
                ServiceUtilities.Logging.LogError(e);
                return false;
            }
        }

        public virtual bool SendScreenLoad()
        {
            try
            {
                // The timer is nulled after use, so the load event is sent at most once per timer;
                // later calls return false. Example: if 350 ms have elapsed, the event is sent
                // with 350.
                if (AnalyticsScreenTimer != null)
                {
                    AnalyticsScreenTimer.Stop();
                    var timeToAppear = AnalyticsScreenTimer.ElapsedMilliseconds;
                    AnalyticsScreenTimer = null;
                    return AnalyticsUtilities.SendScreenLoadEvent(AnalyticsContext, timeToAppear);
                }
            }
            catch (Exception e)
            {
                ServiceUtilities.Logging.LogError(e);
            }
            return false;
        }
        #endregion Analytics

        /// <summary>
        /// OnAppearing is always called when a Xamarin page appears even if the page is being implicitly removed from
        /// the navigation stack by a child view.  This is an issue for the mobile app where content will reappear if
        /// you back out of a child page (as illustrated by the fact that the visibility condition on the help icon is
        /// not respected on Android), a more detailed explanation and bug can be found here: 
        /// https://bugzilla.xamarin.com/show_bug.cgi?id=30045
        ///
        /// As a work around, we attempt to suppress wrongly fired OnAppearing events here using the
        /// AppNavigation CurrentPage and PreviousPage properties as the source of truth for which page is onscreen.
        ///
        /// </summary>
        protected override void OnAppearing()
        {
            // On Android, when this page is neither the current nor the previous page, it reports
            // disappearing instead. In that case the base handler, analytics and the view model's
            // OnAppearing are all skipped.
            if (DeviceUtilities.IsAndroid && (this != AppNavigation.CurrentPage) && (this != AppNavigation.PreviousPage))
            {
                SendDisappearing();
                return;
            }
            base.OnAppearing();

            // Pages with a LoadingContainer defer the load event until ShowLoading turns false. In
            // either case the load event is sent only if the screen view succeeded.
            if (SendScreenView() && (LoadingContainer == null))
            {
                SendScreenLoad();
            }

            // ViewModel must be non-null here or this line throws.
            ViewModel.OnAppearing();
        }


        #region Property Changed

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// The expression body must be a member access such as () =&gt; Title; any other body fails
        /// the cast with InvalidCastException.
        /// </summary>
        protected void TriggerPropertyChanged<T>(Expression<Func<T>> expression)
        {
            var body = (MemberExpression)expression.Body;
            TriggerPropertyChanged(body.Member.Name);
        }

        /// <summary>
        /// CallerMemberName supplies the calling property's name when none is given.
        /// </summary>
        protected void TriggerPropertyChanged([CallerMemberName] string propertyName = null)
        {
            try
            {
                // Exceptions thrown by handlers are logged, not propagated to the property setter.
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
            }
            catch (Exception e)
            {
                ServiceUtilities.Logging.LogError(e);
            }
        }

        #endregion

        public LoadingContainerComponent LoadingContainer { get; set; }

        static void OnShowLoadingChanged(BindableObject bindable, object oldValue, object newValue)
        {
            // This callback is static and shared by all pages. Pages without a LoadingContainer
            // ignore the change.
            if ((bindable is BaseContentPage<TViewModel> page) && (page.LoadingContainer != null))
            {
                // It reads the combined ShowLoading value. If the stored value goes false while
                // ViewModel.IsBusy is true, the container keeps loading and no load event is sent.
                page.LoadingContainer.Loading = page.ShowLoading;

                if (!page.ShowLoading && page is BaseContentPage<TViewModel> myPage)
                {
                    // Because SendScreenLoad clears the timer, only the first end of loading
                    // reports a load time.
                    myPage.SendScreenLoad();
                }
            }
        }

        /// <summary>
        /// The default is false and the binding mode is two-way, so bound sources receive changes
        /// made on the page.
        /// </summary>
        public static BindableProperty ShowLoadingProperty = BindableProperty.Create(nameof(ShowLoading), typeof(bool),
                typeof(BaseContentPage<TViewModel>),
                defaultValue: false, defaultBindingMode: BindingMode.TwoWay, propertyChanged: OnShowLoadingChanged);


        public bool ShowLoading
        {
            get
            {
                // this check is being used until all pages have been implemented using BindingContext and
                // view model property bindings instead of individually checking the view model within each
                // page
                if (ViewModel != null)
                {
                    // A busy view model forces true regardless of the stored value. For example,
                    // IsBusy true with a stored false still reads true.
                    return ViewModel.IsBusy || (bool)GetValue(ShowLoadingProperty);
                }
                return (bool)GetValue(ShowLoadingProperty);
            }
            set
            {
                // SetValue runs OnShowLoadingChanged only when the stored value actually changes.
                // The following call then raises this class's own PropertyChanged event for
                // "ShowLoading".
                SetValue(ShowLoadingProperty, value);
                TriggerPropertyChanged();
            }
        }
    }
}
