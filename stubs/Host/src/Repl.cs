// Stand-in for the Android device (the host's part): the user's fingers. Reads lines from HostDevice.Input (typed or
// piped) and acts on the top view model as a tap or a keyboard would; after each line it waits until the app has
// settled and prints the screen again.
//   show                       print the screen again (also an empty line)
//   set <Property> <value>     set a property (string, bool, numbers, DateTime yyyy-MM-dd[ HH:mm], enum name, null,
//                              #n for a list item); a path reaches deeper: Email.Value, #3.Value
//   run <Command> [value|#n]   run a command, with a value or a list item as its parameter; #n.Command runs a list
//                              item's command, Model.Command a model's own command, each with that item or model as
//                              its parameter; "run overlay" presses the overlay's button
//   tap #n [Command]           run a list item's command (its first one when none is named) with the item as its
//                              parameter, as a tap on the row
//   menu <n>                   press a toolbar item
//   tab <n|name>               pick a tab of the main screen
//   back                       the phone's back button
//   date <yyyy-MM-dd>          a tap on that day of the shown calendar (TransactionBookingFragment's date selection)
//   wait [seconds]             let time pass (timers), then wait until the app has settled
//   help, quit
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using System.Windows.Input;
using MvvmCross.Commands;
using Newtonsoft.Json;

namespace Selnoren.Host
{
    public class Repl
    {
        private readonly ConsolePresenter _presenter;
        private readonly Screen _screen = new Screen();

        public Repl(ConsolePresenter presenter)
        {
            _presenter = presenter;
        }

        public const string Help =
            "commands: show | set <Property> <value> | run <Command> [value|#n] | tap #n [Command] | menu <n> | tab <n|name> | back | date <yyyy-MM-dd> | more | wait [seconds] | help | quit";

        /// <summary>Buttons whose Enabled (or Visible) the fragments bind to a property of another name than &lt;Name&gt;Enabled.</summary>
        private static readonly Dictionary<string, string> EnabledBy = new Dictionary<string, string>
        {
            ["TermsConditionViewModel.NextCommand"] = "TermsAccepted",
            ["SmsValidationViewModel.SendSmsCommand"] = "IsSendEnabled",
            ["SmsValidationViewModel.VerifyCommand"] = "IsValidationEnabled",
            ["LocationMapViewModel.BookingCommand"] = "BookingButtonVisible",
            ["ConnectorListViewModel.MakeReservationCommand"] = "MakeReservationVisible",
        };

        /// <summary>Reads and runs lines until "quit" or the end of the input.</summary>
        public async Task RunAsync()
        {
            _screen.Print(_presenter);
            while (true)
            {
                var line = HostDevice.ReadCommand();
                if (line == null)
                {
                    return;
                }

                line = line.Trim();
                if (line == "quit" || line == "exit")
                {
                    return;
                }

                try
                {
                    if (await ExecuteAsync(line).ConfigureAwait(false))
                    {
                        _screen.Print(_presenter);
                    }
                }
                catch (Exception exception)
                {
                    HostSynchronizationContext.Report(exception);
                }
            }
        }

