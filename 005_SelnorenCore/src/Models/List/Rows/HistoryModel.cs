/*
 * Turns either a Transaction or a ReservationObject into one history list row. Each constructor
 * resolves IAppSettings, stores its source and fills the row's name, image and accessory, plus up
 * to three detail texts with their colours. Every setter raises a property change, so calling
 * SetInformation or SetReservationInformation again refreshes a bound row. ClickCommand is left
 * for the owner to assign.
 */
using Selnoren.Apps.Domain;
using Selnoren.Apps.Domain.API;
using Selnoren.Apps.Domain.Extensions;
using Selnoren.Core.Enums;
using Selnoren.Core.Extensions;
using Selnoren.Core.Helpers;
using MvvmCross;
using System.Drawing;
using Plugin.Multilingual;
using MvvmCross.Commands;

namespace Selnoren.Core.Models.List.Rows
{
	public class HistoryModel : BaseModel
	{
		/// <summary>
		/// Each constructor sets only one of these, and the other stays null.
		/// </summary>
		public readonly Transaction Transaction;
		public readonly ReservationObject Reservation;

		public HistoryModel(Transaction transaction) : base()
		{
			// This must be resolved before SetInformation runs, because that method reads its
			// colours from here.
			_configuration = Mvx.IoCProvider.Resolve<IAppSettings>();

			Transaction = transaction;
			SetInformation();
		}

		public HistoryModel(ReservationObject reservation) : base()
		{
			_configuration = Mvx.IoCProvider.Resolve<IAppSettings>();

			Reservation = reservation;
			SetReservationInformation();
		}

		/// <summary>
		/// Builds the row in stages, and later stages overwrite earlier ones. Session state picks
		/// the details and accessory, stoppability can downgrade the accessory, and counter and
		/// correction types replace the details. A message timestamp is checked last and overrides
		/// the accessory. For example, an idle transaction whose LastMessageRetrievedTsUnix is 0
		/// ends with ChatBubbleOutline rather than Start.
		/// </summary>
		public void SetInformation()
		{
			Image = ImageHelper.GetServiceImage(Transaction.ServiceObject.ServiceTypeEnum, LocationType.Mobile);
			// Without an optional name, the row reads as the localized Connector text plus the id.
			// With a name, it shows the name followed by the id in brackets, for example Bay A
			// (3).
			Name = string.IsNullOrEmpty(Transaction.ConnectorOptionalName) ? $"{StringExtensions.Localize("Connector")} {Transaction.ConnectorId}" : $"{Transaction.ConnectorOptionalName} ({Transaction.ConnectorId})";
			FirstDetailColor = _configuration.OverridePrimaryTxt;
			SecondDetailColor = _configuration.SubTextColor;
			// FromArgb with three arguments gives opaque red, with alpha 255.
			ThirdDetailColor = Color.FromArgb(255, 0, 0);

			bool valid;
			// Parking and SmartAccess show the start date and time, while other services show the
			// date alone. If the formatter reports the value as not valid, the localized Later
			// text replaces it.
			if (Transaction.ServiceObject.ServiceTypeEnum == EServiceType.Parking || Transaction.ServiceObject.ServiceTypeEnum == EServiceType.SmartAccess)
				FirstDetail = DateTimeExtensions.FormatDateTime(Transaction.UnixStartDate.UnixToDateTime(), out valid);
			else
				FirstDetail = DateTimeExtensions.FormatDate(Transaction.UnixStartDate.UnixToDateTime(), out valid);
			if (!valid) FirstDetail = StringExtensions.Localize("Later");

			// A started Parking or SmartAccess session leaves its second and third details unset.
			// Other services show the localized Status label and the state name.
			if (Transaction.StateTranslation.TypeEnum == ESessionState.Start)
			{
				if (Transaction.ServiceObject.ServiceTypeEnum != EServiceType.Parking && Transaction.ServiceObject.ServiceTypeEnum != EServiceType.SmartAccess)
				{
					SecondDetail = StringExtensions.Localize("Status");
					ThirdDetail = Transaction.StateTranslation.Name;
				}
				Accessory = ListAccessory.Stop;
			}
			else if (Transaction.StateTranslation.TypeEnum == ESessionState.Idle)
			{
				SecondDetail = StringExtensions.Localize("Status");
				ThirdDetail = Transaction.StateTranslation.Name;
				Accessory = ListAccessory.Start;
			}
			else
			{
				Accessory = ListAccessory.Arrow;

				// An end date is shown only outside Parking and SmartAccess, only when UnixEndDate
				// is non-zero, and only if the end date formats as valid. Otherwise the second and
				// third details stay unset.
				if (Transaction.ServiceObject.ServiceTypeEnum != EServiceType.Parking && Transaction.ServiceObject.ServiceTypeEnum != EServiceType.SmartAccess && Transaction.UnixEndDate != 0)
				{
					var endDate = Transaction.EndDate.FormatDateTime(out valid);
					if (valid)
					{
						SecondDetail = StringExtensions.Localize("Till");
						ThirdDetail = endDate;
					}
				}
			}

			// A missing Stoppability counts as stoppable; only an explicit non-STOPPABLE value
			// downgrades Stop or Start to an Arrow.
			bool canStopTransaction = Transaction.Stoppability != null ? Transaction.Stoppability.ValueEnum == ESessionStoppability.STOPPABLE : true;

			if (!canStopTransaction)
			{
				Accessory = ListAccessory.Arrow;
			}

			ESessionType sessionType = Transaction.TypeTranslation.TypeEnum;
			// Counter transactions and corrections show just their type name, clearing whatever
			// the state branches put in the second and third details.
			if (sessionType == ESessionType.COUNTER_TRANSACTION || sessionType == ESessionType.CORRECTION)
			{
				FirstDetail = Transaction.TypeTranslation.Name;
				SecondDetail = null;
				ThirdDetail = null;
			}

			// A null LastMessageRetrievedTsUnix leaves the accessory as it is. Any value replaces
			// it with a chat bubble, and exactly 0 picks the outline variant.
			if (Transaction.LastMessageRetrievedTsUnix != null)
			{
				Accessory = ListAccessory.ChatBubble;
				if (Transaction.LastMessageRetrievedTsUnix == 0)
				{
					Accessory = ListAccessory.ChatBubbleOutline;
				}
			}
		}

