/*
 * Shows a read-only summary of a pending reservation and, on confirmation, books it through the
 * reservation service. Prepare, or ReloadFromBundle after the app is restored, stores the
 * ServiceReservationParameter. Initialize turns that parameter into one section of key/value rows
 * for the view. ConfirmCommand sends the stored time, location id and service type to the service.
 * It then changes navigation to the history screen, first closing the main tab on iOS.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Selnoren.Core.Extensions;
using Selnoren.Core.Models;
using Selnoren.Core.Models.List;
using Selnoren.Core.Models.List.Rows;
using Selnoren.Core.Models.UI.Menu;
using Selnoren.Core.PresentationHints;
using Selnoren.Core.Services.Interfaces.API;
using Selnoren.Core.ViewModels.Main.StartStop.Parameters;
using MvvmCross.Commands;
using MvvmCross.Presenters.Hints;
using MvvmCross.ViewModels;
using Newtonsoft.Json;
using Xamarin.Essentials;

namespace Selnoren.Core.ViewModels.Main.StartStop
{
    public class ReservationConfirmationViewModel : BaseViewModel<ServiceReservationParameter>
    {
        private readonly IReservationService _reservationService;
        /// <summary>
        /// Initialize and ConfirmCommand both read this without null checks, so Prepare must have
        /// run first.
        /// </summary>
        private ServiceReservationParameter _parameter;
        private List<Section> _sections;

        public ReservationConfirmationViewModel(IReservationService reservationService)
        {
            _reservationService = reservationService;
        }

        public override void Prepare(ServiceReservationParameter parameter)
        {
            _parameter = parameter;
        }

        protected override void SaveStateToBundle(IMvxBundle bundle)
        {
            base.SaveStateToBundle(bundle);
            // The parameter is stored as JSON under "parameter" so ReloadFromBundle can rebuild it
            // with the same key after the view model is recreated.
            bundle.Data["parameter"] = JsonConvert.SerializeObject(_parameter);
        }

        protected override void ReloadFromBundle(IMvxBundle state)
        {
            base.ReloadFromBundle(state);
            // Reuses Prepare so restored and freshly navigated instances end up in the same state
            // before Initialize.
            Prepare(JsonConvert.DeserializeObject<ServiceReservationParameter>(state.Data["parameter"]));
        }

        public override async Task Initialize()
        {
            await base.Initialize();

            // Row order here is display order: location, service type, period, then any cost rows.
            List<BaseModel> row = new List<BaseModel>
            {
                new KeyValueRowModel
                {
                    TranslatedKey = "Location".Localize(),
                    TranslatedValue = _parameter.Location.Name,
                }
            };

            // The service name comes from the location's own service entry whose type matches the
            // chosen one; if none matches, the value is null and the row shows no text.
            row.Add(new KeyValueRowModel
            {
                TranslatedKey = "Type".Localize(),
                TranslatedValue = _parameter.Location.Services.FirstOrDefault(x => x.ServiceTypeEnum == _parameter.ServiceTypeObject.ServiceTypeEnum)?.GetServiceName()
            });

            // Only the start carries a date, because the end is assumed to fall on the same day,
            // giving e.g. "dd-MM-yyyy 10:00 - 10:30".
            row.Add(new KeyValueRowModel
            {
                TranslatedKey = "ReservationPeriod".Localize(),
                TranslatedValue = $"{_parameter.ReservationTime.From:dd-MM-yyyy HH:mm} - {_parameter.ReservationTime.To:HH:mm}"
            });

            if (_parameter.Location.Pricing != null)
            {
                var prices = new List<KeyValueRowModel>();
                // Every pricing entry for the chosen service type adds one row per price
                // component, so several entries or components give several cost rows.
                var sentPriceObject = _parameter.Location.Pricing.Where(x => x.ServiceTypeEnum == _parameter.ServiceTypeObject.ServiceTypeEnum);
                foreach (var priceObject in sentPriceObject)
                {
                    if (priceObject.ComponentPriceObjects != null && priceObject.ComponentPriceObjects.Any())
                    {
                        for (int j = 0; j < priceObject.ComponentPriceObjects.Count(); j++)
                        {
                            var priceComponent = priceObject.ComponentPriceObjects.ElementAt(j);

                            prices.Add(new KeyValueRowModel
                            {
                                TranslatedValue = priceComponent.FullPriceString
                            });
                        }
                    }
                }

                if (prices.Any())
                {
                    // Only the first cost row gets the "Costs" label; the others show just their
                    // price string, so the rows read as one labelled group.
                    prices.FirstOrDefault().TranslatedKey = "Costs".Localize();
                    row.AddRange(prices);
                }
            }

            Sections = new List<Section>
            {
                new Section
                {
                    Items = row
                },
            };
        }

        public string ConfirmLabel => "Confirm".Localize();

        public List<Section> Sections
        {
            get => _sections;
            set
            {
                _sections = value;
                RaisePropertyChanged(nameof(Sections));
            }
        }

        /// <summary>
        /// If ReserveLocationAsync throws, the navigation steps below are skipped and the exception
        /// goes to HandleExceptionAsync.
        /// </summary>
        public IMvxCommand ConfirmCommand => new MvxCommand(() =>
        {
            TaskNotifier = SyterelNotifyTask.Create(async () =>
            {
                await _reservationService.ReserveLocationAsync(
                    _parameter.ReservationTime.From,
                    _parameter.Location.ExternalId,
                    _parameter.ServiceTypeObject.ServiceTypeEnum);

                // On iOS the main tab is closed before the history page is shown; other platforms
                // go straight to history.
                if (Xamarin.Essentials.DeviceInfo.Platform == DevicePlatform.iOS)
                {
                    await ChangePresentationAsync(new CloseMainTillTabPresentationHint());
                }

                await ChangePresentationAsync(new MvxPagePresentationHint(typeof(Selnoren.Core.ViewModels.Main.History.HistoryViewModel)));
            }, HandleExceptionAsync);
        });

        /// <summary>
        /// A single back-style close button, placed on the left on iOS.
        /// </summary>
        public override IList<MenuItem> GetMenuItems()
        {
            return new List<MenuItem>
            {
                new MenuItem
                {
                    Command = CloseCommand,
                    TranslationKey = "Close",
                    Icon = MenuItemIcon.Back,
                    IOSPosition = IOSPosition.Left,
                    AccessibilityIdentifier = "Nav_Btn_Back"
                },
            };
        }

        public override string GetTitle()
        {
            return "ReservationOverview".Localize();
        }
    }
}
