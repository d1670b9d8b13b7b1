/*
 * Declares fetching a graphic's raw bytes by its numeric id.
 */
using System.Threading.Tasks;

namespace Selnoren.Core.Services.Interfaces.API
{
    public interface IGraphicService
    {
        Task<byte[]> GetGraphic(long graphicId);
    }
}