        /// <summary>Runs one line; true when the screen is to be printed again.</summary>
        public async Task<bool> ExecuteAsync(string line)
        {
            if (string.IsNullOrWhiteSpace(line) || line.StartsWith("//", StringComparison.Ordinal))
            {
                return string.IsNullOrWhiteSpace(line);
            }

            var verb = Word(line, out var rest);
            switch (verb.ToLowerInvariant())
            {
                case "show":
                    return true;

                case "help":
                    HostDevice.WriteLine(Help);
                    return false;

                case "set":
                {
                    var path = Word(rest, out var text);
                    if (!Resolve(path, out var owner, out var member, out var error))
                    {
                        HostDevice.WriteLine($"[host] {error}");
                        return false;
                    }
                    if (member is PropertyInfo property && (property.SetMethod == null || !property.SetMethod.IsPublic))
                    {
                        HostDevice.WriteLine($"[host] {path} cannot be set");
                        return false;
                    }
                    var value = Convert(Unquote(text), Screen.MemberType(member));
                    await HostSetup.InvokeAsync(() =>
                    {
                        if (member is PropertyInfo p)
                            p.SetValue(owner, value);
                        else
                            ((FieldInfo)member).SetValue(owner, value);
                    }).ConfigureAwait(false);
                    return true;
                }

                case "run":
                case "tap":
                {
                    var path = Word(rest, out var text);
                    ICommand command;
                    if (string.Equals(path, "overlay", StringComparison.OrdinalIgnoreCase))
                    {
                        command = _presenter.Overlay?.Command;
                        if (command == null)
                        {
                            HostDevice.WriteLine("[host] there is no overlay with a button");
                            return false;
                        }
                    }
                    else
                    {
                        if (verb.ToLowerInvariant() == "tap" && !path.Contains('.'))
                        {
                            var name = Word(text, out text);
                            path = string.IsNullOrEmpty(name) ? path : $"{path}.{name}";
                        }
                        if (!ResolveCommand(path, out command, out var error))
                        {
                            HostDevice.WriteLine($"[host] {error}");
                            return false;
                        }
                    }

                    // A button that the Android screen enables through a binding (to <Name>Enabled, or to the property the
                    // fragment names) can't be pressed while it is false.
                    var enabled = _presenter.Top?.GetType().GetProperty(
                        EnabledBy.TryGetValue($"{_presenter.Top.GetType().Name}.{path}", out var enabledBy) ? enabledBy : path.Replace("Command", "") + "Enabled");
                    if (!path.Contains('.') && enabled?.PropertyType == typeof(bool) && !(bool)enabled.GetValue(_presenter.Top))
                    {
                        HostDevice.WriteLine($"[host] {path} is disabled on the screen");
                        return false;
                    }

                    var parameterType = ParameterType(command);
                    var parameter = string.IsNullOrWhiteSpace(text) ? null : Convert(Unquote(text), parameterType);
                    if (parameter == null && string.IsNullOrWhiteSpace(text) && path.StartsWith("#", StringComparison.Ordinal)
                        && TryItem(path.Split('.')[0], out var row) && row != null && parameterType.IsInstanceOfType(row))
                    {
                        // A row's own command gets the row, as a list adapter's click does.
                        parameter = row;
                    }
                    else if (parameter == null && string.IsNullOrWhiteSpace(text) && path.Contains('.') && parameterType != typeof(object)
                             && Resolve(path, out var commandOwner, out _, out _) && parameterType.IsInstanceOfType(commandOwner))
                    {
                        // A model's own command gets the model, as 006's FilterTypeButtonBinding passes its chip's model.
                        parameter = commandOwner;
                    }
                    if (!await HostSetup.RunAsync(command, parameter).ConfigureAwait(false))
                    {
                        HostDevice.WriteLine($"[host] {path} cannot run now");
                    }
                    return true;
                }

                case "menu":
                {
                    if (!int.TryParse(rest.Trim(), out var number) || number < 1 || number > _screen.Menu.Count)
                    {
                        HostDevice.WriteLine($"[host] no toolbar item {rest.Trim()}");
                        return false;
                    }
                    var command = _screen.Menu[number - 1].Command;
                    if (command != null)
                    {
                        await HostSetup.RunAsync(command).ConfigureAwait(false);
                    }
                    return true;
                }

                case "tab":
                {
                    var tabs = _presenter.Tabs;
                    var wanted = rest.Trim();
                    var index = int.TryParse(wanted, out var number)
                        ? number - 1
                        : tabs.ToList().FindIndex(t => Screen.TabTitle(t).IndexOf(wanted, StringComparison.OrdinalIgnoreCase) >= 0
                                                      || t.GetType().Name.IndexOf(wanted, StringComparison.OrdinalIgnoreCase) >= 0);
                    if (!_presenter.SelectTab(index))
                    {
                        HostDevice.WriteLine($"[host] no tab {wanted} on this screen");
                        return false;
                    }
                    await _presenter.WaitForIdleAsync().ConfigureAwait(false);
                    return true;
                }

                case "date":
                {
                    if (!DateTime.TryParse(rest.Trim(), CultureInfo.InvariantCulture, DateTimeStyles.None, out var day))
                    {
                        HostDevice.WriteLine($"[host] no date {rest.Trim()}");
                        return false;
                    }
                    await HostSetup.InvokeAsync(() => MvvmCross.Mvx.IoCProvider.Resolve<MvvmCross.Plugin.Messenger.IMvxMessenger>()
                        .Publish(new Selnoren.Core.Messages.CalendarDateSelectionMessageModel(this) { DateTime = day })).ConfigureAwait(false);
                    return true;
                }

                case "more":
                {
                    // A list scrolled to its end loads more, as HistoryFragment calls LoadMoreAsync.
                    if (!(_presenter.Top?.GetType().GetMethod("LoadMoreAsync", Type.EmptyTypes) is { } loadMore))
                    {
                        HostDevice.WriteLine("[host] this screen's list loads nothing more");
                        return false;
                    }
                    var top = _presenter.Top;
                    await _presenter.Context.Run(() => (Task)loadMore.Invoke(top, null)).ConfigureAwait(false);
                    await _presenter.WaitForIdleAsync().ConfigureAwait(false);
                    return true;
                }

                case "back":
                {
                    if (!_presenter.Back())
                    {
                        HostDevice.WriteLine("[host] this is the first screen: back would close the app (use quit)");
                        return false;
                    }
                    await _presenter.WaitForIdleAsync().ConfigureAwait(false);
                    return true;
                }

                case "wait":
                {
                    if (double.TryParse(rest.Trim(), NumberStyles.Float, CultureInfo.InvariantCulture, out var seconds) && seconds > 0)
                    {
                        await Task.Delay(TimeSpan.FromSeconds(seconds)).ConfigureAwait(false);
                    }
                    await _presenter.WaitForIdleAsync().ConfigureAwait(false);
                    return true;
                }

                default:
                    HostDevice.WriteLine($"[host] unknown command \"{verb}\"; {Help}");
                    return false;
            }
        }

