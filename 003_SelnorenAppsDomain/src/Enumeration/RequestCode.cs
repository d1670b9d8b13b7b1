namespace Selnoren.Apps.Domain.Enumeration
{
  /// <summary>
  /// Error codes the server sends in the errorCode field of a reply.
  /// </summary>
  public enum RequestCode
  {
    UNKNOWN = 1,
    TOKEN__WRONG = 2
  }
}
