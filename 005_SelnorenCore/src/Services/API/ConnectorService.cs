/*
 * Wraps a connector repository for fetching connectors, reserving them, starting and stopping
 * charging-style sessions, listing a location's connectors, pricing a time window and reading the
 * first unavailable end day. Most API methods catch ApiException, hand it to CheckApiError and
 * then fall back to null or an empty list. Two builder methods produce SessionQuestion lists,
 * either from a location's service type or from a connector's required fields, prefilled from the
 * subscription or reservation. Their labels come from stored translations or from free-form
 * prompts in the current UI language. The start and cost methods take such answered lists and map
 * each question onto request fields by its Name.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Selnoren.Apps.Domain.API;
using Selnoren.Apps.Domain.API.Repositories;
using Selnoren.Apps.Domain.API.Requests;
using Selnoren.Apps.Domain.API.Responses;
using Selnoren.Apps.Domain.Exceptions;
using Selnoren.Apps.Domain.Services;
using Selnoren.Core.Services.Interfaces.API;
using MvvmCross;
using MvvmCross.Logging;
using Plugin.Multilingual;

namespace Selnoren.Core.Services.API
{
    /// <summary>
    /// Inherits CheckAuthenticationStatusAsync, CheckApiError and GetSourceChannel from
    /// BaseService, which the API-calling methods here rely on.
    /// </summary>
    public class ConnectorService : BaseService, IConnectorService
    {
        /// <summary>
        /// Performs the remote calls; the service shapes request bodies and mostly unwraps the
        /// Response field of what comes back.
        /// </summary>
        private readonly IConnectorRepository _connectorRepository;

        public ConnectorService(ILocalStorageService localStorage, IConnectorRepository connectorRepository) : base(localStorage)
        {
            _connectorRepository = connectorRepository;
        }

        public async Task<Connector> GetConnectorAsync(string connectorId)
        {
            // Awaited before the try, so anything it throws is not caught by the ApiException
            // handler below and reaches the caller.
            await CheckAuthenticationStatusAsync();

            try
            {
                // The null-conditional makes a null envelope yield null rather than a
                // NullReferenceException.
                return (await _connectorRepository.GetConnectorAsync(connectorId))?.Response;
            }
            catch (ApiException apiException)
            {
                // If CheckApiError returns normally, execution falls through to the null return
                // below.
                CheckApiError(apiException);
            }

            return null;
        }


        /// <summary>
        /// The transaction must be non-null, since ConnectorId is read without a check.
        /// </summary>
        public Task<Connector> GetConnectorAsync(Transaction transaction)
        {
            return GetConnectorAsync(transaction.ConnectorId);
        }


        /// <summary>
        /// Builds the session questions for a reservation of the given service type
        /// </summary>
        public List<SessionQuestion> GetReservationSessionQuestions(SplitLocation location, EServiceType serviceType, Subscription subscription)
        {
            // Returns an empty list when the location has no service type list or none of its
            // entries matches, which guarantees the First call below finds a match.
            if (location.ServiceTypes == null || location.ServiceTypes.All(x => x.ServiceTypeEnum != serviceType))
            {
                return new List<SessionQuestion>();
            }

            var questions = new List<SessionQuestion>();
            // Loaded once per call and searched per parameter; a null result is tolerated by the
            // ?. in the lookup and just leaves labels null.
            var translations = LocalStorageService.GetQuestionTranslations();

            // If several entries share the type, only the first is used.
            var serviceTypeData = location.ServiceTypes.First(x => x.ServiceTypeEnum == serviceType);

            // Questions come out in the order GetRequiredFieldsEnum yields the parameters.
            foreach (var parameter in serviceTypeData.GetRequiredFieldsEnum())
            {
                string value = null;

                switch (parameter)
                {
                    case EParameterName.OBJECT_LENGTH:
                        // Prefilled from the subscription's previous session; with no subscription
                        // the value stays null.
                        value = subscription?.PreviousObjectLength;
                        break;
                    case EParameterName.NR_OF_PERSONS:
                        // Number of persons is never prefilled here, and gets an empty string
                        // rather than null.
                        value = "";
                        break;
                    case EParameterName.OBJECT_NAME:
                        value = subscription?.PreviousObjectName;
                        break;
                    case EParameterName.OBJECT_LICENSEPLATE:
                        value = subscription?.PreviousObjectId;
                        break;
                    // Free-form integer questions take their label from the service type's own
                    // prompts, matched on the current UI culture's two-letter language, e.g.
                    // culture nl-NL gives nl, compared case-insensitively with LanguageCode; no
                    // value is prefilled.
                    case EParameterName.FREEFORM_INT:
                        questions.Add(new SessionQuestion
                        {
                            Name = parameter,
                            QuestionLabel = serviceTypeData.FreeFormQuestionInt?.FirstOrDefault(x => x.LanguageCode.Equals(CrossMultilingual.Current.CurrentCultureInfo.TwoLetterISOLanguageName, StringComparison.OrdinalIgnoreCase))?.LongPrompt
                        });
                        // Skips the generic Add below so the free-form question is not added a
                        // second time.
                        continue;
                }

                // Other parameters, including any not named in the switch, take their label from
                // the translation whose Identifier is built from the enum name, e.g. OBJECT_NAME
                // looks up EParameterQuestions.OBJECT_NAME_QUESTION; with no match the label is
                // null.
                questions.Add(new SessionQuestion { Name = parameter, Value = value, QuestionLabel = translations?.FirstOrDefault(x => x.Identifier == $"EParameterQuestions.{parameter}_QUESTION")?.Text });
            }

            return questions;
        }

        /// <summary>
        /// Builds the session questions for starting a session on a connector
        /// </summary>
        public List<SessionQuestion> GetConnectorSessionQuestions(Connector connector, Subscription subscription, ConnectorReservationObject connectorReservation)
        {
            // Any exception inside the body yields an empty list instead of reaching the caller.
            try
            {
                var questions = new List<SessionQuestion>();
                var translations = LocalStorageService.GetQuestionTranslations();

                List<EParameterName> parameters = new List<EParameterName>();

                // With a null connector, parameters stays empty and the check below returns an
                // empty list.
                if (connector != null)
                {
                    if (connector.RequiredFieldsEnum == null || !connector.RequiredFieldsEnum.Any())
                    {
                        return new List<SessionQuestion>();
                    }

                    parameters = connector.RequiredFieldsEnum.ToList();
                }

                if (!parameters.Any())
                {
                    return new List<SessionQuestion>();
                }

                foreach (var parameter in parameters)
                {
                    string value = null;

                    switch (parameter)
                    {
                        case EParameterName.OBJECT_LENGTH:
                            // Subscription history takes precedence, and the reservation value is
                            // used when the subscription or its previous value is null, e.g.
                            // PreviousObjectLength null and ObjectLength "12" gives "12".
                            value = subscription?.PreviousObjectLength ?? connectorReservation?.ObjectLength;
                            break;
                        case EParameterName.NR_OF_PERSONS:
                            // Falls back to an empty string when there is no reservation or it
                            // carries no count.
                            value = connectorReservation?.NrOfPersons ?? "";
                            break;
                        case EParameterName.OBJECT_NAME:
                            value = subscription?.PreviousObjectName ?? connectorReservation?.ObjectName;
                            break;
                        case EParameterName.OBJECT_LICENSEPLATE:
                            value = subscription?.PreviousObjectId ?? connectorReservation?.ObjectId;
                            break;
                        case EParameterName.FREEFORM_INT:
                        {
                            if (connector == null)
                            {
                                continue;
                            }

                            // Unlike the reservation variant, the free-form answer is prefilled
                            // from the reservation; the label comes from the connector's prompts
                            // in the current UI language.
                            questions.Add(new SessionQuestion
                            {
                                Name = parameter,
                                Value = connectorReservation?.FreeFormQuestionValue,
                                QuestionLabel = connector.FreeFormQuestionInt?.FirstOrDefault(x => x.LanguageCode.Equals(CrossMultilingual.Current.CurrentCultureInfo.TwoLetterISOLanguageName, StringComparison.OrdinalIgnoreCase))?.LongPrompt
                            });

                            continue;
                        }
                    }

                    // Uses the same translation lookup as GetReservationSessionQuestions.
                    questions.Add(new SessionQuestion { Name = parameter, Value = value, QuestionLabel = translations?.FirstOrDefault(x => x.Identifier == $"EParameterQuestions.{parameter}_QUESTION")?.Text });
                }


                return questions;
            }
            catch (Exception)
            {
                return new List<SessionQuestion>();
            }
        }

        public async Task ReserveConnectorAsync(Connector connector)
        {
            try
            {
                // Sends only the connector's ExternalId and the source channel; nothing is
                // returned.
                await _connectorRepository.ReserveConnectorAsync(new SessionReserveRequest
                {
                    ConnectorId = connector.ExternalId,
                    SourceChannel = GetSourceChannel()
                });
            }
            catch (ApiException apiException)
            {
                CheckApiError(apiException);
            }
        }

        /// <summary>
        /// Starts a session from a reservation
        /// </summary>
        /// <param name="transaction">A transaction that has a reservation</param>
        public async Task<Session> StartBlockedSessionAsync(Transaction transaction, List<SessionQuestion> parameters = null, long? endUnix = null)
        {
            await CheckAuthenticationStatusAsync();

            try
            {
                // Filled field by field from the answered questions; a Name not handled in the
                // switch leaves the body unchanged.
                var body = new SessionStartRequest()
                {
                    SourceChannel = GetSourceChannel()
                };

                if (parameters != null && parameters.Any())
                {
                    foreach (var parameter in parameters)
                    {
                        switch (parameter.Name)
                        {
                            case EParameterName.NR_OF_PERSONS:
                                // int.Parse throws FormatException on empty or non-numeric text
                                // and ArgumentNullException on null; neither is an ApiException,
                                // so they reach the caller.
                                body.NumberOfPeople = int.Parse(parameter.Value);
                                break;
                            case EParameterName.OBJECT_LENGTH:
                                // Normalises a decimal comma, e.g. "12,5" becomes "12.5"; a null
                                // Value throws NullReferenceException here.
                                body.ObjectLength = parameter.Value.Replace(",", ".");
                                break;
                            case EParameterName.OBJECT_LICENSEPLATE:
                                body.ObjectId = parameter.Value;
                                break;
                            case EParameterName.OBJECT_NAME:
                                body.ObjectName = parameter.Value;
                                break;
                            case EParameterName.FREEFORM_INT:
                                body.FreeFormQuestionValue = int.Parse(parameter.Value);
                                break;
                        }
                    }
                }

                // Set after the loop; a null endUnix leaves EndUnix null in the request.
                body.EndUnix = endUnix;

                // The reservation is addressed by the transaction's SessionId, not by a connector
                // id.
                return (await _connectorRepository.StartBlockedSessionAsync(transaction.SessionId, body))?.Response;
            }
            catch (ApiException apiException)
            {
                CheckApiError(apiException);
            }

            return null;
        }

        /// <summary>
        /// Starts a free session
        /// </summary>
        /// <param name="connector">The connector to start a session for</param>
        /// <returns>The session or null if it failed</returns>
        public async Task<Session> StartSessionAsync(Connector connector, List<SessionQuestion> parameters = null, long? endUnix = null)
        {
            await CheckAuthenticationStatusAsync();

            try
            {
                // Same question mapping as StartBlockedSessionAsync; only the repository call and
                // its target differ.
                var body = new SessionStartRequest()
                {
                    SourceChannel = GetSourceChannel()
                };

                if (parameters != null && parameters.Any())
                {
                    foreach (var parameter in parameters)
                    {
                        switch (parameter.Name)
                        {
                            case EParameterName.NR_OF_PERSONS:
                                body.NumberOfPeople = int.Parse(parameter.Value);
                                break;
                            case EParameterName.OBJECT_LENGTH:
                                body.ObjectLength = parameter.Value.Replace(",", ".");
                                break;
                            case EParameterName.OBJECT_LICENSEPLATE:
                                body.ObjectId = parameter.Value;
                                break;
                            case EParameterName.OBJECT_NAME:
                                body.ObjectName = parameter.Value;
                                break;
                            case EParameterName.FREEFORM_INT:
                                body.FreeFormQuestionValue = int.Parse(parameter.Value);
                                break;
                        }
                    }
                }

                body.EndUnix = endUnix;

                // Addressed by the connector's ExternalId, so the connector must be non-null.
                return (await _connectorRepository.StartSessionAsync(connector.ExternalId, body))?.Response;
            }
            catch (ApiException apiException)
            {
                CheckApiError(apiException);
            }

            return null;
        }

        public async Task<Session> StopSessionAsync(string connectorId, string creditCents = null)
        {
            await CheckAuthenticationStatusAsync();

            try
            {
                // The connector is named in the body rather than as a separate argument;
                // creditCents is passed through as text and may be null.
                var body = new SessionStopRequest
                {
                    SourceChannel = GetSourceChannel(),
                    Connector = connectorId,
                    CreditCents = creditCents
                };

                return (await _connectorRepository.StopSessionAsync(body))?.Response;
            }
            catch (ApiException apiException)
            {
                CheckApiError(apiException);
            }

            return null;
        }


        public async Task<List<Connector>> GetLocationConnectorsV2Async(string locationId, EServiceType serviceType)
        {
            try
            {
                // AllNoDistinction sends a null request, so no type filter applies; any other type
                // sends a LocationConnectorsRequest carrying it. A null result or Response becomes
                // an empty list.
                return (await _connectorRepository.GetLocationConnectorsV2Async(locationId, serviceType == EServiceType.AllNoDistinction ? null : new LocationConnectorsRequest
                {
                    ServiceType = serviceType
                }))?.Response?.ToList() ?? new List<Connector>();
            }
            catch (ApiException apiException)
            {
                CheckApiError(apiException);
            }
            

            // Reached only after CheckApiError returns, so callers get an empty list rather than
            // null.
            return new List<Connector>();
        }

        
        public async Task<CostsResult> RequestCostsAsync(List<SessionQuestion> questions, long startUnix, long endUnix, string connectorId, ERequestCostsType requestCostsType )
        {
            try
            {
                var body = new CostRequest
                {
                    StartUnix = startUnix,
                    EndUnix = endUnix,
                    StartSessionType = requestCostsType
                };

                if (questions != null && questions.Any())
                {
                    foreach (var question in questions)
                    {
                        switch (question.Name)
                        {
                            case EParameterName.NR_OF_PERSONS:
                                // The cost body names this NumberOfPersons where the session body
                                // uses NumberOfPeople; parsing throws on bad input exactly as in
                                // the start methods.
                                body.NumberOfPersons = int.Parse(question.Value);
                                break;
                            case EParameterName.OBJECT_LENGTH:
                                body.ObjectLength = question.Value.Replace(",", ".");
                                break;
                            case EParameterName.OBJECT_LICENSEPLATE:
                                body.ObjectId = question.Value;
                                break;
                            case EParameterName.OBJECT_NAME:
                                body.ObjectName = question.Value;
                                break;
                            case EParameterName.FREEFORM_INT:
                                body.FreeFormQuestionValue = int.Parse(question.Value);
                                break;
                        }
                    }
                }
                
                // Unlike the other calls, the repository result is returned as is, without
                // unwrapping a Response property.
                return await _connectorRepository.RequestCostsAsync(body, connectorId);
            }
            catch (ApiException apiException)
            {
                CheckApiError(apiException);
            }

            return null;
        }

        public async Task<FirstUnavailableDayResponse> GetFirstUnavailableEndDayAsync( string connectorId)
        {
            try
            {             
                // Null when the repository returns no envelope or after an ApiException that
                // CheckApiError lets pass.
                return (await _connectorRepository.GetFirstUnavailableEndDayAsync(connectorId))?.Response;
            }
            catch (ApiException apiException)
            {
                CheckApiError(apiException);
            }

            return null;
        }
    }
}
