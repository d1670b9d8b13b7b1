/*
 * Unit tests for rules the domain objects compute from their own fields. They cover the
 * transaction status colour, which comes from service type, end date and expiry; the elapsed-time
 * text; the signed money text of a prepaid mutation; and how required field names map to parameter
 * enums. Objects are built in memory with times set relative to UnixNow, so no server or storage
 * is involved.
 */
using System;
using System.Collections.Generic;
using Selnoren.Apps.Domain.API;
using Selnoren.Apps.Domain.Enumeration;
using Xunit;

namespace Selnoren.Tests
{
    /// <summary>
    /// Rules of the domain objects in 003.
    /// </summary>
    public class DomainTests
    {
        /// <summary>
        /// Read again on each use, so every expected time is an offset from the moment the
        /// assertion runs.
        /// </summary>
        static long UnixNow => DateTimeOffset.UtcNow.ToUnixTimeSeconds();

        /// <summary>
        /// In these tests an end date of 0 marks an unpaid transaction and a past end date marks a
        /// paid one. The OTHER service type is the one for which Red is expected.
        /// </summary>
        static Transaction OtherTransaction(long unixEnd, long unixExpiration) => new Transaction
        {
            ServiceObject = new ServiceObject { ServiceType = EServiceType.OTHER.ToString() },
            UnixEndDate = unixEnd,
            UnixExpirationDate = unixExpiration
        };

        [Fact]
        public void Transaction_status_is_red_when_unpaid_other_service_is_due_within_two_hours()
        {
            // One hour ahead falls inside the two-hour window and gives Red. Three hours ahead
            // falls outside it and gives Green. The exact two-hour boundary is not tested.
            Assert.Equal(InternalTransactionStatus.Red, OtherTransaction(0, UnixNow + 3600).InternalTransactionStatus);
            Assert.Equal(InternalTransactionStatus.Green, OtherTransaction(0, UnixNow + 3 * 3600).InternalTransactionStatus);
            // No expiry at all: 0 means none, so there is no deadline to be red about.
            Assert.Equal(InternalTransactionStatus.Green, OtherTransaction(0, 0).InternalTransactionStatus);
        }

        [Fact]
        public void Transaction_status_is_gray_once_paid_and_green_for_other_service_types()
        {
            // The transaction was paid a minute ago and its expiry is still one hour ahead, yet it
            // shows Gray, so being paid outranks the Red deadline rule.
            Assert.Equal(InternalTransactionStatus.Gray, OtherTransaction(UnixNow - 60, UnixNow + 3600).InternalTransactionStatus);

            var electricity = OtherTransaction(0, UnixNow + 3600);
            // Only the service type differs from the Red case above, so the Red result depends on
            // the type being OTHER.
            electricity.ServiceObject.ServiceType = EServiceType.ELECTRICITY.ToString();
            Assert.Equal(InternalTransactionStatus.Green, electricity.InternalTransactionStatus);
        }

        [Fact]
        public void Transaction_duration_shows_later_before_start_and_days_after_a_day()
        {
            // A start date of 0 gives the third argument unchanged, with no time counted.
            Assert.Equal("later", new Transaction { UnixStartDate = 0 }.DurationFormat("day", "days", "later"));
            // 26 hours back is 1 day and 2 hours, which takes the singular label. 50 hours back is
            // 2 days and 2 hours, which takes the plural. The seconds are matched loosely because
            // a moment may pass between the two clock reads.
            Assert.Matches(@"^1 day 2:00:\d\d$", new Transaction { UnixStartDate = UnixNow - 26 * 3600 }.DurationFormat("day", "days", "later"));
            Assert.Matches(@"^2 days 2:00:\d\d$", new Transaction { UnixStartDate = UnixNow - 50 * 3600 }.DurationFormat("day", "days", "later"));
        }

        [Fact]
        public void Prepaid_mutation_signs_credits_and_keeps_debits_negative()
        {
            // 1000 cents gives 10.00 with an explicit plus sign, -250 gives -2.50, and zero gets
            // no sign at all.
            Assert.Equal("EUR +10.00", new PrepaidMutation { Currency = "EUR", MutationCents = 1000 }.MutationValue);
            Assert.Equal("EUR -2.50", new PrepaidMutation { Currency = "EUR", MutationCents = -250 }.MutationValue);
            Assert.Equal("EUR 0.00", new PrepaidMutation { Currency = "EUR", MutationCents = 0 }.MutationValue);
        }

        [Fact]
        public void Required_fields_drop_names_that_are_not_parameters()
        {
            // NO_SUCH_FIELD matches no EParameterName value.
            var serviceType = new ServiceTypesObject { RequiredFields = new List<string> { "NR_OF_PERSONS", "NO_SUCH_FIELD", "OBJECT_NAME" } };

            // The unknown name is dropped without an error, and the remaining names keep their
            // input order.
            Assert.Equal(new List<EParameterName> { EParameterName.NR_OF_PERSONS, EParameterName.OBJECT_NAME }, serviceType.GetRequiredFieldsEnum());
        }
    }
}
