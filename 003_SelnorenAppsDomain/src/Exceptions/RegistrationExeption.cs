/*
 * Raises a registration failure tagged with one code, so callers can switch on Code rather than
 * parse text.
 */
using Selnoren.Apps.Domain.Enumeration;
using System;

namespace Selnoren.Apps.Domain.Exceptions
{
    public class RegistrationExeption : Exception
    {
        public ExceptionCodeRegister Code { get; }

        /// <summary>
        /// Enum ToString gives the member name, so Iban yields the message "Iban"; an undefined
        /// value yields its number.
        /// </summary>
        public RegistrationExeption(ExceptionCodeRegister code) : base(code.ToString())
        {
            this.Code = code;
        }
    }
}
