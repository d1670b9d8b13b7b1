/*
 * Shows the last screen of registration. It builds the congratulation text from localized pieces
 * plus the support email from AppSettings, and offers a Next command that closes the whole
 * navigation stack. It keeps no state: every label is read again from localization or AppSettings
 * on each get.
 */
using System;
using System.Collections.Generic;
using Selnoren.Core.Extensions;
using Selnoren.Core.Models.UI.Menu;
using Selnoren.Core.PresentationHints;
using MvvmCross.Commands;
using MvvmCross.Presenters.Hints;
using MvvmCross.ViewModels;
using MvvmCross.Views;

namespace Selnoren.Core.ViewModels.Registration
{
    public class CongratulationsViewModel : BaseViewModel
    {
        #region Labels

        /// <summary>
        /// Gets the congratulations title label.
        /// </summary>
        public string CongratulationsTitleLabel
        {
            get
            {
                return StringExtensions.Localize("CongratulationsTitle");
            }
        }

        /// <summary>
        /// Gets the first part of the congratulations text.
        /// </summary>
        public string CongratulationsTextPart1
        {
            get
            {
                // Uses the same key and extra string.Empty argument as the first part of
                // Congratulations, so the split view and the combined view show the same opening
                // text.
                return StringExtensions.Localize("CongratulationsText", string.Empty);
            }
        }

        /// <summary>
        /// Gets the support email shown in the congratulations text.
        /// </summary>
        public string CongratulationsTextEmail
        {
            get
            {
                return AppSettings.SupportEmail;
            }
        }

        /// <summary>
        /// Gets the second part of the congratulations text.
        /// </summary>
        public string CongratulationsTextPart2
        {
            get
            {
                return StringExtensions.Localize("CongratulationsText2");
            }
        }

        /// <summary>
        /// Gets the full congratulations text.
        /// </summary>
        public string Congratulations
        {
            get
            {
                // Joins part 1, the support email, part 2 and the closing text with single spaces,
                // for views that show one string instead of the separate pieces. For example, "A",
                // "x@y", "B", "C" give "A x@y B C".
                return $"{StringExtensions.Localize("CongratulationsText", string.Empty)} {AppSettings.SupportEmail} {StringExtensions.Localize("CongratulationsText2")} {StringExtensions.Localize("CongratulationsText3")}";
            }
        }

        /// <summary>
        /// Gets the enjoy label.
        /// </summary>
        public string CongratulationsEnjoyLabel
        {
            get
            {
                return StringExtensions.Localize("CongratulationsText3");
            }
        }

        /// <summary>
        /// Gets the next label.
        /// </summary>
        public string NextLabel
        {
            get
            {
                return StringExtensions.Localize("Next");
            }
        }

        #endregion

        #region Commands

        /// <summary>
        /// Gets the next command.
        /// </summary>
        public IMvxCommand NextCommand
        {
            get
            {
                return new MvxCommand(async () =>
                {
                    // A CloseStackPresentationHint closes the whole stack, not just this screen,
                    // so Next never returns to the account-information step.
                    await base.ChangePresentationAsync(new CloseStackPresentationHint());
                });
            }
        }

        #endregion

        /// <summary>
        /// Same title key as AccountInformationViewModel, so the title does not change across the
        /// registration steps.
        /// </summary>
        public override string GetTitle()
        {
            return "RegisterTitle".Localize();
        }

        public override IList<MenuItem> GetMenuItems()
        {
            return new List<MenuItem>()
            {
               new MenuItem
               {
                        // Uses CloseStackCommand, like the previous step's menu, so Close leaves
                        // the whole registration flow.
                        Command = CloseStackCommand,
                        TranslationKey = "Close",
                        Icon = MenuItemIcon.Close,
                        IOSPosition = IOSPosition.Left,
                        AccessibilityIdentifier = "Nav_Btn_Close",
                }
            };
        }
    }
}
