/*
 * Declares the dialogs the core asks the UI layer to show: alerts, pickers, a date picker, review,
 * filter and known-issue dialogs, and pushed notifications. Choices come back through callbacks
 * rather than return values; CloseDialog is the only member that returns anything, a bool.
 */
using Selnoren.Core.Models;
using Selnoren.Core.Models.Dialog;
using System;
using System.Collections.Generic;

namespace Selnoren.Core.Services.Interfaces
{
    public interface IDialogService
    {
        void ReviewDialog();
        void AskReviewDialog(DialogFeedback model);
        /// <summary>
        /// Items are plain objects; selectedItem and DisplayPropertyName default to null, and the
        /// chosen item comes back as an object through action.
        /// </summary>
        void ShowPickerDialog(IEnumerable<object> items, Action<object> action, object selectedItem = null, string DisplayPropertyName = null);
        void ShowPickerDialogTopic(IEnumerable<object> items, Action<object> action, object selectedItem = null, string DisplayPropertyName = null);
        void PushNotification(string title, string message, string action, string data);
        void Alert(string message);
        void Alert(string message, Action action);
        void Alert(string title, string message);
        /// <summary>
        /// The Action&lt;bool&gt; overloads pass back which of yesButton or noButton was chosen;
        /// the plain Action overload takes no argument.
        /// </summary>
        void Alert(string title, string message, string yesButton, string noButton, Action<bool> action);
        void Alert(string message, string yesButton, string noButton, Action<bool> action);
        void Alert(string message, string yesButton, string noButton, Action action);
        void Alert(string title, string message, bool isAlert, Dictionary<string, DialogButton> keys);
        void AlertTracking(string message, Action action);
        bool CloseDialog();
        void DatePicker(DialogDatePicker model);
        void ShowPickerDialogSmsCountry(IEnumerable<Country> items, Action<Country> action);
        void ShowPickerDialogStayDuration(IEnumerable<StayDuration> items, Action<StayDuration> action);
        void KnownCommunicationIssuesDialog(DialogKnownCommunicationIssues model);
        void ShowFilterDialog(DialogFilter model);
    }
}
