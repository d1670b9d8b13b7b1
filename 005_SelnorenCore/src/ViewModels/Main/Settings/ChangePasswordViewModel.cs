/*
 * Backs a change-password screen: Initialize loads the saved account and builds three validated
 * fields, and the view binds to their rules and to the strength indicators. SaveCommand checks all
 * three fields, then asks the account service to change the password and closes the screen. The
 * current-password field must equal the password stored on the saved account, and the new password
 * must be non-empty and at least 8 characters long. Initialize must finish before SaveCommand
 * runs, because the command dereferences the three fields that Initialize creates.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Threading.Tasks;
using Selnoren.Core.Enums;
using Selnoren.Core.Extensions;
using Selnoren.Core.Helpers;
using Selnoren.Core.Models.UI;
using Selnoren.Core.Services.Interfaces.API;
using Selnoren.Core.Validation;
using Selnoren.Core.Validation.Rules;
using MvvmCross.Commands;
using Selnoren.Core.Models.UI.Menu;

namespace Selnoren.Core.ViewModels.Main.Settings
{
	public class ChangePasswordViewModel : BaseViewModel
	{
		readonly IAccountService _accountService;

		Apps.Domain.Database.SavedAccount _account;

		ValidatableObject<string> _currentPassword;
		ValidatableObject<string> _newPassword;
		ValidatableObject<string> _newPasswordRepeat;

		string _newPasswordStrength;
		string _newPasswordRepeatStrength;
		Color _newPasswordStrengthColor;
		Color _newPasswordRepeatStrengthColor;

		public ChangePasswordViewModel(IAccountService accountService)
		{
			_accountService = accountService;
		}

		public override async Task Initialize()
		{
			await base.Initialize();

			// _account must be non-null here. Its Password is passed into the current-password
			// rule below as a value, so that rule keeps comparing against the password as it was
			// when the screen initialized.
			_account = await LocalStorage.GetSavedAccountAsync();

			CurrentPassword = new ValidatableObject<string>
			{
				Validations =
				{
					new IsNotNullOrEmptyRule<string>(),
					new EqualToRule<string>(_account.Password)
					{
						ValidationMessage = "PasswordMismatchCurrentPassword".Localize()
					}
				}
			};
			NewPassword = new ValidatableObject<string>
			{
				OnValueChanged = s =>
				{
					// Below 8 characters only the text is cleared and the colour keeps its last
					// value. For example, typing "abcdefgh" and then deleting one character blanks
					// the text but leaves the colour set by the 8-character check.
					if (string.IsNullOrEmpty(s) || s.Length < 8)
					{
						NewPasswordStrength = string.Empty;
						return;
					}

					var strengthType = PasswordHelper.CheckPasswordStrength(s);

					NewPasswordStrengthColor = PasswordHelper.GetStrengthColor(strengthType);
					NewPasswordStrength = PasswordHelper.GetStrengthText(strengthType);
				},
				Validations =
				{
					new IsNotNullOrEmptyRule<string>(),
					new MinLengthRule<string>(8)
					{
						ValidationMessage = "PasswordSizeError".Localize()
					}
				}
			};
			// NewPassword is passed to the repeat field's rule as the field object, so the
			// assignment just above must come first. The repeat field gets its own strength
			// indicator, computed the same way, but it has no non-empty or minimum-length rule of
			// its own.
			NewPasswordRepeat = new ValidatableObject<string>
			{
				OnValueChanged = s =>
				{
					if (string.IsNullOrEmpty(s) || s.Length < 8)
					{
						NewPasswordRepeatStrength = string.Empty;
						return;
					}

					var strengthType = PasswordHelper.CheckPasswordStrength(s);

					NewPasswordRepeatStrengthColor = PasswordHelper.GetStrengthColor(strengthType);
					NewPasswordRepeatStrength = PasswordHelper.GetStrengthText(strengthType);
				},
				Validations =
				{
					new EqualToValidatableRule<string>(NewPassword)
					{
						ValidationMessage = "PasswordMismatch".Localize()
					},
				}
			};
		}

		public string CurrentPasswordLabel => "CurrentPassword".Localize();

		public string NewPasswordLabel => "NewPassword".Localize();

		public string RepeatPasswordLabel => "RepeatNewPassword".Localize();

		public string SaveLabel => "Save".Localize();

		public ValidatableObject<string> CurrentPassword
		{
			get => _currentPassword;
			set
			{
				_currentPassword = value;
				RaisePropertyChanged();
			}
		}

		public ValidatableObject<string> NewPassword
		{
			get => _newPassword;
			set
			{
				_newPassword = value;
				RaisePropertyChanged();
			}
		}

		public ValidatableObject<string> NewPasswordRepeat
		{
			get => _newPasswordRepeat;
			set
			{
				_newPasswordRepeat = value;
				RaisePropertyChanged();
			}
		}

		public string NewPasswordStrength
		{
			get => _newPasswordStrength;
			set
			{
				_newPasswordStrength = value;
				RaisePropertyChanged();
			}
		}

		public string NewPasswordRepeatStrength
		{
			get => _newPasswordRepeatStrength;
			set
			{
				_newPasswordRepeatStrength = value;
				RaisePropertyChanged();
			}
		}

		public Color NewPasswordStrengthColor
		{
			get => _newPasswordStrengthColor;
			set
			{
				_newPasswordStrengthColor = value;
				RaisePropertyChanged();
			}
		}

		public Color NewPasswordRepeatStrengthColor
		{
			get => _newPasswordRepeatStrengthColor;
			set
			{
				_newPasswordRepeatStrengthColor = value;
				RaisePropertyChanged();
			}
		}
		
		/// <summary>
		/// A new command is built on each get. Because the checks use ||, they stop at the first
		/// invalid field, and later fields are not validated on that tap. The new password is
		/// passed first and the current one second. If the service throws, HandleExceptionAsync
		/// receives the exception and CloseAsync is skipped.
		/// </summary>
		public IMvxCommand SaveCommand => new MvxCommand(() => TaskNotifier = NaltaNotifyTask.Create(async () =>
		{
			if (!CurrentPassword.Validate() || !NewPassword.Validate() || !NewPasswordRepeat.Validate())
			{
				DialogService.Alert("FieldInvalid".Localize());
				return;
			}

			await _accountService.ChangePasswordAsync(NewPassword.Value, CurrentPassword.Value);
			await CloseAsync();
		}, HandleExceptionAsync));
		
		/// <summary>
		/// A single back button bound to CloseCommand, placed on the left on iOS.
		/// </summary>
		public override IList<MenuItem> GetMenuItems()
		{
			return new List<MenuItem>
			{
				new MenuItem()
				{
					Command = CloseCommand,
					TranslationKey = "Close",
					Icon = MenuItemIcon.Back,
					IOSPosition = IOSPosition.Left,
					AccessibilityIdentifier = "Nav_Btn_Back"
				}
			};
		}

		public override string GetTitle()
		{
			return "EditPassword".Localize();
		}
	}
}
