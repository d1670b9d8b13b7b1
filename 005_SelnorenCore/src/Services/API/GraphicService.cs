/*
 * Fetches a graphic's raw bytes by numeric id through the injected graphic repository, turning any
 * failure into a null result after writing the exception to the console.
 */
using System;
using System.Threading.Tasks;
using Selnoren.Apps.Domain.API.Repositories;
using Selnoren.Apps.Domain.Services;
using Selnoren.Core.Services.Interfaces.API;
using Plugin.Multilingual;

namespace Selnoren.Core.Services.API
{
    public class GraphicService : BaseService, IGraphicService
    {
        private readonly IGraphicRepository _graphicRepository;

        public GraphicService(ILocalStorageService localStorage, IGraphicRepository graphicRepository) : base(localStorage)
        {
            _graphicRepository = graphicRepository;
        }

        /// <summary>
        /// Get a graphic
        /// </summary>
        /// <param name="graphicId">Graphic ID</param>
        public async Task<byte[]> GetGraphic(long graphicId)
        {
            // Catches every exception, not only ApiException, so a null return covers both an
            // empty result and any failure, and the cause never reaches the caller.
            try
            {
                return await _graphicRepository.GetGraphicAsync(graphicId); 
                
            }
            catch (Exception e)
            {
                Console.WriteLine(e);
                return null;
            }
        }
    }
}
