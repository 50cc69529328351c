/*
 * Defines the "Services" collection and tests the data-loading flags of BaseViewModel. The dialog
 * service in ServiceContainer is replaced for each test by a DispatchProxy that records method
 * names and answers with completed tasks, and Dispose puts the previous service back.
 * ListViewModel counts its loads, so the tests can tell when InitialiseDataAsync or OnAppearing
 * reloads the data.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Threading.Tasks;
using PRIBEZA.App.Contracts;
using PRIBEZA.App.Services;
using PRIBEZA.App.Services.Interfaces;
using PRIBEZA.App.ViewModels;
using Xunit;

namespace PRIBEZA.App.Tests.App.Components
{
    /// <summary>
    /// DisableParallelization keeps this collection's tests from running alongside any other, since
    /// they swap singletons in ServiceContainer.
    /// </summary>
    [CollectionDefinition("Services", DisableParallelization = true)]
    public class ServicesCollection
    {
    }

    /// <summary>
    /// The data-loading flags navigation reads: a page's data starts stale, is loaded before the
    /// page is shown, and is reloaded when the page comes back into view stale.
    /// </summary>
    [Collection("Services")]
    public class BaseViewModelTests : IDisposable
    {
        /// <summary>
        /// A list page whose data goes stale when an item changes elsewhere.
        /// </summary>
        private class ListViewModel : BaseViewModel<ListViewModel>
        {
            public int Loads { get; private set; }

            /// <summary>
            /// Loads only while the data is stale, and clears the flag, so a second call returns
            /// false without loading.
            /// </summary>
            public override bool InitialiseData()
            {
                if (!DataStale)
                {
                    return false;
                }

                Loads++;
                DataStale = false;
                return true;
            }
        }

        /// <summary>
        /// Records the calls made to the dialog service.
        /// </summary>
        public class RecordingDialogProxy : DispatchProxy
        {
            public List<string> Calls { get; } = new List<string>();

            /// <summary>
            /// Awaiting callers carry on because Task&lt;bool&gt; answers true and Task comes back
            /// completed; other return types get null.
            /// </summary>
            protected override object Invoke(MethodInfo targetMethod, object[] args)
            {
                Calls.Add(targetMethod.Name);
                return targetMethod.ReturnType == typeof(Task<bool>) ? Task.FromResult(true)
                    : targetMethod.ReturnType == typeof(Task) ? Task.CompletedTask
                    : null;
            }
        }

        private readonly IDialogService _previousDialog = ServiceContainer.Resolve<IDialogService>();
        private readonly RecordingDialogProxy _dialog;

        public BaseViewModelTests()
        {
            // Create gives an IDialogService implemented by RecordingDialogProxy; the cast through
            // object reaches its Calls list.
            var dialog = DispatchProxy.Create<IDialogService, RecordingDialogProxy>();
            ServiceContainer.RegisterSingleton(dialog);
            _dialog = (RecordingDialogProxy)(object)dialog;
        }

        public void Dispose()
        {
            ServiceContainer.RegisterSingleton(_previousDialog);
        }

        [Fact]
        public async Task InitialiseDataAsync_NewPage_LoadsOnceAndHidesTheOverlay()
        {
            // Used through IDataInitialisation, the interface navigation reads.
            IDataInitialisation page = new ListViewModel();

            Assert.True(page.DataStale);
            Assert.False(page.WillDisplayLoadingOverlay);

            Assert.True(await page.InitialiseDataAsync());
            Assert.False(page.DataStale);
            Assert.Contains(nameof(IDialogService.HideProgressOverlay), _dialog.Calls);

            // With fresh data the second call loads nothing and returns false, so Loads stays 1.
            Assert.False(await page.InitialiseDataAsync());
            Assert.Equal(1, ((ListViewModel)page).Loads);
        }

        [Fact]
        public void OnAppearing_ReturningWhileStale_ReloadsButFirstAppearanceDoesNot()
        {
            var viewModel = new ListViewModel();

            // The first appearance clears IsFirstLoad without loading; the second, still stale,
            // loads once; the third, with fresh data, does not.
            viewModel.OnAppearing();

            Assert.True(viewModel.DataStale);
            Assert.Equal(0, viewModel.Loads);
            Assert.False(viewModel.IsFirstLoad);

            viewModel.OnAppearing();

            Assert.Equal(1, viewModel.Loads);
            Assert.False(viewModel.DataStale);

            viewModel.OnAppearing();

            Assert.Equal(1, viewModel.Loads);
        }
    }
}
