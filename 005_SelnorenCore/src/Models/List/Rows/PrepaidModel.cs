/*
 * Turns a PrepaidMutation into a balance history row. The constructor resolves IAppSettings and
 * then calls SetInformation. That method picks an icon from the mutation's service type and copies
 * its description, formatted time, amount and resulting balance into notifying properties. Calling
 * SetInformation again re-applies the same mutation.
 */
using Selnoren.Apps.Domain;
using Selnoren.Apps.Domain.API;
using Selnoren.Apps.Domain.Extensions;
using Selnoren.Core.Extensions;
using Selnoren.Core.Helpers;
using MvvmCross;
using MvvmCross.Commands;
using System;
using System.Drawing;
using Plugin.Multilingual;
namespace Selnoren.Core.Models.List.Rows
{
	public class PrepaidModel : BaseModel
	{
		public readonly PrepaidMutation PrepaidMutation;

		public PrepaidModel(PrepaidMutation mutation) : base()
		{
			// This must be resolved before SetInformation, which reads OverridePrimaryTxt from it.
			_configuration = Mvx.IoCProvider.Resolve<IAppSettings>();

			PrepaidMutation = mutation;
			SetInformation();
		}

		public void SetInformation()
		{
			// An empty service type shows the balance icon; a service type that does not parse to
			// a known enum value shows the OTHER service icon.
			if (!string.IsNullOrEmpty(PrepaidMutation.ServiceType))
			{
                // Enum.TryParse is case-sensitive here, so a value that differs only in case falls
                // back to OTHER. A numeric string parses even when no member has that value.
                if (Enum.TryParse(PrepaidMutation.ServiceType, out EServiceType serviceType))
                {
					Image = ImageHelper.GetServiceImage(serviceType, LocationType.Mobile);
				}
                else 
				{
					Image = ImageHelper.GetServiceImage(EServiceType.OTHER, LocationType.Mobile);
				}
			} else
			{
				Image = ImageHelper.GetSaldoIcon();
			}

			Name = PrepaidMutation.MutationDescription;
			// The valid flag is discarded, so whatever text the formatter returns is shown.
			DateTime = PrepaidMutation.MutationDateTime.FormatDateTime(out bool valid);
			// The amount and the balance are taken as the strings the mutation carries, with no
			// formatting here.
			Mutation = PrepaidMutation.MutationValue;
			BalanceAfter = PrepaidMutation.BalanceAfterValue;
			DateTimeColor = _configuration.OverridePrimaryTxt;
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

		public string DateTime
		{
			get => _dateTime;
			set
			{
				_dateTime = value;
				OnPropertyChanged(nameof(DateTime));
			}
		}

		public string Mutation
		{
			get => _mutation;
			set
			{
				_mutation = value;
				OnPropertyChanged(nameof(Mutation));
			}
		}

		public string BalanceAfter
		{
			get => _balanceAfter;
			set
			{
				_balanceAfter = value;
				OnPropertyChanged(nameof(BalanceAfter));
			}
		}
		public Color DateTimeColor
		{
			get => _dateTimeColor;
			set
			{
				_dateTimeColor = value;
				OnPropertyChanged(nameof(DateTimeColor));
			}
		}

		private string _name;
		private string _image;
		private string _dateTime;
		private string _mutation;
		private string _balanceAfter;
		private Color _dateTimeColor;
	}
}
