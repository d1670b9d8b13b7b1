/*
 * Declares saving bytes as a named file with a MIME type, returning a bool.
 */
namespace Selnoren.Core.Services.Interfaces.API
{
    public interface IDeviceService
    {
        bool SaveFile(byte[] bytes, string fileName, string mimeType);
    }
}
