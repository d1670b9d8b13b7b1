/*
 * Represents a time slot from From to To, labelled HH:mm - HH:mm, whose text colour follows
 * whether the slot can be selected.
 */
using System.Drawing;
using Selnoren.Apps.Domain;
using MvvmCross;

namespace Selnoren.Core.Models.List.Rows
{
	public class ReservationPeriodTimeModel : BaseModel
	{
		public readonly System.DateTime From;
		public readonly System.DateTime To;

		public ReservationPeriodTimeModel(System.DateTime from, System.DateTime to, bool selectable) : base()
		{
			// This must be set before Selectable, because the Selectable setter reads its colours
			// from here.
			_configuration = Mvx.IoCProvider.Resolve<IAppSettings>();

			From = from;
			To = to;
			Selectable = selectable;
		}

		public string Label => From.ToString("HH:mm") + " - " + To.ToString("HH:mm");

		public bool Selectable
		{
			get => _selectable;
			set
			{
				_selectable = value;
				// Selectable slots use MainTextColor and the others use GrayColor. Only
				// TextColor's change is raised, not Selectable's.
				TextColor = _selectable ? _configuration.MainTextColor : _configuration.GrayColor;
			}
		}

		public Color TextColor
		{
			get => _textColor;
			set
			{
				_textColor = value;
				OnPropertyChanged(nameof(TextColor));
			}
		}

		/// <summary>
		/// Returns Label, so list or picker text matches the slot's range.
		/// </summary>
		public override string ToString()
		{
			return Label;
		}

		private bool _selectable;
		private Color _textColor;
	}
}
