/*
 * Runs the validation rules, ValidatableObject and the login guard of AccountService on plain
 * values, with no server. Each rule test calls Check directly with values at and beyond its
 * bounds. The ValidatableObject test chains Value, Validate and SetError on one field to follow
 * how Errors and IsValid change. The login test builds AccountService over a recording repository
 * to prove a refused login never reaches it. Sharing the App collection keeps these tests from
 * running alongside others in it that also touch the static IoC.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using MvvmCross;
using MvvmCross.IoC;
using Selnoren.Apps.Domain;
using Selnoren.Apps.Domain.API;
using Selnoren.Apps.Domain.API.Repositories;
using Selnoren.Apps.Domain.API.Responses;
using Selnoren.Apps.Domain.Enumeration;
using Selnoren.Apps.Domain.Exceptions;
using Selnoren.Core.Helpers;
using Selnoren.Core.Services.API;
using Selnoren.Core.Validation;
using Selnoren.Core.Validation.Interfaces;
using Selnoren.Core.Validation.Rules;
using Xunit;

namespace Selnoren.Tests
{
    // 005's own input rules, run through its own code. The AccountService tests set the static Mvx IoC.
    [Collection("App")]
    public class CoreRulesTests
    {
        /// <summary>
        /// A valid address needs a local part, an @, a host and a dot-separated top-level part;
        /// dots, hyphens, underscores and digits are accepted around them.
        /// </summary>
        [Theory]
        [InlineData("jan.de-vries_1@mail-host.nl", true)]
        [InlineData(null, false)]              // early null/empty return
        [InlineData("a@b", false)]             // no top-level part
        public void EmailRule_AcceptsOnlyLocalAtHostDotTld(string value, bool expected)
            => Assert.Equal(expected, new EmailRule().Check(value));

        /// <summary>
        /// The invalid case differs from the valid IBAN only in its last digit, so its check digits
        /// no longer match.
        /// </summary>
        [Theory]
        [InlineData("NL91ABNA0417164300", true)]
        [InlineData("NL91ABNA0417164301", false)]  // wrong check digits: the library throws, caught as invalid
        [InlineData("", false)]
        public void IbanValidator_ChecksUpperCasedIban(string value, bool expected)
            => Assert.Equal(expected, new IbanValidator().Check(value));

        /// <summary>
        /// The invalid BIC has a digit where the letters of the country code belong.
        /// </summary>
        [Theory]
        [InlineData("ABNANL2A", true)]
        [InlineData("ABNA2L2A", false)]     // malformed: the library throws, caught as invalid
        [InlineData(null, false)]
        public void BicValidator_ChecksUpperCasedBic(string value, bool expected)
            => Assert.Equal(expected, new BicValidator().Check(value));

        [Theory]
        [InlineData("0612345678", true)]
        [InlineData("+31612345678", false)]  // a plus sign is no digit
        [InlineData("", false)]
        public void PhoneNumberRule_AcceptsDigitsOnly(string value, bool expected)
            => Assert.Equal(expected, new PhoneNumberRule().Check(value));

        /// <summary>
        /// The number of persons must be a whole number from 1 to 16 inclusive.
        /// </summary>
        [Theory]
        [InlineData("1", true)]
        [InlineData("0", false)]    // lower bound
        [InlineData("17", false)]   // upper bound
        [InlineData("2.5", false)]  // not an integer
        [InlineData("", false)]
        public void NrPersonsRule_AcceptsOneToSixteen(string value, bool expected)
            => Assert.Equal(expected, new NrPersonsRule().Check(value));

        /// <summary>
        /// The length must lie between 1 and 200; 200.1 fails even though it parses, and text that
        /// doesn't parse fails too.
        /// </summary>
        [Theory]
        [InlineData("1", true)]
        [InlineData("0,5", false)]    // below 1 once the comma is read as a decimal mark
        [InlineData("200.1", false)]  // above 200
        [InlineData("abc", false)]
        [InlineData(null, false)]
        public void ObjectLengthRule_AcceptsOneToTwoHundredWithCommaDecimals(string value, bool expected)
            => Assert.Equal(expected, new ObjectLengthRule().Check(value));

        /// <summary>
        /// Zero is the lowest accepted value.
        /// </summary>
        [Theory]
        [InlineData("0", true)]
        [InlineData("-1", false)]   // parses, but negative
        [InlineData("1.5", false)]  // does not parse as int
        [InlineData("", false)]
        public void FreeFormIntRule_AcceptsNonNegativeIntegers(string value, bool expected)
            => Assert.Equal(expected, new FreeFormIntRule().Check(value));

        /// <summary>
        /// With a minimum of 8, seven characters fail and eight pass; null has no length and fails.
        /// </summary>
        [Theory]
        [InlineData("12345678", true)]
        [InlineData("1234567", false)]
        [InlineData(null, false)]
        public void MinLengthRule_ComparesTextLength(string value, bool expected)
        {
            Assert.Equal(expected, new MinLengthRule<string>(8).Check(value));
            // 10 becomes the text "10", two characters, which meets a minimum of 2.
            Assert.True(new MinLengthRule<int>(2).Check(10));  // non-strings are measured by their text
        }

        /// <summary>
        /// The stored value and the checked value must both be non-null and equal.
        /// </summary>
        [Theory]
        [InlineData("secret", "secret", true)]
        [InlineData("secret", null, false)]  // null value
        [InlineData(null, "secret", false)]  // null stored value
        public void EqualToRule_MatchesStoredValue(string compareTo, string value, bool expected)
            => Assert.Equal(expected, new EqualToRule<string>(compareTo).Check(value));

        [Fact]
        public void EqualToValidatableRule_ComparesWithOtherValueAtCheckTime()
        {
            // The rule holds the other field itself, not its value, so it reads other.Value anew
            // on each Check; a rule built with no other field rejects a non-null value.
            var other = new ValidatableObject<string>();
            var rule = new EqualToValidatableRule<string>(other);

            Assert.False(rule.Check("a@b.nl"));  // other value still null
            other.Value = "a@b.nl";
            Assert.True(rule.Check("a@b.nl"));
            Assert.False(rule.Check("x@b.nl"));
            Assert.False(rule.Check(null));
            Assert.False(new EqualToValidatableRule<string>(null).Check("a@b.nl"));
        }

        [Theory]
        [InlineData(null, false)]
        [InlineData("   ", false)]  // whitespace only
        [InlineData("x", true)]
        public void IsNotNullOrEmptyRule_RefusesNullEmptyAndWhitespace(string value, bool expected)
        {
            Assert.Equal(expected, new IsNotNullOrEmptyRule<string>().Check(value));
            // Only text is checked for blankness, so the integer 0 passes.
            Assert.True(new IsNotNullOrEmptyRule<object>().Check(0));  // a non-string value passes
        }

        [Fact]
        public void ValidatableObject_ValidateCollectsFailingMessagesAndSetsIsValid()
        {
            // Three rules in order: not blank, at least three characters, digits only.
            var field = new ValidatableObject<string>();
            field.Validations.Add(new IsNotNullOrEmptyRule<string> { ValidationMessage = "empty" });
            field.Validations.Add(new MinLengthRule<string>(3) { ValidationMessage = "short" });
            field.Validations.Add(new PhoneNumberRule { ValidationMessage = "digits" });
            var changed = new List<string>();
            field.PropertyChanged += (s, e) => changed.Add(e.PropertyName);
            Assert.True(field.IsValid);  // valid before any validation

            // "ab" is not blank, but it is two characters long and not digits, so the second and
            // third rules fail and their messages appear in that order.
            field.Value = "ab";
            Assert.False(field.Validate());
            Assert.False(field.IsValid);
            Assert.Equal(new[] { "short", "digits" }, field.Errors);  // all failing rules, in list order
            Assert.Contains(nameof(field.Errors), changed);

            // "1234" passes all three rules, so Errors is emptied and IsValid returns to true.
            field.Value = "1234";
            Assert.True(field.Validate());
            Assert.True(field.IsValid);
            Assert.Empty(field.Errors);

            // SetError puts a single message in place of the current errors and marks the field
            // invalid without running the rules.
            field.SetError("server");
            Assert.False(field.IsValid);
            Assert.Equal(new[] { "server" }, field.Errors);
        }

        /// <summary>
        /// A null email and a whitespace-only username both count as blank, so LoginAsync throws
        /// with UsernameRequired before any repository call.
        /// </summary>
        [Theory]
        [InlineData(null, " ", "pw", ExceptionCode.UsernameRequired)]  // email and username both blank
        public async Task LoginAsync_RefusesBlankInputWithoutSendingARequest(string email, string username, string password, ExceptionCode code)
        {
            var repository = new RecordingLoginRepository();
            var service = CreateAccountService(repository);

            var error = await Assert.ThrowsAsync<RaltelorException>(
                () => service.LoginAsync(new Login { Email = email, Username = username, Password = password }, false));

            Assert.Equal((int)code, error.ErrorCode);
            Assert.Empty(repository.Calls);
        }

        /// <summary>
        /// The static Mvx IoC is reset and given the recording repository before AccountService is
        /// built; the other constructor arguments are null or the fixed token helper.
        /// </summary>
        private static AccountService CreateAccountService(RecordingLoginRepository repository)
        {
            MvxIoCProvider.Initialize();
            Mvx.IoCProvider.RegisterSingleton<ILoginRepository>(repository);  // BaseService resolves it in its ctor
            return new AccountService(null, repository, new FixedTokenHelper(), null, null, null);
        }

        /// <summary>
        /// Each method records its own name and returns a null result, so Calls shows whether, and
        /// which, requests were made.
        /// </summary>
        private class RecordingLoginRepository : ILoginRepository
        {
            public List<string> Calls { get; } = new List<string>();

            public Task<LoginResponse> LoginAsync(Login login)
            {
                Calls.Add(nameof(LoginAsync));
                return Task.FromResult<LoginResponse>(null);
            }

            public Task<ApiBaseResult> ChangePasswordAsync(ChangePassword model)
            {
                Calls.Add(nameof(ChangePasswordAsync));
                return Task.FromResult<ApiBaseResult>(null);
            }

            public Task<ApiBaseResult> LogoutAsync()
            {
                Calls.Add(nameof(LogoutAsync));
                return Task.FromResult<ApiBaseResult>(null);
            }
        }

        /// <summary>
        /// Returns the same token on every read.
        /// </summary>
        private class FixedTokenHelper : IFirebaseTokenHelper
        {
            public Task<string> Token => Task.FromResult("push-token");
        }
    }
}
