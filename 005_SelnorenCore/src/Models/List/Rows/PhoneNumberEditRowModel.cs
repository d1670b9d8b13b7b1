/*
 * Edits one mobile number as a national number plus a chosen country. The full constructor splits
 * the stored number with the PhoneNumbers library and matches its country code against the
 * supplied countries. CountryClickCommand lets the user pick another country from a dialog. Any
 * later edit to Number or to the country clears IsValid, which only a successful parse sets to
 * true.
 */
using Selnoren.Apps.Domain.API;
using Selnoren.Core.Extensions;
using Selnoren.Core.Services.Interfaces;
using MvvmCross;
using MvvmCross.Commands;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
namespace Selnoren.Core.Models.List.Rows
{
	public class PhoneNumberEditRowModel : BaseModel
	{
		private List<Country> _countries;
		private string _number;
		private string _selectedCountryValue;
		private bool _isvalid;
		private bool _showDelete = true;

		public PhoneNumberEditRowModel()
		{
		}

		public PhoneNumberEditRowModel(Mobile mobile, List<Country> countries,
			IMvxCommand<PhoneNumberEditRowModel> deleteCommand, IMvxCommand<PhoneNumberEditRowModel> validateCommand)
		{
			Mobile = mobile;
			DeleteCommand = deleteCommand;
			ValidateCommand = validateCommand;

			_countries = countries;

			// With a null mobile nothing is parsed, so Number and the country stay null and
			// IsValid stays false.
			if (mobile != null)
			{
				try
				{
					PhoneNumbers.PhoneNumberUtil phoneNumberUtil = PhoneNumbers.PhoneNumberUtil.GetInstance();
					// A null default region makes Parse require an international number with a
					// leading plus sign. Anything that throws, including a null countries list,
					// falls to the catch, which shows the raw number as not valid.
					PhoneNumbers.PhoneNumber phoneNumber = phoneNumberUtil.Parse(mobile.Number, null);

					Number = phoneNumber.NationalNumber.ToString();
					// Codes are compared as text after stripping the plus sign, so +31 matches a
					// parsed code of 31. If nothing matches, the country stays unset.
					SetSelectedCountry(countries.FirstOrDefault(x => x.CountryPhoneCode.Replace("+", "") == phoneNumber.CountryCode.ToString()));

					// This must follow the Number assignment, because the Number setter clears
					// IsValid.
					IsValid = true;
				}
				catch (Exception)
				{
					Number = mobile.Number;
					IsValid = false;
				}
			}
		}

		public Mobile Mobile { get; }
		public Country SelectedCountry { get; private set; }

		/// <summary>
		/// Keeps the commands out of Newtonsoft.Json serialization of the row.
		/// </summary>
		[JsonIgnore]
		public IMvxCommand<PhoneNumberEditRowModel> DeleteCommand { get; }
		[JsonIgnore]
		public IMvxCommand<PhoneNumberEditRowModel> ValidateCommand { get; }

		public string ValidateLabel => "Validate".Localize();

		public string Number
		{
			get => _number;
			set
			{
				_number = value;
				// Any edit marks the number as not valid.
				IsValid = false;
				OnPropertyChanged(nameof(Number));
			}
		}

		public string SelectedCountryValue
		{
			get => _selectedCountryValue;
			set
			{
				_selectedCountryValue = value;
				OnPropertyChanged(nameof(SelectedCountryValue));
			}
		}

		public bool ShowDelete
		{
			get => _showDelete;
			set
			{
				_showDelete = value;
				OnPropertyChanged(nameof(ShowDelete));
			}
		}

		void SetSelectedCountry(Country country)
		{
			SelectedCountry = country;
			// Shown as the country code, a space and the phone code, for example NL +31. It is
			// null when there is no country.
			SelectedCountryValue = country != null ? country.CountryCode + " " + country.CountryPhoneCode : null;
		}

		/// <summary>
		/// Each read builds a new command. The picker receives the full country list and the
		/// current selection, and the chosen item must be a Country for the cast to succeed.
		/// Picking one clears IsValid before the selection is updated.
		/// </summary>
		public IMvxCommand CountryClickCommand => new MvxCommand(() =>
		{
			var dialogService = Mvx.IoCProvider.Resolve<IDialogService>();
			dialogService.ShowPickerDialog(_countries,
				 s =>
				 {
					 var country = (Country)s;

					 IsValid = false;

					 SetSelectedCountry(country);
				 }, SelectedCountry, "DisplayPopup");
		});

		public bool IsValid
		{
			get => _isvalid;
			set
			{
				_isvalid = value;
				OnPropertyChanged(nameof(IsValid));
			}
		}
	}
}
