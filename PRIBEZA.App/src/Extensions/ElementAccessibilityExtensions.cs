using PRIBEZA.App.Components.Base;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;

namespace PRIBEZA.App.Extensions
{
    /// <summary>
    /// Accessibility helpers that walk an element's children.
    /// </summary>
    public static class ElementAccessibilityExtensions
    {
        /// <summary>
        /// Puts every child, at any depth, in or out of the screen reader's tree; the element
        /// itself is left as it is.
        /// </summary>
        public static void SetChildrenAccessibilityTree(this Element element, bool isInAccessibleTree)
        {
            foreach (var child in element.GetDescendants())
            {
                AutomationProperties.SetIsInAccessibleTree(child, isInAccessibleTree);
            }
        }

        /// <summary>
        /// The error texts of the invalid input components under the element, joined into one
        /// announcement. With onlyVisible, hidden components are skipped.
        /// </summary>
        public static string GetAllUserInputComponentErrors(this Element element, bool onlyVisible)
        {
            var errors = element.GetDescendants()
                .OfType<BaseUserInputComponent>()
                .Where(component => !component.IsValid && (!onlyVisible || component.IsVisible))
                .Select(component => component.ErrorText)
                .Where(errorText => !string.IsNullOrWhiteSpace(errorText));

            return string.Join(" ", errors);
        }

        private static IEnumerable<Element> GetDescendants(this Element element)
        {
            if (element == null)
            {
                yield break;
            }

            foreach (var child in ((IElementController)element).LogicalChildren)
            {
                yield return child;

                foreach (var descendant in child.GetDescendants())
                {
                    yield return descendant;
                }
            }
        }
    }
}
