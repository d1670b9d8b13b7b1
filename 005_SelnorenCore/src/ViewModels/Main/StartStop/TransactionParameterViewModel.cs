/*
 * Shows the session questions for a connector or reservation as rows ending in a Confirm button,
 * and decides where to go once the answers validate. Prepare stores the navigation parameter,
 * which is also saved to the bundle as JSON and restored from it, so the screen can be rebuilt
 * after the view model is recreated. Initialize turns each question into a row model, and
 * GetQuestions reads the answered questions back out of Models. ConfirmCommand validates every
 * question row, then opens booking confirmation for a reservation start, opens booking for a
 * reservation or predetermined usage, or otherwise asks for confirmation and starts the session.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Selnoren.Apps.Domain.API;
using Selnoren.Core.Models;
using Selnoren.Core.Models.List.Rows;
using Selnoren.Core.Models.List.Rows.Interfaces;
using Selnoren.Core.Models.UI;
using Selnoren.Core.Models.UI.Menu;
using Selnoren.Core.PresentationHints;
using Selnoren.Core.Services.Interfaces.API;
using Selnoren.Core.Extensions;
using Selnoren.Core.ViewModels.Main.StartStop.Parameters;
using MvvmCross.Commands;
using MvvmCross.Presenters.Hints;
using MvvmCross.ViewModels;
using Newtonsoft.Json;
using Xamarin.Essentials;
using EParameterName = Selnoren.Apps.Domain.API.EParameterName;

namespace Selnoren.Core.ViewModels.Main.StartStop
{
    public class TransactionParameterViewModel : BaseViewModel<TransactionStartParameters>
    {
        TransactionStartParameters _parameter;
        readonly IConnectorService _connectorService;

        List<BaseModel> _models;

        public TransactionParameterViewModel(IConnectorService connectorService)
        {
            _connectorService = connectorService;
        }

        public override void Prepare(TransactionStartParameters parameter)
        {
            _parameter = parameter;
        }

        protected override void SaveStateToBundle(IMvxBundle bundle)
        {
            base.SaveStateToBundle(bundle);
            bundle.Data["parameter"] = JsonConvert.SerializeObject(_parameter);
        }

        /// <summary>
        /// Restoring goes through Prepare, so the restored parameter lands in the same field as a
        /// fresh navigation. The bundle must hold the key written by SaveStateToBundle.
        /// </summary>
        protected override void ReloadFromBundle(IMvxBundle state)
        {
            base.ReloadFromBundle(state);
            Prepare(JsonConvert.DeserializeObject<TransactionStartParameters>(state.Data["parameter"]));
        }

        public override async Task Initialize()
        {
            await base.Initialize();

            var questions = new List<BaseModel>();

            // Questions must be non-null. Object-length questions get their own row model and
            // every other question uses the general one, and both are given the subscription.
            foreach (var parameter in _parameter.Questions)
            {
                if (parameter.Name == EParameterName.OBJECT_LENGTH)
                {
                    questions.Add(new SessionQuestionLengthModel(parameter, _parameter.Subscription));
                    continue;
                }
                questions.Add(new SessionQuestionModel(parameter, _parameter.Subscription));
            }
            
            // The Confirm button is appended as the last row. GetQuestions filters Models by
            // interface, so only question rows are read back.
            questions.Add(new ButtonActionRowModel("Confirm".Localize(), ConfirmCommand));

            
            Models = questions;
        }

        public List<BaseModel> Models
        {
            get => _models;
            set
            {
                _models = value; 
                RaisePropertyChanged();
            }
        }

        public IMvxCommand ConfirmCommand => new MvxCommand(() => TaskNotifier = NaltaNotifyTask.Create(async () =>
        {
            var selectedQuestions = GetQuestions();
            // Every question is validated before the check, so each row gets its state updated
            // even after an earlier row has failed.
            selectedQuestions.ForEach(x => x.Validate());
            
            if (!selectedQuestions.TrueForAll(x => x.IsValid()))
            {
                // An invalid person-count answer gets its own message and takes precedence over
                // any other invalid answer. Any other failure shows a generic message. In both
                // cases nothing is navigated to or started.
                if (selectedQuestions.Any(x =>
                    x.GetQuestion().Name == EParameterName.NR_OF_PERSONS && !x.IsValid()))
                {
                    DialogInteraction.Raise(new Dialog
                    {
                        Message = "NrOfPersonsInvalid".Localize(),
                        PositiveButton = "OK".Localize(),
                        Action = _ => { }
                    });
                    return;
                }
                DialogInteraction.Raise(new Dialog
                {
                    Message = "InvalidValue".Localize(),
                    PositiveButton = "OK".Localize(),
                    Action = _ => { }
                });
                return;
            }

            // The order of these checks matters. A reservation start is handled first and goes to
            // confirmation with only the connector, the transaction and the questions, and no
            // location.
            if (_parameter.IsReservationStart)
            {
                await NavigateAsync<TransactionBookingConfirmationViewModel, TransactionBookingParameters>(
                    new TransactionBookingParameters
                    {
                        Connector = _parameter.Connector,
                        Transaction = _parameter.Transaction,
                        Questions = GetQuestions().Select(x => x.GetQuestion()).ToList()
                    });
                return;
            }
            
            // When IsReservation is false, Connector is dereferenced here, so a non-reservation
            // start needs a connector. Location and its Services must be non-null on this path,
            // and when no service matches, ServiceObject is null.
            if (_parameter.IsReservation || _parameter.Connector.StartWithPredeterminedUsage)
            {
                await NavigateAsync<TransactionBookingViewModel, TransactionBookingParameters>(
                    new TransactionBookingParameters
                    {
                        IsReservation = _parameter.IsReservation,
                        Connector = _parameter.Connector,
                        // A reservation comes without a connector: ConnectorList asks its questions only for ELECTRICITY.
                        ServiceObject = _parameter.Location.Services.FirstOrDefault(service => service.ServiceType == (_parameter.Connector?.ServiceType ?? EServiceType.ELECTRICITY.ToString())),
                        Location = _parameter.Location,
                        Questions = GetQuestions().Select(x => x.GetQuestion()).ToList()
                    });
                return;
            }

            // The direct start path asks for confirmation first, and declining returns without
            // doing anything.
            DialogService.Alert("StartSupply".Localize(),
                "StartSupplyConfirmationDescription".Localize(_parameter.Connector.ExternalId,
                    _parameter.Connector.Location),
                "StartSupply".Localize(), "Cancel".Localize(), (s) =>
                {
                    if (!s)
                        return;
                    TaskNotifier = NaltaNotifyTask.Create(async () =>
                        {

                            // A transaction in the blocked state is restarted through its own
                            // call; otherwise a new session is started on the connector. Both
                            // calls receive the questions freshly read from the rows.
                            if (_parameter.Transaction != null && _parameter.Transaction.StateTranslation.TypeEnum == ESessionState.SESSION_BLOCKED)
                            {
                                await _connectorService.StartBlockedSessionAsync(_parameter.Transaction, GetQuestions().Select(x => x.GetQuestion()).ToList());
                            }
                            else
                            {
                                await _connectorService.StartSessionAsync(_parameter.Connector,
                                GetQuestions().Select(x => x.GetQuestion()).ToList());
                            }
                            
                            // The review flag is read right after the session call. On iOS an
                            // extra presentation hint runs before the return to
                            // StartStopViewModel, and when the flag is set, the connector's
                            // external id is stored under the review key after that navigation.
                            var showReview = await LocalStorage.GetSecureAsync<bool>(Apps.Domain.Enumeration.Keys.TimeForReview);

                            if (DeviceInfo.Platform == DevicePlatform.iOS)
                                await ChangePresentationAsync(new CloseMainTillTabPresentationHint());
                            
                            await ChangePresentationAsync(new MvxPagePresentationHint(typeof(StartStopViewModel)));
                            if (showReview)
                            {
                                await LocalStorage.SetSecureAsync(Apps.Domain.Enumeration.Keys.ConnectorForReview,
                                    _parameter.Connector.ExternalId);
                            }
                        },
                        HandleExceptionAsync);
                });
        }));

        /// <summary>
        /// Returns the rows that implement ISessionQuestion, as a new list in the order they appear
        /// in Models. _models must already be set, so this depends on Initialize having run.
        /// </summary>
        List<ISessionQuestion> GetQuestions() => _models.Where(x => x.GetType().GetInterfaces()
            .Contains(typeof(ISessionQuestion))).Cast<ISessionQuestion>().ToList();

        /// <summary>
        /// For a non-reservation title with no connector, the result is the localized word followed
        /// by a trailing space.
        /// </summary>
        public override string GetTitle()
        {
            if (!_parameter.IsReservation)
                return $"{"Connector".Localize()} {_parameter.Connector?.ExternalId}";
            return "Reserve".Localize();
        }
        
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
    }
}
