/*
 * A list section with an untyped data object, a title that defaults to empty and an initially
 * empty item list.
 */
using System.Collections.Generic;

namespace Selnoren.Core.Models.List
{
    public class Section
    {
        public object Data { get; set; }
        public string Title { get; set; } = string.Empty;
        public IEnumerable<object> Items { get; set; } = new List<object>();
    }
}
