namespace PRIBEZA.App.Views.TaxTimeLifeCycle {
    using PRIBEZA.App.Components;
    using Xamarin.Forms;
    
    
    public partial class OtherPrefillInformationView {

        /// <summary>
        /// Builds an entry's row with a separator below it.
        /// </summary>
        private sealed class PrefillDefaultItemTemplateLoader {
            public object[] parentValues;

            public OtherPrefillInformationView root;

            public object LoadDataTemplate() {
                return CreateValueWithSeparatorTemplate().CreateContent();
            }
        }

        /// <summary>
        /// Builds the last entry's row, which has no separator below it.
        /// </summary>
        private sealed class PrefillLastItemTemplateLoader {
            public object[] parentValues;

            public OtherPrefillInformationView root;

            public object LoadDataTemplate() {
                return CreateValueTemplate().CreateContent();
            }
        }

        private static DataTemplate CreateValueWithSeparatorTemplate() {
            return new DataTemplate(() => {
                var valueLabel = new Label {
                    Padding = new Thickness(14, 15, 0, 10)
                };
                valueLabel.SetBinding(Label.TextProperty, "Value");
                var itemLayout = new StackLayout {
                    Padding = new Thickness(0, 0, 0, 0)
                };
                itemLayout.Children.Add(valueLabel);
                itemLayout.Children.Add(new SeparatorLineComponent());
                return itemLayout;
            });
        }

        private static DataTemplate CreateValueTemplate() {
            return new DataTemplate(() => {
                var valueLabel = new Label {
                    Padding = new Thickness(14, 15, 0, 10)
                };
                valueLabel.SetBinding(Label.TextProperty, "Value");
                return valueLabel;
            });
        }
    }
}
