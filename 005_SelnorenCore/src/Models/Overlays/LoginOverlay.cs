/*
 * Adds no members to BaseOverlay; its type alone identifies it.
 */
namespace Selnoren.Core.Models.Overlays
{
    public class LoginOverlay : BaseOverlay
    {
    }
}
