/*
 * Loads the user's subscription, the platform object and the saved account, then turns them into
 * list sections of checkbox rows for email, push and, when the platform allows SMS, each mobile
 * number. Each row carries a command that flips the matching flag on the shared _subscription
 * object. Update then sends the whole subscription through AccountService and rebuilds Sections
 * from that same object. Initialize must have finished before any command fires, because
 * LoadSections and the commands read the fields it fills.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using Selnoren.Apps.Domain.API;
using Selnoren.Core.Models.List;
using Selnoren.Core.Models.Settings;
using Selnoren.Core.Extensions;
using MvvmCross.Commands;
using MvvmCross.Navigation;

namespace Selnoren.Core.ViewModels.Main.Settings
{
    public class NotificationSettingsViewModel : BaseViewModel
    {
        private Subscription _subscription;
        private PlatformObject _platform;
        private Apps.Domain.Database.SavedAccount _savedAccount;
        private IEnumerable<Section> _sections;
        
        public override async Task Initialize()
        {
            await base.Initialize();
            TaskNotifier = NaltaNotifyTask.Create(async () =>
                {
                    _subscription = await AccountService.GetSubscriptionAsync();
                    _platform = await PlatformService.GetPlatformAsync();
                    _savedAccount = await LocalStorage.GetSavedAccountAsync();
                    Sections = LoadSections();
                },
                HandleExceptionAsync);
        }

        private List<Section> LoadSections()
        {
            // With no subscription the view gets an empty list, so the email, push and SMS helpers
            // below never run against a null _subscription.
            if (_subscription == null)
            {
                return new List<Section>();
            }

            // Sections are appended in a fixed order (email, push, then SMS), and each helper may
            // decide to add nothing.
            List<Section> sections = new List<Section>();
            AddEmailSection(sections);
            AddPushSection(sections);
            // Only this check reads SmsAllowed, so the SMS section is left out entirely when the
            // platform disallows it.
            if (_platform.SmsAllowed)
            {
                AddSmsSection(sections);
            }

            return sections;
        }

        private void AddEmailSection(List<Section> sections)
        {
            // With no address there is no email section; otherwise the row title is the address
            // itself and its checked state comes from EmailNotifications.
            if (_subscription.Email == null)
            {
                return;
            }
            
            sections.Add(new Section
            {
                Title = "EmailAddress".Localize(),
                Items = new List<CheckBoxRowModel>
                {
                    new CheckBoxRowModel(_subscription.Email, _subscription.EmailNotifications, EmailCommand)
                }
            });
        }
        
        private void AddPushSection(List<Section> sections)
        {
            sections.Add(new Section
            {
                Title = "PushNotifications".Localize(),
                Items = new List<CheckBoxRowModel>
                {
                    new CheckBoxRowModel("PushNotifications".Localize(), _subscription.PushNotifications, PushCommand)
                }
            });
        }

        private void AddSmsSection(List<Section> sections)
        {
            // The comparison with true covers both a null Mobile (the ?. yields null) and an empty
            // one, and either case skips the section.
            if (_subscription.Mobile?.Any() != true)
            {
                return;
            }

            // Finds the fee details for the saved account's currency; the result is null when no
            // entry matches.
            var costPerSMSModel =
                _platform.CurrenciesLabelDetails.FirstOrDefault(x => x.Currency == _savedAccount.Currency);

            // With no match or a zero fee the title is just the label. Otherwise the fee is
            // appended with its currency: a fee whose invariant text contains a dot is formatted
            // with two decimals (0.1 gives 0.10), and a whole fee is printed as is (2 stays 2).
            sections.Add(new Section
            {
                Title = costPerSMSModel == null || costPerSMSModel.SmsFee == 0
                    ? "SmsNotifications".Localize()
                    : $"{"SmsNotifications".Localize()} ({costPerSMSModel.Currency} {(costPerSMSModel.SmsFee.ToString(CultureInfo.InvariantCulture).Contains(".") ? costPerSMSModel.SmsFee.ToString("0.00") : costPerSMSModel.SmsFee)}  {"PerSMS".Localize()})",
                Items = _subscription.Mobile?.Select(x => new CheckBoxRowModel(x.Number, x.Notification, MobileCommand)).ToList()
            });
        }

        /// <summary>
        /// Updates the users subscription
        /// </summary>
        private void Update()
        {
            // The subscription is sent as a whole, and the sections are rebuilt from the local
            // object afterwards rather than from a fresh fetch.
            TaskNotifier = NaltaNotifyTask.Create(async () =>
                {
                    await AccountService.UpdateSubscriptionAsync(_subscription);
                    Sections = LoadSections();
                },
                HandleExceptionAsync);
        }

        public IEnumerable<Section> Sections
        {
            get => _sections;
            set => SetProperty(ref _sections, value);
        }

        /// <summary>
        /// One bound command handles every tapped row by forwarding it to the Email, Push or Mobile
        /// command stored on that row.
        /// </summary>
        public IMvxCommand<CheckBoxRowModel> SelectedCommand => new MvxCommand<CheckBoxRowModel>(obj => { obj.Command.Execute(obj); });

        public IMvxCommand<CheckBoxRowModel> EmailCommand => new MvxCommand<CheckBoxRowModel>(async obj =>
        {
            // The flag is flipped on the shared object before Update sends it, so the rebuilt rows
            // show the new state.
            _subscription.EmailNotifications = !_subscription.EmailNotifications;
            Update();
        });

        public IMvxCommand<CheckBoxRowModel> PushCommand => new MvxCommand<CheckBoxRowModel>(async obj =>
        {
            _subscription.PushNotifications = !_subscription.PushNotifications;
            Update();
        });

        public IMvxCommand<CheckBoxRowModel> MobileCommand => new MvxCommand<CheckBoxRowModel>(async obj =>
        {
            // The tapped row is matched to phones by comparing its title with the number. Each
            // matching number is toggled and calls Update, so duplicate numbers trigger more than
            // one update.
            foreach (var phone in _subscription.Mobile)
            {
                if (obj.Title == phone.Number)
                {
                    _subscription.Mobile.ToList().First(x => x.Number == phone.Number).Notification =
                        !phone.Notification;
                    obj.Checked = phone.Notification;
                    Update();
                }
            }
        });

        /// <summary>
        /// A single back item bound to CloseCommand, placed on the left on iOS.
        /// </summary>
        public override IList<Models.UI.Menu.MenuItem> GetMenuItems()
        {
            return new List<Models.UI.Menu.MenuItem>
            {
                new Models.UI.Menu.MenuItem()
                {
                    Command = CloseCommand,
                    TranslationKey = "Close",
                    Icon = Models.UI.Menu.MenuItemIcon.Back,
                    IOSPosition = Models.UI.Menu.IOSPosition.Left,
                    AccessibilityIdentifier = "Nav_Btn_Back"
                }
            };
        }

        public override string GetTitle()
        {
            return "Notifications".Localize();
        }
    }
}
