/*
 * Tests that message resources parse into messages. A single confirmation resource is checked for
 * its title, its text with the argument filled in, and both answers. Every resource in the set is
 * then checked to parse with its key as its Id, and a lookup by Id is checked too.
 */
using System.Collections;
using System.Globalization;
using System.Linq;
using PRIBEZA.App.Extensions;
using PRIBEZA.App.Models;
using PRIBEZA.App.Resx;
using Xunit;

namespace PRIBEZA.App.Tests.App
{
    /// <summary>
    /// The messages dialogs and alerts show are read from the message resources.
    /// </summary>
    public class MessageResourcesTests
    {
        [Fact]
        public void GetMessage_ConfirmationResource_GivesTitleTextAndBothAnswers()
        {
            // The first argument is null; the object array supplies values that are formatted into
            // the description.
            var message = MessageResources.MSG0150.GetMessage(null, new object[] { "Cloud drive" });

            Assert.Equal("MSG0150", message.Id);
            Assert.False(string.IsNullOrWhiteSpace(message.Title));
            Assert.Contains("Cloud drive", message.Description);
            Assert.Contains(message.Response.Items, x => x.Type == ResponseItemType.Positive);
            Assert.Contains(message.Response.Items, x => x.Type == ResponseItemType.Negative);
        }

        [Fact]
        public void EveryResource_IsAMessageCarryingItsOwnId()
        {
            // The two true arguments mean the invariant set is loaded even if it is not cached
            // yet, and parent cultures are tried.
            var resources = MessageResources.ResourceManager.GetResourceSet(CultureInfo.InvariantCulture, true, true)
                                            .Cast<DictionaryEntry>()
                                            .ToList();

            Assert.NotEmpty(resources);
            foreach (var resource in resources)
            {
                // The resource value itself is the whole message text, and it is parsed without
                // going through its key.
                var message = ((string)resource.Value).GetMessage();

                Assert.Equal((string)resource.Key, message.Id);
                Assert.False(string.IsNullOrWhiteSpace(message.Description));
            }

            // Looking a message up by Id is expected to return the message with that same Id.
            Assert.Equal("MSG0013", "MSG0013".GetMessageById().Id);
        }
    }
}
