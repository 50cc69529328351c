using Xunit;

namespace PRIBEZA.App.Tests.App.Start
{
    /// <summary>
    /// The More menu of the dashboard and the menus under it.
    /// </summary>
    [Collection(AppCollection.Name)]
    public class MoreMenuTests
    {
        private readonly AppFixture _app;

        public MoreMenuTests(AppFixture app)
        {
            _app = app;
        }

        [Fact]
        public void MoreLinksAndAboutOpen_BackReturns()
        {
            _app.ReturnToDashboard();

            var more = _app.Tap("[ More ]");
            Assert.StartsWith("== More ==", more);
            Assert.StartsWith("== Links ==", _app.Tap("(Links)"));
            Assert.StartsWith("== More ==", _app.Send("back"));
            Assert.StartsWith("== About ==", _app.Tap("(About)"));
            Assert.StartsWith("== More ==", _app.Send("back"));
            Assert.StartsWith(AppFixture.Dashboard, _app.Send("back"));
        }
    }
}
