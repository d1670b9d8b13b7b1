/*
 * Turns either a connector or a transaction into a bindable list row with a name, image, status
 * text, colour, accessory and occupancy flags. The two data constructors chain to the
 * parameterless one, so the app settings are resolved before any colour is read. They then fill
 * the name and image and hand off to SetStatus or SetTransactionStatus. Each of those reads only
 * the object its constructor stored. UpdateRuntime later recomputes the time-dependent texts
 * against the current clock, and ClickCommand is assigned from outside.
 */
using Selnoren.Apps.Domain;
using Selnoren.Apps.Domain.API;
using Selnoren.Core.Enums;
using Selnoren.Core.Extensions;
using Selnoren.Core.Helpers;
using MvvmCross;
using MvvmCross.Commands;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Timers;

namespace Selnoren.Core.Models.List
{
    /// <summary>
    /// Every property setter raises OnPropertyChanged even when the value is unchanged, so each
    /// UpdateRuntime call notifies the view again.
    /// </summary>
    public class ConnectorModel : BaseModel
    {
        #region Public Properties

        /// <summary>
        /// Set only by the connector constructor and null for rows built from a transaction, which
        /// UpdateRuntime allows for with the null-conditional check.
        /// </summary>
        public readonly Connector Connector;
        /// <summary>
        /// Set only by the transaction constructor and null for connector rows.
        /// </summary>
        public readonly Transaction Transaction;
        internal readonly bool ShouldShowReservationRunTime;

        /// <summary>
        /// Starts at None, and that is what the row keeps for any connector state the switch in
        /// SetStatus does not list.
        /// </summary>
        private ListAccessory _accessory = ListAccessory.None;

