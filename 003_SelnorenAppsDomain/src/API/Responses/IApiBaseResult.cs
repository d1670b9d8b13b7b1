/*
 * Contract for error details, server time and token expiry carried by API responses.
 */
namespace Selnoren.Apps.Domain.API.Responses
{
  public interface IApiBaseResult
  {
    int ErrorCode { get; set; }
    string ErrorDescription { get; set; }
    string ErrorDetailMessage { get; set; }
    long ServerUnixTime { get; set; }
    long TokenExpireTimeStamp { get; set; }
  }
}
