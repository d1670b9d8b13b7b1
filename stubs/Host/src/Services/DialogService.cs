// Stand-in for the Android device (the host's part): the dialogs of 006's DialogService on the console. Each dialog is
// printed on one line; where it waits for an answer (two or more buttons, a picker, the filter), the answer is read
// from HostDevice.Input: a button's number or text, a row's number or text. An empty line or the end of the input
// presses the default button: the negative ("no"/"cancel") one, or cancels a picker. A dialog with a single button
// is printed and its button pressed at once. The date picker and the alert with a button dictionary do nothing, as 006's.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using MvvmCross;
using Selnoren.Apps.Domain;
using Selnoren.Apps.Domain.Enumeration;
using Selnoren.Apps.Domain.Services;
using Selnoren.Core.Extensions;
using Selnoren.Core.Models;
using Selnoren.Core.Models.Dialog;
using Selnoren.Core.Services.Interfaces;

namespace Selnoren.Host.Services
{
    public class DialogService : IDialogService
    {
        private readonly ILocalStorageService _localStorageService;

        public DialogService(ILocalStorageService localStorageService)
        {
            _localStorageService = localStorageService;
        }

        public void Alert(string message)
        {
            Alert(null, message);
        }

        public void Alert(string title, string message)
        {
            Alert(title, message, "OK".Localize(), null, null);
        }

        public void Alert(string message, string yesButton, string noButton, Action<bool> action)
        {
            Alert(null, message, yesButton, noButton, action);
        }

        public void Alert(string title, string message, string yesButton, string noButton, Action<bool> action)
        {
            // As on the phone, a button is there only when its label is non-empty; yes reports true, no false.
            var buttons = new List<(string label, bool value)>();
            if (!string.IsNullOrEmpty(yesButton))
                buttons.Add((yesButton, true));
            if (!string.IsNullOrEmpty(noButton))
                buttons.Add((noButton, false));

            var chosen = Ask(title, message, buttons.Select(b => b.label).ToList(), buttons.Count - 1);
            if (chosen >= 0)
            {
                action?.Invoke(buttons[chosen].value);
            }
        }

        public void Alert(string message, string yesButton, string noButton, Action action)
        {
            // Only the yes button runs the action; no just closes the dialog.
            var buttons = new List<(string label, bool value)>();
            if (!string.IsNullOrEmpty(yesButton))
                buttons.Add((yesButton, true));
            if (!string.IsNullOrEmpty(noButton))
                buttons.Add((noButton, false));

            var chosen = Ask(null, message, buttons.Select(b => b.label).ToList(), buttons.Count - 1);
            if (chosen >= 0 && buttons[chosen].value)
            {
                action?.Invoke();
            }
        }

        public void Alert(string message, Action action)
        {
            Ask(null, message, new List<string> { "OK".Localize() }, 0);
            action?.Invoke();
        }

        public void AlertTracking(string message, Action action)
        {
            Ask(null, message, new List<string> { "OK".Localize() }, 0);
            action?.Invoke();
        }

        public void Alert(string title, string message, bool isAlert, Dictionary<string, DialogButton> keys)
        {
        }

        public bool CloseDialog()
        {
            return false;
        }

        public void ReviewDialog()
        {
            HostDevice.WriteLine($"[review] the store's in-app review of {Xamarin.Essentials.AppInfo.PackageName}");
        }

        public void AskReviewDialog(DialogFeedback model)
        {
            var buttons = new List<string> { "Yes".Localize(), "No".Localize(), "Cancel".Localize() };
            var chosen = HostDevice.Choose("dialog", model.TitleLabel, model.MessageLabel, buttons, 2);
            switch (chosen)
            {
                case 0:
                    model.ActionYes?.Invoke();
                    break;
                case 1:
                    model.ActionNo?.Invoke();
                    break;
                default:
                    model.ActionCancel?.Invoke();
                    break;
            }
        }

        public void ShowPickerDialog(IEnumerable<object> items, Action<object> action, object selectedItem = null, string displayPropertyName = null)
        {
            var list = items?.ToList() ?? new List<object>();
            var chosen = HostDevice.Pick("picker", "Choose", list.Select(i => GetTitleFromItem(i, displayPropertyName)).ToList());
            if (chosen >= 0)
            {
                action?.Invoke(list[chosen]);
            }
        }

        public void ShowPickerDialogTopic(IEnumerable<object> items, Action<object> action, object selectedItem = null, string displayPropertyName = null)
        {
            ShowPickerDialog(items, action, selectedItem, displayPropertyName);
        }

