/*
 * Passes chat and topic calls straight through to a messaging repository and unwraps the Response
 * payload of each reply. Each call sits in a try that catches only ApiException and hands it to
 * CheckApiError from BaseService; if that returns, the query methods give null and AddMessage
 * simply completes. Unlike two of the location lookups, none of these methods awaits
 * CheckAuthenticationStatusAsync first.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Selnoren.Apps.Domain.API;
using Selnoren.Apps.Domain.API.Repositories;
using Selnoren.Apps.Domain.Exceptions;
using Selnoren.Apps.Domain.Services;
using Selnoren.Core.Services.Interfaces.API;

namespace Selnoren.Core.Services.API
{
    public class MessagingService : BaseService, IMessagingService
    {
        private readonly IMessagingRepository _messagingRepository;

        public MessagingService(IMessagingRepository messagingRepository, ILocalStorageService localStorage) : base(localStorage)
        {
            _messagingRepository = messagingRepository;
        }

        /// <summary>
        /// Returns no value, so when CheckApiError lets a caught ApiException pass, the caller
        /// cannot tell that the message was not added.
        /// </summary>
        public async Task AddMessage(string chatId, string message)
        {
            try
            {
                await _messagingRepository.AddMessage(chatId, message);
            }
            catch (ApiException ex)
            {
                CheckApiError(ex);
            }
        }

        /// <summary>
        /// The translate flag is passed on unchanged; this class does no translation of its own.
        /// </summary>
        public async Task<List<ApiMessageObject>> GetChatById(string chatId, bool translate)
        {
            try
            {
                return (await _messagingRepository.GetChatById(chatId, translate)).Response;
            }
            catch (ApiException ex)
            {
                CheckApiError(ex);
            }

            // Null here marks a failed call that CheckApiError did not turn into an exception, so
            // callers must check for it.
            return null;
        }

        public async Task<List<ChatObject>> GetChats()
        {
            try
            {
                return (await _messagingRepository.GetChats()).Response;
            }
            catch (ApiException ex)
            {
                CheckApiError(ex);
            }

            return null;
        }

        /// <summary>
        /// The session id goes unchanged to the repository's query variant, which decides which
        /// chats match.
        /// </summary>
        public async Task<List<ChatObject>> GetChatsWithQuery(string sessionId)
        {
            try
            {
                return (await _messagingRepository.GetChatsWithQuery(sessionId)).Response;
            }
            catch (ApiException ex)
            {
                CheckApiError(ex);
            }

            return null;
        }

        public async Task<List<TopicObject>> GetTopics(string serviceType)
        {
            try
            {
                return (await _messagingRepository.GetTopics(serviceType)).Response;
            }
            catch (ApiException ex)
            {
                CheckApiError(ex);
            }

            return null;
        }

        public async Task<ChatObject> StartChat(StartChat startChat)
        {
            try
            {
                return (await _messagingRepository.StartChat(startChat)).Response;
            }
            catch (ApiException ex)
            {
                CheckApiError(ex);
            }

            return null;
        }
    }
}
