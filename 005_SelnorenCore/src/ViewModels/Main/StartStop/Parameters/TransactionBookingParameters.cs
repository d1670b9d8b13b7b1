/*
 * Carries what TransactionParameterViewModel hands to the booking and booking-confirmation
 * screens: location, connector, service, answered questions, a date range and the transaction.
 * Which fields are set depends on the caller, and the navigations in TransactionParameterViewModel
 * leave StartDate and EndDate at their default values.
 */
using System;
using System.Collections.Generic;
using Selnoren.Apps.Domain.API;

namespace Selnoren.Core.ViewModels.Main.StartStop.Parameters
{
    public class TransactionBookingParameters
    {
        /// <summary>
        /// The location, could be null when creating a reservation for a connector.
        /// </summary>
        public SplitLocation Location { get; set; }
        public Connector Connector { get; set; }

        public ServiceObject ServiceObject { get; set; }

        public List<SessionQuestion> Questions { get; set; }
        
        public DateTime StartDate { get; set; }
        
        public DateTime EndDate { get; set; }
        
        public bool IsReservation { get; set; }

        public Transaction Transaction { get; set; }
    }
}
