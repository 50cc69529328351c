using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace PRIBEZA.App.Models.Deductions
{
    /// <summary>
    /// The rows listed under one group header, with the total of their values.
    /// </summary>
    public class ListItemItemModelGroup : IEnumerable<ListItemTemplateModel>
    {
        private readonly List<ListItemTemplateModel> _items;

        public ListItemItemModelGroup(IEnumerable<ListItemTemplateModel> items, string title, object groupObject = null)
        {
            _items = items.ToList();
            Title = title;
            GroupObject = groupObject;
        }

        public string Title { get; }

        /// <summary>
        /// What the group stands for, when the caller keeps one.
        /// </summary>
        public object GroupObject { get; }

        /// <summary>
        /// The sum of the rows' values.
        /// </summary>
        public decimal ValueTotal => _items.Sum(x => x.Value);

        public IEnumerator<ListItemTemplateModel> GetEnumerator() => _items.GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }
}
