/*
 * Lists the codes a registration error can carry; RegistrationExeption turns the chosen member's
 * name into its message.
 */
namespace Selnoren.Apps.Domain.Enumeration
{
    public enum ExceptionCodeRegister
    {
        /// <summary>
        /// Values count up from zero in declaration order, so inserting a member renumbers those
        /// after it.
        /// </summary>
        PhoneNumber,
        Iban,
        Bic,
        ValidationCode,
        EmailAddress,
        RepeatEmailAddressError,
        PasswordSizeMessage,
        Currency,
        RepeatPassword,
        FirstName,
        LastName,
        Address,
        ZipCode,
        City,
        Debit,
        Country,
        Location,
        PayMethod
    }
}