        /// <summary>A path on the screen: Property[.Sub...] of the top view model, or #n[.Sub...] of a list item.</summary>
        private bool Resolve(string path, out object owner, out MemberInfo member, out string error)
        {
            owner = null;
            member = null;
            error = null;
            if (string.IsNullOrEmpty(path))
            {
                error = "name a property";
                return false;
            }

            var parts = path.Split('.');
            object current;
            var start = 0;
            if (parts[0].StartsWith("#", StringComparison.Ordinal))
            {
                if (!TryItem(parts[0], out current))
                {
                    error = $"no list item {parts[0]} on the screen";
                    return false;
                }
                start = 1;
                if (parts.Length == 1)
                {
                    error = $"name a property of {parts[0]}";
                    return false;
                }
            }
            else
            {
                current = _presenter.Top;
            }

            for (var i = start; i < parts.Length; i++)
            {
                if (current == null)
                {
                    error = $"{string.Join(".", parts.Take(i))} is null";
                    return false;
                }
                var found = Screen.Members(current.GetType()).FirstOrDefault(m => string.Equals(m.Name, parts[i], StringComparison.OrdinalIgnoreCase));
                if (found == null)
                {
                    error = $"{current.GetType().Name} has no public {parts[i]}";
                    return false;
                }
                if (i == parts.Length - 1)
                {
                    owner = current;
                    member = found;
                    return true;
                }
                current = Screen.Read(found, current, out var readError);
                if (readError != null)
                {
                    error = $"{parts[i]}: {readError}";
                    return false;
                }
            }
            return false;
        }

        private bool ResolveCommand(string path, out ICommand command, out string error)
        {
            command = null;
            if (path.StartsWith("#", StringComparison.Ordinal) && !path.Contains('.'))
            {
                // A list item alone: its first command.
                if (!TryItem(path, out var item) || item == null)
                {
                    error = $"no list item {path} on the screen";
                    return false;
                }
                command = Screen.Members(item.GetType())
                    .Where(m => typeof(ICommand).IsAssignableFrom(Screen.MemberType(m)))
                    .Select(m => Screen.Read(m, item, out _) as ICommand)
                    .FirstOrDefault(c => c != null);
                error = command == null ? $"{path} has no command" : null;
                return command != null;
            }

            if (!Resolve(path, out var owner, out var member, out error))
            {
                return false;
            }
            command = Screen.Read(member, owner, out var readError) as ICommand;
            if (command == null)
            {
                error = readError ?? $"{path} is not a command";
                return false;
            }
            return true;
        }

        private bool TryItem(string text, out object item)
        {
            item = null;
            if (text.Length > 1 && text[0] == '#' && int.TryParse(text.Substring(1), out var number) && number >= 1 && number <= _screen.Items.Count)
            {
                item = _screen.Items[number - 1];
                return true;
            }
            return false;
        }

        /// <summary>The parameter type of a generic command (MvxCommand&lt;T&gt;, MvxAsyncCommand&lt;T&gt;), else object.</summary>
        private static Type ParameterType(ICommand command)
        {
            var generic = command.GetType().GetInterfaces()
                .FirstOrDefault(i => i.IsGenericType && (i.GetGenericTypeDefinition() == typeof(IMvxCommand<>) || i.GetGenericTypeDefinition() == typeof(IMvxAsyncCommand<>)));
            return generic?.GetGenericArguments()[0] ?? typeof(object);
        }

        /// <summary>Text typed for a value of the given type: #n names a list item, "null" is null.</summary>
        private object Convert(string text, Type type)
        {
            if (text != null && TryItem(text, out var item))
            {
                return item;
            }
            if (text == null || text == "null")
            {
                return null;
            }

            var target = Nullable.GetUnderlyingType(type) ?? type;
            if (target == typeof(string) || target == typeof(object))
                return text;
            if (target == typeof(bool))
                return text == "1" || text.Equals("yes", StringComparison.OrdinalIgnoreCase) || text.Equals("on", StringComparison.OrdinalIgnoreCase) || bool.Parse(text);
            if (target.IsEnum)
                return Enum.Parse(target, text, true);
            if (target == typeof(DateTime))
                return DateTime.Parse(text, CultureInfo.InvariantCulture);
            if (target == typeof(double) || target == typeof(float) || target == typeof(decimal))
                return System.Convert.ChangeType(text.Replace(',', '.'), target, CultureInfo.InvariantCulture);
            if (target.IsPrimitive)
                return System.Convert.ChangeType(text, target, CultureInfo.InvariantCulture);
            if (target == typeof(Guid))
                return Guid.Parse(text);
            return JsonConvert.DeserializeObject(text, type);
        }

        private static string Word(string text, out string rest)
        {
            text = (text ?? string.Empty).TrimStart();
            var space = text.IndexOf(' ');
            if (space < 0)
            {
                rest = string.Empty;
                return text;
            }
            rest = text.Substring(space + 1);
            return text.Substring(0, space);
        }

        private static string Unquote(string text)
        {
            text = text?.Trim();
            if (text != null && text.Length >= 2 && text[0] == '"' && text[text.Length - 1] == '"')
            {
                return text.Substring(1, text.Length - 2);
            }
            return text;
        }
    }
}
