using Newtonsoft.Json;
using PRIBEZA.App.Models.Services;
using Xunit;

namespace PRIBEZA.App.Tests.App
{
    /// <summary>
    /// Help screens are built from help content files whose items hold text pieces and further items.
    /// </summary>
    public class HelpContentJsonTests
    {
        [Fact]
        public void HelpContent_ReadsTextPiecesAndNestedItems()
        {
            const string json = "{\"content\":[{\"type\":\"Unordered list\",\"content\":[" +
                                "{\"type\":\"List item\",\"content\":[{\"text\":\"Keep receipts\",\"style\":\"Normal\",\"attributes\":[\"Bold\"]}]}]}," +
                                "{\"type\":\"Label\",\"content\":[{\"text\":\"Read more\",\"style\":\"Link\"}],\"link\":\"https://help.example/\"}]}";

            var model = JsonConvert.DeserializeObject<HelpContentModel>(json);

            Assert.Equal(2, model.Content.Count);
            var listItem = Assert.IsType<HelpContentModel.HelpItemModel>(Assert.Single(model.Content[0].Content));
            Assert.Equal(ItemType.ListItem, listItem.ItemType);
            var text = Assert.IsType<HelpContentModel.ContentItemModel>(Assert.Single(listItem.Content));
            Assert.Equal("Keep receipts", text.Text);
            Assert.Equal(Models.Services.Attributes.Bold, Assert.Single(text.Attributes));
            Assert.Equal(Models.Services.Styles.Link, Assert.IsType<HelpContentModel.ContentItemModel>(Assert.Single(model.Content[1].Content)).Style);
        }
    }
}
