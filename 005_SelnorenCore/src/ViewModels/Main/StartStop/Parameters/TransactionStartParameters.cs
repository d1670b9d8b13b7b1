using System.Collections.Generic;
using Selnoren.Apps.Domain.API;

namespace Selnoren.Core.ViewModels.Main.StartStop.Parameters
{
   /// <summary>
   /// Input to TransactionParameterViewModel; its flags choose which flow Confirm takes.
   /// </summary>
   public class TransactionStartParameters
   {
      /// <summary>
      /// Makes Confirm open the booking screen and changes the title to the reserve text.
      /// </summary>
      public bool IsReservation { get; set; }
      
      /// <summary>
      /// If started from ReservationConfirmationPage.
      /// </summary>
      public bool IsReservationStart { get; set; }
      
      public SplitLocation Location { get; set; }
      
      public Connector Connector { get; set; }
      
      public List<SessionQuestion> Questions { get; set; }
      
      /// <summary>
      /// Provide the subscription, as we need the questions and answers to be in the current users language
      /// </summary>
      public Subscription Subscription { get; set; }

      /// <summary>
      /// When set and in the Blocked state, starting resumes this transaction.
      /// </summary>
      public Transaction Transaction { get; set; }
   }
}