        public void ShowPickerDialogSmsCountry(IEnumerable<Country> items, Action<Country> action)
        {
            var list = items?.ToList() ?? new List<Country>();
            var rows = list.Select(c => c.CountryCode != null && c.CountryCode.Contains("-") ? c.CountryPhoneCode : $"{c.CountryName} {c.CountryPhoneCode}").ToList();
            var chosen = HostDevice.Pick("picker", "Country", rows);
            if (chosen >= 0)
            {
                action?.Invoke(list[chosen]);
            }
        }

        public void ShowPickerDialogStayDuration(IEnumerable<StayDuration> items, Action<StayDuration> action)
        {
            ShowPickerDialog(items, item => action.Invoke(item as StayDuration));
        }

        public void PushNotification(string title, string message, string action, string data)
        {
            // When no title is given, the app's full name is the title, as on the phone.
            title = title ?? Mvx.IoCProvider.Resolve<IAppSettings>().ApplicationFullNameWithSpace;
            Ask(title, message, new List<string> { "OK".Localize() }, 0);
        }

        public void DatePicker(DialogDatePicker model)
        {
        }

        public void KnownCommunicationIssuesDialog(DialogKnownCommunicationIssues model)
        {
            Ask(null, model.Message, new List<string> { "OK".Localize() }, 0);
        }

        public void ShowFilterDialog(DialogFilter model)
        {
            // The three location types, as 006's filter dialog: unset counts as on and is stored so, a toggle is stored
            // at once, OK runs the action.
            var keys = new[] { Keys.SettingFilterCamper, Keys.SettingFilterHarbor, Keys.SettingFilterOther };
            var labels = new[] { model.Camper, model.Harbor, model.Other };
            var values = new bool[3];
            for (var i = 0; i < keys.Length; i++)
            {
                var stored = _localStorageService.Get<bool?>(keys[i]);
                if (!stored.HasValue)
                {
                    stored = true;
                    _localStorageService.Set(keys[i], true);
                }
                values[i] = stored.Value;
            }

            while (true)
            {
                var boxes = string.Join(" | ", labels.Select((l, i) => $"{i + 1} [{(values[i] ? "x" : " ")}] {l}"));
                HostDevice.WriteLine($"[filter] {HostDevice.OneLine(model.FilterDescription)} {boxes} (a number toggles, \"ok\" = {model.Ok}, empty line = close)");
                var answer = HostDevice.ReadAnswer("filter> ");
                if (string.IsNullOrWhiteSpace(answer))
                {
                    return;
                }

                answer = answer.Trim();
                if (string.Equals(answer, "ok", StringComparison.OrdinalIgnoreCase) || string.Equals(answer, model.Ok, StringComparison.OrdinalIgnoreCase))
                {
                    model.Action?.Invoke();
                    return;
                }

                if (int.TryParse(answer, NumberStyles.Integer, CultureInfo.InvariantCulture, out var number) && number >= 1 && number <= 3)
                {
                    values[number - 1] = !values[number - 1];
                    _localStorageService.Set(keys[number - 1], values[number - 1]);
                }
            }
        }

        /// <summary>
        /// Prints a dialog; with two or more buttons it waits for the answer. Returns the button pressed (the only
        /// one, or -1 when there is none).
        /// </summary>
        private static int Ask(string title, string message, IList<string> buttons, int defaultButton)
        {
            if (buttons.Count >= 2)
            {
                return HostDevice.Choose("dialog", title, message, buttons, defaultButton);
            }

            var head = string.IsNullOrEmpty(title) ? message : $"{title}: {message}";
            var button = buttons.Count == 1 ? $" [{buttons[0]}]" : string.Empty;
            HostDevice.WriteLine($"[dialog] {HostDevice.OneLine(head)}{button}");
            return buttons.Count == 1 ? 0 : -1;
        }

        /// <summary>The text of a picker row: the (dotted) display property when given, otherwise ToString, as 006's picker adapter.</summary>
        private static string GetTitleFromItem(object item, string displayPropertyName)
        {
            if (string.IsNullOrWhiteSpace(displayPropertyName) || item == null) return item?.ToString();

            var props = displayPropertyName
                .Trim()
                .Split(".".ToCharArray(),
                    StringSplitOptions.RemoveEmptyEntries);

            var evaluableObject = item;

            PropertyInfo property = null;

            foreach (var prop in props)
            {
                property = evaluableObject.GetType().GetTypeInfo().GetProperty(prop);

                var childType = property?.GetValue(evaluableObject)?.GetType();

                if (childType != null && childType.IsClass && !childType.Equals(typeof(string))) evaluableObject = property.GetValue(evaluableObject);
            }

            return property?.GetValue(evaluableObject)?.ToString();
        }
    }
}
