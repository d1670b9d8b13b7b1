/*
 * Lets the user set a preferred location on the subscription by entering a connector ID, checking
 * it with the location service and saving the updated subscription. The subscription arrives as
 * the navigation parameter and is kept in the bundle as JSON, so it survives the view model being
 * recreated. It is fetched from the account service only when none was passed. CheckCommand fills
 * the shown names and copies the found location's ExternalId onto the subscription. SaveCommand
 * then sends that same subscription and closes.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Selnoren.Apps.Domain.API;
using Selnoren.Core.Extensions;
using Selnoren.Core.Models.UI.Menu;
using Selnoren.Core.Services.Interfaces.API;
using MvvmCross.Commands;
using MvvmCross.ViewModels;
using Newtonsoft.Json;

namespace Selnoren.Core.ViewModels.Main.Settings
{
    public class LocationViewModel : BaseViewModel<Subscription>
    {
        private Subscription _subscription;
        private readonly IAccountService _accountService;
        private readonly ILocationService _locationService;
        private bool _saveEnabled;
        private string _connectorId;
        private bool _preferredVisible;
        private string _topLevelName;
        private string _locationName;
        private SimpleLocation _location;

        public LocationViewModel(ILocationService locationService, IAccountService accountService)
        {
            _locationService = locationService;
            _accountService = accountService;
        }

        /// <summary>
        /// Also used on the restore path from ReloadFromBundle, so _subscription is set the same
        /// way in both cases.
        /// </summary>
        public override void Prepare(Subscription parameter)
        {
            _subscription = parameter;

        }

        protected override void SaveStateToBundle(IMvxBundle bundle)
        {
            base.SaveStateToBundle(bundle);

            // Stored under "parameter", the same key that ReloadFromBundle reads.
            bundle.Data["parameter"] = JsonConvert.SerializeObject(_subscription);
        }

        protected override void ReloadFromBundle(IMvxBundle state)
        {
            base.ReloadFromBundle(state);

            Prepare(JsonConvert.DeserializeObject<Subscription>(state.Data["parameter"]));
        }

        public override async Task Initialize()
        {
            await base.Initialize();

            // A passed or restored subscription is used as it is, and the server is not asked.
            if (_subscription != null)
                return;

            TaskNotifier = SyterelNotifyTask.Create(async () =>
            {
                _subscription = await _accountService.GetSubscriptionAsync();

            }, HandleExceptionAsync);
        }

        public string CheckLabel => "Check".Localize();

        public string LocationTitleLabel => "PreferredLocation".Localize();

        public string DescriptionLabel => "RegistrationLocationConnectorDescription".Localize();

        public string SaveLabel => "Save".Localize();

        public string CodeplaceHolder => "00000";

        public bool SaveEnabled
        {
            get => _saveEnabled;
            set
            {
                _saveEnabled = value;
                RaisePropertyChanged("SaveEnabled");
            }
        }

        public string ConnectorId
        {
            get => _connectorId;
            set
            {
                _connectorId = value;
                RaisePropertyChanged("ConnectorId");
            }
        }

        public bool PreferredVisible
        {
            get => _preferredVisible;
            set
            {
                _preferredVisible = value;
                RaisePropertyChanged("PreferredVisible");
            }
        }

        public string TopLevelName
        {
            get => _topLevelName;
            set
            {
                _topLevelName = value;
                RaisePropertyChanged("TopLevelName");
            }
        }

        public string LocationName
        {
            get => _locationName;
            set
            {
                _locationName = value;
                RaisePropertyChanged("LocationName");
            }
        }

        public SimpleLocation Location
        {
            get => _location;
            set
            {
                _location = value;
                RaisePropertyChanged("Location");
            }
        }

        public IMvxCommand CheckCommand => new MvxCommand(async () =>
        {
            // Empty input is rejected with an alert before any service call.
            if (string.IsNullOrEmpty(ConnectorId))
            {
                DialogService.Alert("FieldInvalid".Localize());
                return;
            }

            TaskNotifier = SyterelNotifyTask.Create(async () =>
            {
                // Location is set first and the names are read from it; the subscription change
                // stays in memory until SaveCommand.
                Location = await _locationService.GetShortLocationByConnectorAsync(ConnectorId);
                TopLevelName = Location.TopLevelName;
                LocationName = Location.Name;
                _subscription.LocationExternalId = Location.ExternalId;
                // The save button and the preferred-location block are shown only after a
                // successful check.
                SaveEnabled = PreferredVisible = true;

            }, exception =>
            {
                //failed
                SaveEnabled = PreferredVisible = false;
                // A failed lookup hides the result and disables saving, but a LocationExternalId
                // set by an earlier successful check stays on the subscription.
                HandleExceptionAsync(exception);
            });
        });

        public IMvxCommand SaveCommand => new MvxCommand(async () =>
        {
            TaskNotifier = SyterelNotifyTask.Create(async () =>
            {
                // Closing runs only after the update completes; if the update fails, the error
                // goes to HandleExceptionAsync and the screen stays open.
                await _accountService.UpdateSubscriptionAsync(_subscription);
                CloseCommand?.Execute();

            }, HandleExceptionAsync);
        });

        public override string GetTitle() => "PreferredLocation".Localize();

        /// <summary>
        /// A single back item bound to CloseCommand.
        /// </summary>
        public override IList<MenuItem> GetMenuItems() =>
            new List<MenuItem>
            {
                new MenuItem
                {
                    Command = CloseCommand,
                    TranslationKey = "Close",
                    Icon = MenuItemIcon.Back,
                    IOSPosition = IOSPosition.Left,
                    AccessibilityIdentifier = "Nav_Btn_Back"
                }
            };
    }
}