        public ListAccessory Accessory
        {
            get => _accessory;
            set
            {
                _accessory = value;
                OnPropertyChanged(nameof(Accessory));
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

        private string _name;

        public string Name
        {
            get => _name;
            set
            {
                _name = value;
                OnPropertyChanged(nameof(Name));
            }
        }

        private bool _isOccupied;

        public bool IsOccupied
        {
            get => _isOccupied;
            set
            {
                _isOccupied = value;
                OnPropertyChanged(nameof(IsOccupied));
            }
        }

        private string _runTime;

        public string Runtime
        {
            get => _runTime;
            set
            {
                _runTime = value;
                OnPropertyChanged(nameof(Runtime));
            }
        }

        /// <summary>
        /// Becomes true only in SetStatus, for an occupied or not-connected washing machine or wash
        /// center. Nothing shown resets it to false.
        /// </summary>
        private bool _shouldShowRuntime;

        public bool ShouldShowRuntime
        {
            get => _shouldShowRuntime;
            set
            {
                _shouldShowRuntime = value;
                OnPropertyChanged(nameof(ShouldShowRuntime));
            }
        }

        private string _status;

        public string Status
        {
            get => _status;
            set
            {
                _status = value;
                OnPropertyChanged(nameof(Status));
            }
        }

        private Color _statusColor;

        public Color StatusColor
        {
            get => _statusColor;
            set
            {
                _statusColor = value;
                OnPropertyChanged(nameof(StatusColor));
            }
        }

        private bool _isFaulted;

        public bool IsFaulted
        {
            get => _isFaulted;
            set
            {
                _isFaulted = value;
                OnPropertyChanged(nameof(IsFaulted));
            }
        }

        /// <summary>
        /// Receives the row itself as its parameter. It is assigned by whoever builds the list, not
        /// by the constructors.
        /// </summary>
        public IMvxCommand<ConnectorModel> ClickCommand { get; set; }

        #endregion Public Properties

        #region Constructors

        /// <summary>
        /// Builds the row from a connector. Example: with no optional name and external id 3, the
        /// name is the localized word for Connector followed by "3"; with optional name "Left", it
        /// is "Left (3)".
        /// </summary>
        public ConnectorModel(Connector connector, LocationType locationType) : this()
        {
            Connector = connector;
            // The image depends on both the connector's service type and the location type.
            Image = ImageHelper.GetServiceImage(connector.ServiceTypeEnum, locationType);

            Name = string.IsNullOrEmpty(connector.OptionalName) ? $"{StringExtensions.Localize("Connector")} {connector.ExternalId}" : $"{connector.OptionalName} ({connector.ExternalId})";
            // SetStatus reads Connector, so Connector must already be assigned when this runs.
            SetStatus(connector.StateEnum);
        }

        /// <summary>
        /// Builds the row from a transaction. The service type comes from its service object, and
        /// the name is built from the connector fields stored on the transaction, in the same
        /// format as the connector constructor.
        /// </summary>
        public ConnectorModel(Transaction transaction, LocationType locationType) : this()
        {
            Transaction = transaction;
            Image = ImageHelper.GetServiceImage(transaction.ServiceObject.ServiceTypeEnum, locationType);

            Name = string.IsNullOrEmpty(transaction.ConnectorOptionalName) ? $"{StringExtensions.Localize("Connector")} {transaction.ConnectorId}" : $"{transaction.ConnectorOptionalName} ({transaction.ConnectorId})";
            SetTransactionStatus();
        }

        /// <summary>
        /// Resolves the app settings from the IoC container into _configuration. The other
        /// constructors chain here first so the colours are available to the status methods.
        /// </summary>
        public ConnectorModel() => _configuration = Mvx.IoCProvider.Resolve<IAppSettings>();

        #endregion Constructors

        #region Private Methods

        /// <summary>
        /// Maps a connector state to a colour, an accessory and flags. The status text always comes
        /// from the connector's own description and IsFaulted starts false. States not listed keep
        /// the default colour, the None accessory and IsOccupied false.
        /// </summary>
        private void SetStatus(EConnectorState state)
        {
            Status = Connector.StateDescription;
            IsFaulted = false;

            switch (state)
            {
                // An available connector can be started, so it gets the Start accessory and the
                // primary text colour.
                case EConnectorState.AVAILABLE:
                    StatusColor = _configuration.OverridePrimaryTxt;
                    Accessory = ListAccessory.Start;
                    break;

                // These three states share the occupied colour and no accessory. Runtime text is
                // shown only for washing machines and wash centers that are not in the Reserved
                // state.
                case EConnectorState.OCCUPIED:
                case EConnectorState.NotConnected:
                case EConnectorState.Reserved:
                    StatusColor = _configuration.OccupiedColor;
                    Accessory = ListAccessory.None;
                    IsOccupied = true;
                    // Checks Connector.StateEnum, which on the constructor path is the same value
                    // that was passed in as state.
                    if (Connector.StateEnum != EConnectorState.Reserved)
                    {
                        if (Connector.ServiceTypeEnum == EServiceType.WASHING_MACHINE ||
                            Connector.ServiceTypeEnum == EServiceType.WashCenter)
                        {
                            ShouldShowRuntime = true;
                            // Runtime is read once here and refreshed later by UpdateRuntime while
                            // ShouldShowRuntime stays true.
                            Runtime = Connector.RunTimeText;
                        }
                    }
                    break;

                case EConnectorState.FAULTED:
                    StatusColor = _configuration.OccupiedColor;
                    Accessory = ListAccessory.None;
                    // The chained assignment sets IsOccupied first and then IsFaulted, both
                    // through their setters.
                    IsFaulted = IsOccupied = true;
                    break;

                // NotYet is shown in the occupied colour but still offers Start; UpdateRuntime
                // turns its status into a reservation countdown.
                case EConnectorState.NotYet:
                    StatusColor = _configuration.OccupiedColor;
                    Accessory = ListAccessory.Start;
                    IsOccupied = true;
                    break;
            }
        }

        /// <summary>
        /// Derives the row from the transaction's session state, and a reserved session is checked
        /// first. Otherwise stoppability decides between Stop and no accessory, and both of those
        /// cases clear the status text. UpdateRuntime fills it with a duration only while the
        /// session state is SESSION_ON.
        /// </summary>
        private void SetTransactionStatus()
        {
            Status = Transaction.StateTranslation.Name;
            IsFaulted = false;

            if (Transaction.StateTranslation.TypeEnum == ESessionState.SESSION_RESERVED)
            {
                // A reserved session looks like an occupied connector but keeps the Start
                // accessory.
                StatusColor = _configuration.OccupiedColor;
                Accessory = ListAccessory.Start;
                IsOccupied = true;
            }
            else if (Transaction.Stoppability.ValueEnum == ESessionStoppability.STOPPABLE)
            {
                Status = null;
                Accessory = ListAccessory.Stop;
            }
            else
            {
                Status = null;
                Accessory = ListAccessory.None;
            }
        }

        #endregion Private Methods

        #region public

        /// <summary>
        /// Recomputes the time-dependent texts from the current clock, so they only advance when
        /// this is called again. The NotYet branch needs Connector and the SESSION_ON branch needs
        /// Transaction; the null-conditional checks let each row skip the branch that does not
        /// apply.
        /// </summary>
        public void UpdateRuntime()
        {
            // ShouldShowRuntime is only set on the connector path, so Connector is non-null
            // whenever Runtime is refreshed here.
            if (ShouldShowRuntime)
                Runtime = Connector.RunTimeText;

            if (Connector?.StateEnum == EConnectorState.NotYet)
            {
                // Example: with 1 hour 5 minutes 9 seconds left, the status is the state
                // description plus "01:05:09". Once the reservation end has passed it shows
                // "00:00" instead.
                if (Connector.Reservation.EndDateTime > DateTime.Now)
                {
                    Status = $"{Connector.StateDescription} {Connector.Reservation.TimeLeft.ToString(@"hh\:mm\:ss")}";
                }
                else
                {
                    Status = $"{Connector.StateDescription} 00:00";
                }
            }
            else if (Transaction?.StateTranslation.TypeEnum == ESessionState.SESSION_ON)
            {
                // A running session switches to the primary text colour, replacing any colour set
                // earlier, and shows the localized "Duration" label followed by the elapsed time.
                StatusColor = _configuration.OverridePrimaryTxt;
                Status = $"{StringExtensions.Localize("Duration")}: {Transaction.GetDuration()}";
            }
        }

        #endregion public
    }
}