		public void SetReservationInformation()
		{
			// Only FirstDetailColor is set here, so the second and third colours keep their
			// default Color values.
			FirstDetailColor = _configuration.OverridePrimaryTxt;

			Image = ImageHelper.GetServiceImage(Reservation.ServiceTypeEnum, LocationType.Mobile);
			Name = Reservation.LocationName;
			Accessory = ListAccessory.Arrow;

			// When StartDate equals EndDate, the range is built from TimeOfArrival and
			// CheckoutTime instead. Both forms use dd-MM-yyyy HH:mm on each side of a dash.
			FirstDetail = Reservation.StartDate == Reservation.EndDate ? $"{Reservation.TimeOfArrival:dd-MM-yyyy HH:mm} - {Reservation.CheckoutTime:dd-MM-yyyy HH:mm}" : $"{Reservation.StartDate:dd-MM-yyyy HH:mm} - {Reservation.EndDate:dd-MM-yyyy HH:mm}";
			SecondDetail = string.Empty;
			ThirdDetail = string.Empty;
		}

		/// <summary>
		/// A transaction row reads its own start, and a reservation row reads the reservation's.
		/// </summary>
		public long UnixStartDate => Transaction?.UnixStartDate ?? Reservation.StartDateUnix;

		public ListAccessory Accessory
		{
			get => _accessory;
			set
			{
				_accessory = value;
				OnPropertyChanged(nameof(Accessory));
			}
		}

		public string Name
		{
			get => _name;
			set
			{
				_name = value;
				OnPropertyChanged(nameof(Name));
			}
		}

		public string Image
		{
			get => _image;
			set
			{
				_image = value;
				OnPropertyChanged(nameof(Image));
			}
		}

		public string FirstDetail
		{
			get => _firstDetail;
			set
			{
				_firstDetail = value;
				OnPropertyChanged(nameof(FirstDetail));
			}
		}

		public string SecondDetail
		{
			get => _secondDetail;
			set
			{
				_secondDetail = value;
				OnPropertyChanged(nameof(SecondDetail));
			}
		}

		public string ThirdDetail
		{
			get => _thirdDetail;
			set
			{
				_thirdDetail = value;
				OnPropertyChanged(nameof(ThirdDetail));
			}
		}

		public Color FirstDetailColor
		{
			get => _firstDetailColor;
			set
			{
				_firstDetailColor = value;
				OnPropertyChanged(nameof(FirstDetailColor));
			}
		}

		public Color SecondDetailColor
		{
			get => _secondDetailColor;
			set
			{
				_secondDetailColor = value;
				OnPropertyChanged(nameof(SecondDetailColor));
			}
		}

		public Color ThirdDetailColor
		{
			get => _thirdDetailColor;
			set
			{
				_thirdDetailColor = value;
				OnPropertyChanged(nameof(ThirdDetailColor));
			}
		}

		public IMvxCommand<HistoryModel> ClickCommand { get; set; }

		/// <summary>
		/// Rows start with no accessory until a Set method assigns one.
		/// </summary>
		private ListAccessory _accessory = ListAccessory.None;
		private string _name;
		private string _image;
		private string _firstDetail;
		private string _secondDetail;
		private string _thirdDetail;
		private Color _firstDetailColor;
		private Color _secondDetailColor;
		private Color _thirdDetailColor;
	}
}
