/*
 * Builds the bindable tile for one service at a location, either from a service object with its
 * list of transactions or from a single reserved connector. Each constructor resolves the app
 * settings and derives Status; the service-object constructor also derives TintColor. Each then
 * runs SetText, SetDuration and SetImageAndBorder in that order, and the border depends on Status,
 * so Status must be set first. SetText fills all labels once, while SetDuration rewrites only the
 * time-dependent ones and is what Refresh calls later. When a connector is present, its
 * reservation countdown overrides the transaction-based detail labels.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using Selnoren.Apps.Domain;
using Selnoren.Apps.Domain.API;
using Selnoren.Core.Enums;
using Selnoren.Core.Extensions;
using Selnoren.Core.Helpers;
using Selnoren.Core.Services.Interfaces;
using MvvmCross;

namespace Selnoren.Core.Models.View
{
    /// <summary>
    /// Status, tint, border and image are computed only in the constructors. After construction,
    /// only the detail labels and the connector-id label change, through Refresh.
    /// </summary>
    public class ServiceModel : BaseModel
    {
        /// <summary>
        /// Set only by the connector constructor. When non-null, SetText and SetDuration show its
        /// reservation countdown instead of transaction details.
        /// </summary>
        private readonly Connector _connector;
        /// <summary>
        /// Kept so SetImageAndBorder can pick the image variant for this location type.
        /// </summary>
        private readonly LocationType _locationType;

        /// <summary>
        /// Classifies the transactions into a ServiceStatus and tint before filling the labels.
        /// Examples: null or empty gives InActive; any reserved transaction gives Reserved, even
        /// next to running ones; a single transaction not in SESSION_ON gives Waiting; a single
        /// SESSION_ON transaction, or two or more non-reserved ones in any state, gives Active.
        /// </summary>
        public ServiceModel(ServiceObject serviceType, LocationType locationType, List<Transaction> transactions)
        {
            _configuration = Mvx.IoCProvider.Resolve<IAppSettings>();
            ServiceObject = serviceType;
            _locationType = locationType;
            Transactions = transactions;

            if (transactions != null && transactions.Any())
            {
                // The reservation check comes first, so it takes priority over every other state.
                if (Transactions.Any(x => x.StateTranslation.TypeEnum == ESessionState.SESSION_RESERVED))
                {
                    Status = ServiceStatus.Reserved;
                    TintColor = _colorService.ServiceDefaultColor;
                }
                else if (transactions.Count == 1 && transactions[0].StateTranslation.TypeEnum != ESessionState.SESSION_ON)
                {
                    // Only a lone transaction can be Waiting; two or more non-reserved
                    // transactions fall through to Active whatever their states.
                    Status = ServiceStatus.Waiting;
                    TintColor = _colorService.ServiceDefaultColor;
                }
                else
                {
                    // Only the Active status gets the active tint; every other status uses the
                    // default service colour.
                    Status = ServiceStatus.Active;
                    TintColor = _colorService.ServiceActiveColor;
                }
            }
            else
            {
                // With no transactions at all, the service is shown as inactive.
                Status = ServiceStatus.InActive;
                TintColor = _colorService.ServiceDefaultColor;
            }

            // SetText must run before SetDuration, because for phone charging SetDuration builds
            // the iOS label from the usage text that SetText wrote.
            SetText();
            SetDuration(); //To update the duration quickly on open
            // Runs last because the border colour is chosen from the Status set above.
            SetImageAndBorder();
        }

        /// <summary>
        /// Used for a reserved connector. Status is fixed to Reserved whatever transactions are
        /// passed, and TintColor is not assigned, so it stays null.
        /// </summary>
        public ServiceModel(Connector connector, LocationType locationType, List<Transaction> transactions)
        {
            _configuration = Mvx.IoCProvider.Resolve<IAppSettings>();
            _connector = connector;
            Transactions = transactions;
            // A service object is built from the connector's name and type so that SetText and
            // SetImageAndBorder can read ServiceObject just as in the other constructor.
            ServiceObject =
                new ServiceObject { Name = connector.GetServiceName(), ServiceType = connector.ServiceType };
            _locationType = locationType;
            Status = ServiceStatus.Reserved;
            SetText();
            SetDuration(); //To update the duration quickly on open
            SetImageAndBorder();
        }

        /// <summary>
        /// The list passed to the constructor, which may be null; the label code guards with
        /// Transactions?.Any().
        /// </summary>
        public List<Transaction> Transactions { get; }

        /// <summary>
        /// Resolved from the IoC container on every access rather than cached.
        /// </summary>
        private IColorService _colorService => Mvx.IoCProvider.Resolve<IColorService>();

        #region bindings

        /// <summary>
        /// Held as a string, unlike BorderColor, which is a Color.
        /// </summary>
        private string _tintColor;

        public string TintColor
        {
            get => _tintColor;
            set
            {
                _tintColor = value;
                OnPropertyChanged(nameof(TintColor));
            }
        }

        /// <summary>
        /// Labels and image are computed from this at construction. Assigning a new object later
        /// raises a notification but does not recompute them.
        /// </summary>
        private ServiceObject _serviceObject;

        public ServiceObject ServiceObject
        {
            get => _serviceObject;
            set
            {
                _serviceObject = value;
                OnPropertyChanged(nameof(ServiceObject));
            }
        }

        private string _serviceLabel;

        public string ServiceLabel
        {
            get => _serviceLabel;
            set
            {
                _serviceLabel = value;
                OnPropertyChanged(nameof(ServiceLabel));
            }
        }

        private string _image;

        public string Image
        {
            get => _image;
            set
            {
                _image = value;
                OnPropertyChanged(nameof(Image));
            }
        }

        private Color _borderColor;

        public Color BorderColor
        {
            get => _borderColor;
            set
            {
                _borderColor = value;
                OnPropertyChanged(nameof(BorderColor));
            }
        }

        /// <summary>
        /// Assigning Status later notifies the view but does not recompute BorderColor or
        /// TintColor, which are derived only in the constructors.
        /// </summary>
        private ServiceStatus _status;

        public ServiceStatus Status
        {
            get => _status;
            set
            {
                _status = value;
                OnPropertyChanged(nameof(Status));
            }
        }

        /// <summary>
        /// Service name from ServiceObject.GetServiceName(), set once in SetText.
        /// </summary>
        private string _productNameLabel;

        public string ProductNameLabel
        {
            get => _productNameLabel;
            set
            {
                _productNameLabel = value;
                OnPropertyChanged(nameof(ProductNameLabel));
            }
        }

        /// <summary>
        /// Holds the first transaction's connector id, or the connector's external id in the
        /// connector case. It is empty when several transactions are running.
        /// </summary>
        private string _connectorIdLabel;

        public string ConnectorIdLabel
        {
            get => _connectorIdLabel;
            set
            {
                _connectorIdLabel = value;
                OnPropertyChanged(nameof(ConnectorIdLabel));
            }
        }

        /// <summary>
        /// Name of the first transaction's state translation, or a single space when there are no
        /// transactions.
        /// </summary>
        private string _activelabel;

        public string Activelabel
        {
            get => _activelabel;
            set
            {
                _activelabel = value;
                OnPropertyChanged(nameof(Activelabel));
            }
        }

        /// <summary>
        /// For a single running phone-charging transaction, this joins the first and second detail
        /// labels with a newline; in every other case it mirrors ProductFirstDetailLabel.
        /// </summary>
        private string _productFirstDetailLabeliOS;

        public string ProductFirstDetailLabeliOS
        {
            get => _productFirstDetailLabeliOS;
            set
            {
                _productFirstDetailLabeliOS = value;
                OnPropertyChanged(nameof(ProductFirstDetailLabeliOS));
            }
        }

        private string _productFirstDetailLabel;

        public string ProductFirstDetailLabel
        {
            get => _productFirstDetailLabel;
            set
            {
                _productFirstDetailLabel = value;
                OnPropertyChanged(nameof(ProductFirstDetailLabel));
            }
        }

        /// <summary>
        /// Filled only for a single running phone-charging transaction, with the elapsed duration;
        /// otherwise it stays a single space.
        /// </summary>
        private string _productSecondDetailLabel;

        public string ProductSecondDetailLabel
        {
            get => _productSecondDetailLabel;
            set
            {
                _productSecondDetailLabel = value;
                OnPropertyChanged(nameof(ProductSecondDetailLabel));
            }
        }

        #endregion

        #region binding methods

        /// <summary>
        /// Recomputes only the time-dependent labels through SetDuration. Status, tint, border,
        /// image, Activelabel and the phone-charging usage text keep their values from
        /// construction.
        /// </summary>
        public void Refresh()
        {
            SetDuration();
        }

        /// <summary>
        /// Fills every text label from the first transaction and then, if present, from the
        /// connector. Only the first transaction's state is inspected: when it is not SESSION_ON,
        /// only Activelabel and ConnectorIdLabel get values and the detail labels stay single
        /// spaces.
        /// </summary>
        private void SetText()
        {
            ProductNameLabel = ServiceObject.GetServiceName();
            // The chained assignment resets five labels to a single space, each through its own
            // setter, so each raises a notification.
            ProductFirstDetailLabel = ProductSecondDetailLabel = ProductFirstDetailLabeliOS = Activelabel = ConnectorIdLabel = " ";

            if (Transactions?.Any() == true)
            {
                // Transactions[0] drives the labels; the others only count toward the
                // multi-transaction text.
                var firstTransaction = Transactions[0];
                Activelabel = firstTransaction.StateTranslation.Name;
                ConnectorIdLabel = firstTransaction.ConnectorId;

                if (firstTransaction.StateTranslation.TypeEnum == ESessionState.SESSION_ON)
                {
                    if (Transactions.Count == 1)
                    {
                        if (ServiceObject.ServiceTypeEnum == EServiceType.PhoneCharging)
                        {
                            // Example: Usage 2.5 with Unit kWh gives the localized "Used" followed
                            // by ": 2.5 kWh".
                            ProductFirstDetailLabel = $"{"Used".Localize()}: {firstTransaction.Usage} {firstTransaction.Unit}";
                            ProductSecondDetailLabel = $"{"Duration".Localize()}: {firstTransaction.GetDuration()}";
                            // The iOS label carries both lines in one string, separated by a
                            // newline with spaces on either side.
                            ProductFirstDetailLabeliOS = $"{ProductFirstDetailLabel} \n {ProductSecondDetailLabel}";
                        }
                        else if (ServiceObject.ServiceTypeEnum == EServiceType.ParkingZone)
                        {
                            // Parking texts depend on the transaction's internal status: Red shows
                            // when the next period starts, Green shows the expiry time, and any
                            // other status falls back to the elapsed duration.
                            switch (firstTransaction.InternalTransactionStatus)
                            {
                                case Apps.Domain.Enumeration.InternalTransactionStatus.Red:
                                    ProductFirstDetailLabel = ProductFirstDetailLabeliOS = string.Format($"Next period starts in {firstTransaction.ExpiresInFormat()}");
                                    break;

                                case Apps.Domain.Enumeration.InternalTransactionStatus.Green:
                                    ProductFirstDetailLabel = ProductFirstDetailLabeliOS = $"{"EndsAt".Localize()} {firstTransaction.ExpirationDueFormat()}";
                                    break;

                                default:
                                    ProductFirstDetailLabel = ProductFirstDetailLabeliOS = $"{"Duration".Localize()}: {firstTransaction.GetDuration()}";
                                    break;
                            }
                        }
                        else if (Transactions != null)
                        {
                            // Every other service type shows only the elapsed duration.
                            ProductFirstDetailLabel = ProductFirstDetailLabeliOS = $"{"Duration".Localize()}: {firstTransaction.GetDuration()}";
                        }
                        else
                        {
                            ProductFirstDetailLabel = ProductSecondDetailLabel =  ProductFirstDetailLabeliOS = "";
                        }
                    }
                    else
                    {
                        // With several running transactions no single connector id applies, so it
                        // is cleared. Example: three transactions give "3" followed by the
                        // localized "Transactions".
                        ConnectorIdLabel = string.Empty;
                        ProductFirstDetailLabel = ProductFirstDetailLabeliOS = $"{Transactions.Count} {"Transactions".Localize()}";
                    }
                }
            }

            // This block runs after the transaction block, so for a connector model the external
            // id and countdown overwrite whatever the transactions set.
            if (_connector != null)
            {
                ConnectorIdLabel = _connector.ExternalId;
                
                // Example: a reservation ending in 1 hour 5 minutes 9 seconds shows the state
                // description followed by "01:05:09". Once the end has passed, the suffix becomes
                // "00:00".
                if (_connector.Reservation.EndDateTime > DateTime.Now)
                {
                    ProductFirstDetailLabel = ProductFirstDetailLabeliOS = _connector.StateDescription + " " + _connector.Reservation.TimeLeft.ToString(@"hh\:mm\:ss");
                    return;
                }

                ProductFirstDetailLabel = ProductFirstDetailLabeliOS = _connector.StateDescription + " " + "00:00";
            }
        }

        /// <summary>
        /// Rewrites the labels that change with time. A connector model takes the reservation
        /// branch and returns early, so its transactions are never consulted here. For
        /// transactions, only a single SESSION_ON one is updated; with several running, the count
        /// text from SetText is left as it is.
        /// </summary>
        private void SetDuration()
        {
            if (_connector != null)
            {
                if (_connector.Reservation.EndDateTime > DateTime.Now)
                {
                    ProductFirstDetailLabel = ProductFirstDetailLabeliOS = _connector.StateDescription + " " + _connector.Reservation.TimeLeft.ToString(@"hh\:mm\:ss");
                    return;
                }

                ProductFirstDetailLabel = ProductFirstDetailLabeliOS = _connector.StateDescription + " " + "00:00";
                return;
            }

            if (Transactions?.Any() == true)
            {
                var firstTransaction = Transactions[0];

                if (firstTransaction.StateTranslation.TypeEnum == ESessionState.SESSION_ON && Transactions.Count == 1)
                {
                    if (ServiceObject.ServiceTypeEnum == EServiceType.PhoneCharging)
                    {
                        // Only the duration line is recomputed, while the usage line is reused
                        // from ProductFirstDetailLabel as SetText wrote it. The iOS text therefore
                        // combines the original usage with the new duration.
                        ProductSecondDetailLabel = $"{"Duration".Localize()}: {firstTransaction.GetDuration()}";
                        ProductFirstDetailLabeliOS = $"{ProductFirstDetailLabel} \n {ProductSecondDetailLabel}";
                    }
                    else
                    {
                        // Rewritten for every type except phone charging, restoring the first
                        // transaction's connector id.
                        ConnectorIdLabel = firstTransaction.ConnectorId;

                        if (ServiceObject.ServiceTypeEnum == EServiceType.ParkingZone)
                        {
                            // Same mapping as in SetText with Green listed first; the case order
                            // does not change the result.
                            switch (firstTransaction.InternalTransactionStatus)
                            {
                                case Apps.Domain.Enumeration.InternalTransactionStatus.Green:
                                    ProductFirstDetailLabel = ProductFirstDetailLabeliOS = $"{"EndsAt".Localize()} {firstTransaction.ExpirationDueFormat()}";
                                    break;
                                case Apps.Domain.Enumeration.InternalTransactionStatus.Red:
                                    ProductFirstDetailLabel = ProductFirstDetailLabeliOS = string.Format($"Next period starts in {firstTransaction.ExpiresInFormat()}");
                                    break;

                                default:
                                    ProductFirstDetailLabel = ProductFirstDetailLabeliOS = $"{"Duration".Localize()}: {firstTransaction.GetDuration()}";
                                    break;
                            }
                        }
                        else if (Transactions != null)
                        {
                            ProductFirstDetailLabel = ProductFirstDetailLabeliOS = $"{"Duration".Localize()}: {firstTransaction.GetDuration()}";
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Chooses the image from the service type and location type, and the border colour from
        /// Status.
        /// </summary>
        private void SetImageAndBorder()
        {
            Image = ImageHelper.GetServiceImage(ServiceObject.ServiceTypeEnum, _locationType);

            switch (Status)
            {
                case ServiceStatus.Active:
                    BorderColor = _configuration.StartStopBorderActive;
                    break;
                // Waiting and Reserved share the waiting border colour.
                case ServiceStatus.Waiting:
                case ServiceStatus.Reserved:
                    BorderColor = _configuration.StartStopBorderWaiting;
                    break;
                // InActive, and any other status value, gets the inactive border.
                default:
                    BorderColor = _configuration.StartStopBorderInActive;
                    break;
            }
        }

        #endregion
    }
}
