/*
 * Numbered error codes. Their explicit values keep each number fixed even if members are
 * reordered.
 */
namespace Selnoren.Apps.Domain.Enumeration
{
  public enum ExceptionCode
  {
    UnknownError = 0,
    NotAuthenticated = 1,
    UsernameRequired = 2,
    PasswordRequired = 3,
    ConnectorNotFound = 4,
    ACCOUNT_REQUIRED = 5,
    NISM1 = 6
  }
}
