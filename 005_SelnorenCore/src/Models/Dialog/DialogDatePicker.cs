/*
 * Options for a date picker dialog: a title, a description, a required minimum date, an optional
 * maximum, blacked-out dates, and a callback that receives the chosen date.
 */
using Selnoren.Core.Extensions;
using System;
using System.Collections.Generic;

namespace Selnoren.Core.Models.Dialog
{
    public class DialogDatePicker
    {
        /// <summary>
        /// The label is localized again on every read, not cached.
        /// </summary>
        public string OkLabel => "Ok".Localize();

        public Action<DateTime> Action { get; set; }

        public string Title { get; set; }

        public string Description { get; set; }

        public DateTime MinDate { get; set; }

        public DateTime? MaxDate { get; set; }

        public List<DateTime> BlackOutDates { get; set; }
    }
}
