/*
 * Shows the details of one reservation as a single list section of key/value rows separated by
 * divider rows, and lets the user cancel a reservation whose state is Reserved. Prepare stores the
 * reservation and builds the rows, so it must run before anything reads the reservation; restoring
 * saved state also goes back through Prepare. CancelCommand asks for confirmation in a dialog,
 * sends the cancellation, replaces the stored reservation with the one the service returns and
 * rebuilds the rows. That rebuild also refreshes CanCancel and removes the cancel button once the
 * state is no longer Reserved.
 */
using System.Collections.Generic;
using System.Linq;
using Selnoren.Apps.Domain.API;
using Selnoren.Core.Extensions;
using Selnoren.Core.Models;
using Selnoren.Core.Models.List;
using Selnoren.Core.Models.List.Rows;
using Selnoren.Core.Models.UI.Menu;
using Selnoren.Core.Services.Interfaces.API;
using MvvmCross.Commands;
using MvvmCross.ViewModels;
using Newtonsoft.Json;

namespace Selnoren.Core.ViewModels.Main.Reservation
{
    public class ReservationDetailViewModel : BaseViewModel<ReservationObject>
    {
        private readonly IReservationService _reservationService;

        public ReservationDetailViewModel(IReservationService reservationService)
        {
            _reservationService = reservationService;
        }

        /// <summary>
        /// Reservation currently shown, replaced after a cancellation by the object the service
        /// returns. CreateSections dereferences it without a null check, so it must be set before
        /// the rows are built.
        /// </summary>
        private ReservationObject _parameter;
        public override void Prepare(ReservationObject parameter)
        {
            _parameter = parameter;
            CreateSections();
        }

        protected override void SaveStateToBundle(IMvxBundle bundle)
        {
            base.SaveStateToBundle(bundle);

            // Stored as JSON so the reservation can be restored when the view model is recreated;
            // ReloadFromBundle reads the same key back.
            bundle.Data["parameter"] = JsonConvert.SerializeObject(_parameter);
        }

        protected override void ReloadFromBundle(IMvxBundle state)
        {
            base.ReloadFromBundle(state);

            // Calling Prepare rather than only setting the field means the rows are rebuilt from
            // the restored reservation.
            Prepare(JsonConvert.DeserializeObject<ReservationObject>(state.Data["parameter"]));
        }

        public string CancelLabel => "Cancel".Localize();

        /// <summary>
        /// Null-safe because bindings may read it before Prepare runs. It has no setter, so
        /// CreateSections raises its change notification by hand.
        /// </summary>
        public bool CanCancel => _parameter?.StateEnum == EReservationState.Reserved;

        /// <summary>
        /// Price text of the cancellation tariff found in the pricing list, or null when there is
        /// none; it decides which confirmation message CancelCommand shows.
        /// </summary>
        private string _cancellationFee;

        private List<Section> _sections;
        public List<Section> Sections
        {
            get => _sections;
            set
            {
                _sections = value;
                RaisePropertyChanged();
            }
        }

        private void CreateSections()
        {
            // Rows come in this order: id, type, period, location, status and costs, with dividers
            // between the groups. The period uses arrival and checkout times when the start and
            // end dates are equal, and the start and end dates otherwise, all formatted as
            // dd-MM-yyyy HH:mm. Costs are cents divided by 100 with the "F" format, so 1250 shows
            // as 12.50 in a culture with two decimals and a period separator.
            List<BaseModel> items = new List<BaseModel>
            {
                new KeyValueRowModel
                {
                    TranslatedKey = "ReservationId".Localize(),
                    TranslatedValue = _parameter.ReservationId.ToString()
                },
                new KeyValueRowModel
                {
                    TranslatedKey = "Type".Localize(),
                    TranslatedValue = _parameter.ServiceDescription
                },
                new DeviderRowModel(),
                new KeyValueRowModel
                {
                    TranslatedKey = "Periode".Localize(),
                    TranslatedValue = _parameter.StartDate == _parameter.EndDate ? $"{_parameter.TimeOfArrival:dd-MM-yyyy HH:mm} - {_parameter.CheckoutTime:dd-MM-yyyy HH:mm}" : $"{_parameter.StartDate:dd-MM-yyyy HH:mm} - {_parameter.EndDate:dd-MM-yyyy HH:mm}"
                },
                new DeviderRowModel(),
                new KeyValueRowModel
                {
                    TranslatedKey = "Location".Localize(),
                    TranslatedValue = _parameter.LocationName
                },
                new DeviderRowModel(),
                new KeyValueRowModel
                {
                    TranslatedKey = "Status".Localize(),
                    TranslatedValue = _parameter.StateDescription
                },

                new DeviderRowModel(),

                new KeyValueRowModel
                {
                    TranslatedKey = "Costs".Localize(),
                    TranslatedValue = (_parameter.TotalCostsCents / 100.0).ToString("F")
                },
            };

            // Reset before scanning so that a fee from an earlier build, such as the one before a
            // cancellation, does not carry over.
            _cancellationFee = null;

            if (_parameter.PricingInformation != null)
            {
                // Each tariff adds a divider and a row with a value but no key. If several tariffs
                // are cancellation tariffs, the last one sets the fee.
                for (int i = 0; i < _parameter.PricingInformation.Count(); i++)
                {
                    var item = _parameter.PricingInformation.ElementAt(i);
                    items.Add(new DeviderRowModel());
                    items.Add(new KeyValueRowModel
                    {
                        TranslatedValue = item.FullPriceString
                    });

                    if (item.TypeEnum == ETariffType.CANCELLATION_RESERVATION)
                    {
                        _cancellationFee = item.PriceString;
                    }
                }
            }

            // The cancel button is added under the same condition that CanCancel checks.
            if (_parameter.StateEnum == EReservationState.Reserved)
            {
                items.Add(new DeviderRowModel());
                items.Add(new ButtonActionRowModel(CancelLabel, CancelCommand));
            }

            Sections = new List<Section>
            {
                new Section
                {
                    Items = items
                }
            };
            RaisePropertyChanged(nameof(CanCancel));
        }

        public IMvxCommand CancelCommand
        {
            get
            {
                // A new command object is created each time this property is read.
                return new MvxCommand(() =>
                {
                    DialogService.Alert("Cancel".Localize(), string.IsNullOrEmpty(_cancellationFee) ? "AreYouSureYouWantToCancelReservationNoCosts".Localize() : "AreYouSureYouWantToCancelReservation".Localize(_cancellationFee), "No".Localize(), "Yes".Localize(), (b) =>
                    {
                        // A true result from the dialog callback stops here; only a false result
                        // goes on to the cancellation.
                        if (b)
                            return;

                        TaskNotifier = SyterelNotifyTask.Create(async () =>
                        {
                            // The returned reservation replaces the stored one. Rebuilding the
                            // rows afterwards updates the status, the fee and the cancel button.
                            _parameter = await _reservationService.CancelReservationAsync(_parameter.ReservationId);
                            CreateSections();
                        }, HandleExceptionAsync);
                    });
                });
            }
        }

        public override IList<MenuItem> GetMenuItems()
        {
            // The only menu item is Close, placed on the left on iOS.
            return new List<MenuItem>
                  {
                    new MenuItem { Command = CloseCommand, TranslationKey = "Close", Icon = MenuItemIcon.Back, IOSPosition = IOSPosition.Left, AccessibilityIdentifier = "Nav_Btn_Back" }
                  };
        }

        public override string GetTitle() => "ReservationOverview".Localize();
    }
}
