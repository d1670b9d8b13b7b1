/*
 * Declares one call that fetches a graphic's raw bytes by its numeric id.
 */
using System.Threading.Tasks;

namespace Selnoren.Apps.Domain.API.Repositories
{
    public interface IGraphicRepository
    {
        Task<byte[]> GetGraphicAsync(long graphicId);
    }
}
