/*
 * Wraps one date as a selectable day. It is labelled with the localized Today text when it is the
 * current date, and otherwise formatted in the active multilingual culture.
 */
using System;
using System.Collections.Generic;
using Selnoren.Core.Extensions;
using Plugin.Multilingual;
namespace Selnoren.Core.Models.List.Rows
{
	public class ReservationPeriodDayModel : BaseModel
	{
		public DateTime Date { get; private set; }

		public ReservationPeriodDayModel(DateTime date)
		{
			Date = date;
		}

		/// <summary>
		/// Compared with DateTime.Now on every read, and formatted as short weekday, day number and
		/// full month name.
		/// </summary>
		public string Label => Date.Date == DateTime.Now.Date ? "Today".Localize() : Date.ToString("ddd dd MMMM", CrossMultilingual.Current.CurrentCultureInfo);

		/// <summary>
		/// Returns Label, so anything that displays ToString shows the same text.
		/// </summary>
		public override string ToString()
		{
			return Label;
		}
	}
}
