// Stand-in for the Android device (the host's part): a screen as text. What the Android view would show of the top
// view model: its title (ViewTitle), the toolbar items, the tabs of the main screen, an overlay, its public
// properties with their values (lists with their items numbered #1, #2, ... across the whole screen, so that a
// command or a "set" can name an item) and its commands (public properties of type ICommand).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using System.Windows.Input;
using MvvmCross.ViewModels;
using Selnoren.Core.Extensions;
using Selnoren.Core.Models.UI.Menu;
using Selnoren.Core.ViewModels;

namespace Selnoren.Host
{
    public class Screen
    {
        private static readonly HashSet<string> Hidden = new HashSet<string>
        {
            nameof(BaseViewModel.ViewTitle),
            nameof(BaseViewModel.MenuItems),
            nameof(BaseViewModel.TaskNotifier),
            nameof(BaseViewModel.OverlayInteraction),
            nameof(BaseViewModel.DialogInteraction),
            nameof(BaseViewModel.LanguageInteraction),
            nameof(BaseViewModel.NeedsRefresh),
            nameof(IMvxViewModel.InitializeTask),
        };

        private static readonly string[] ReadableNames =
        {
            "DisplayName", "Title", "Name", "Label", "Text", "Key", "Value", "Message", "Description", "ExternalId", "Id"
        };

        private const int MaxItems = 60;

        /// <summary>The list items of the last listing, by their number (#1 is [0]).</summary>
        public List<object> Items { get; } = new List<object>();

        /// <summary>The toolbar items of the last listing that the phone shows, by their number.</summary>
        public List<MenuItem> Menu { get; } = new List<MenuItem>();

        /// <summary>Prints the screen of the presenter's top view model.</summary>
        public void Print(ConsolePresenter presenter)
        {
            Items.Clear();
            Menu.Clear();

            var viewModel = presenter.Top;
            if (viewModel == null)
            {
                HostDevice.WriteLine("==== (no screen: the app has closed) ====");
                return;
            }

            var baseViewModel = viewModel as BaseViewModel;
            var title = baseViewModel?.ViewTitle;
            HostDevice.WriteLine($"==== {(string.IsNullOrEmpty(title) ? "(no title)" : HostDevice.OneLine(title))} [{viewModel.GetType().Name}] ====");

            if (presenter.MainOnTop && presenter.Tabs.Count > 0)
            {
                var selected = presenter.SelectedTab;
                var tabs = presenter.Tabs.Select((t, i) => $"{i + 1} {TabTitle(t)}{(t == selected ? "*" : string.Empty)}");
                HostDevice.WriteLine($"tabs: {string.Join(" | ", tabs)}");
            }

            var menuItems = baseViewModel?.MenuItems?.ToList();
            if (menuItems != null)
            {
                foreach (var item in menuItems.Where(i => i != null && i.Enabled && i.AndroidPosition != AndroidPosition.Hidden))
                {
                    Menu.Add(item);
                }
                if (Menu.Count > 0)
                {
                    HostDevice.WriteLine($"menu: {string.Join(" | ", Menu.Select((m, i) => $"{i + 1} {(!string.IsNullOrEmpty(m.Text) ? m.Text : m.Icon != MenuItemIcon.None ? m.Icon.ToString() : "(no text)")}"))}");
                }
            }

            var overlay = presenter.Overlay;
            if (overlay != null)
            {
                HostDevice.WriteLine($"overlay: {HostDevice.OneLine(overlay.Message)} [{overlay.ButtonText}] (run overlay)");
            }

            if (baseViewModel?.TaskNotifier?.IsNotCompleted == true)
            {
                HostDevice.WriteLine("(busy)");
            }

            var commands = new List<string>();
            foreach (var member in Members(viewModel.GetType()))
            {
                if (Hidden.Contains(member.Name) || member.DeclaringType?.Assembly == typeof(MvxViewModel).Assembly)
                {
                    continue;
                }

                var type = MemberType(member);
                if (typeof(ICommand).IsAssignableFrom(type))
                {
                    var command = Read(member, viewModel, out _) as ICommand;
                    commands.Add(command == null ? $"{member.Name}(none)" : CanRun(command) ? member.Name : $"{member.Name}(off)");
                    continue;
                }
                if (!Shown(type))
                {
                    continue;
                }

                var value = Read(member, viewModel, out var error);
                if (error != null)
                {
                    HostDevice.WriteLine($"  {member.Name} = <{error}>");
                }
                else if (value is byte[] bytes)
                {
                    HostDevice.WriteLine($"  {member.Name} = ({bytes.Length} bytes)");
                }
                else if (value is IEnumerable list && !(value is string))
                {
                    PrintList(member.Name, list, "  ", 0);
                }
                else
                {
                    HostDevice.WriteLine($"  {member.Name} = {Describe(value, 6)}");
                }
            }

            HostDevice.WriteLine($"commands: {(commands.Count == 0 ? "(none)" : string.Join(", ", commands))}");
        }

        private void PrintList(string name, IEnumerable list, string indent, int depth)
        {
            List<object> items;
            try
            {
                items = list.Cast<object>().ToList();
            }
            catch (Exception exception)
            {
                HostDevice.WriteLine($"{indent}{name} = <{exception.GetType().Name}>");
                return;
            }

            HostDevice.WriteLine($"{indent}{name} ({items.Count}):");
            foreach (var item in items.Take(MaxItems))
            {
                Items.Add(item);
                var number = Items.Count;
                var itemCommands = item == null
                    ? new List<string>()
                    : Members(item.GetType()).Where(m => typeof(ICommand).IsAssignableFrom(MemberType(m)) && Read(m, item, out _) != null).Select(m => m.Name).ToList();
                var tap = itemCommands.Count == 0 ? string.Empty : $"  (tap: {string.Join(", ", itemCommands)})";
                HostDevice.WriteLine($"{indent}  #{number} {Describe(item, 5)}{tap}");

                if (depth < 1 && item != null && !IsSimple(item.GetType()))
                {
                    foreach (var member in Members(item.GetType()))
                    {
                        var type = MemberType(member);
                        if (type == typeof(string) || !typeof(IEnumerable).IsAssignableFrom(type))
                        {
                            continue;
                        }
                        if (Read(member, item, out _) is IEnumerable nested && nested.Cast<object>().Any())
                        {
                            PrintList($"#{number}.{member.Name}", nested, indent + "    ", depth + 1);
                        }
                    }
                }
            }
            if (items.Count > MaxItems)
            {
                // Not printed, but numbered all the same, so that each can be tapped.
                Items.AddRange(items.Skip(MaxItems));
                HostDevice.WriteLine($"{indent}  ... {items.Count - MaxItems} more (#{Items.Count - items.Count + MaxItems + 1}-#{Items.Count})");
            }
        }

        public static string TabTitle(IMvxViewModel tab)
        {
            if (ConsolePresenter.TabTitles.TryGetValue(tab.GetType(), out var key))
            {
                try
                {
                    var text = key.Localize();
                    if (!string.IsNullOrEmpty(text))
                        return text;
                }
                catch (Exception)
                {
                }
                return key;
            }
            return tab.GetType().Name;
        }

        /// <summary>The public instance properties and fields of a type, the declared order kept.</summary>
        public static IEnumerable<MemberInfo> Members(Type type)
        {
            var members = new List<MemberInfo>();
            var names = new HashSet<string>();
            foreach (var property in type.GetProperties(BindingFlags.Public | BindingFlags.Instance))
            {
                if (property.GetIndexParameters().Length == 0 && property.GetMethod != null && property.GetMethod.IsPublic && names.Add(property.Name))
                    members.Add(property);
            }
            foreach (var field in type.GetFields(BindingFlags.Public | BindingFlags.Instance))
            {
                if (names.Add(field.Name))
                    members.Add(field);
            }
            return members;
        }

        public static Type MemberType(MemberInfo member)
        {
            return member is PropertyInfo property ? property.PropertyType : ((FieldInfo)member).FieldType;
        }

        public static object Read(MemberInfo member, object target, out string error)
        {
            error = null;
            try
            {
                return member is PropertyInfo property ? property.GetValue(target) : ((FieldInfo)member).GetValue(target);
            }
            catch (Exception exception)
            {
                var inner = exception is TargetInvocationException && exception.InnerException != null ? exception.InnerException : exception;
                error = inner.GetType().Name;
                return null;
            }
        }

        public static bool CanRun(ICommand command)
        {
            try
            {
                return command.CanExecute(null);
            }
            catch (Exception)
            {
                return true;
            }
        }

        /// <summary>A value on one line: quoted text, plain numbers, dates and enums, objects by ToString or their readable properties.</summary>
        public static string Describe(object value, int properties)
        {
            switch (value)
            {
                case null:
                    return "null";
                case string text:
                    return Quote(text);
                case DateTime date:
                    return date.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture);
                case IFormattable formattable when IsSimple(value.GetType()):
                    return formattable.ToString(null, CultureInfo.InvariantCulture);
                case ICommand _:
                    return "(command)";
                case Task _:
                    return "(task)";
                case Delegate _:
                    return "(action)";
            }

            var type = value.GetType();
            if (IsSimple(type))
            {
                return value.ToString();
            }
            if (value is IEnumerable enumerable)
            {
                try
                {
                    return $"[{enumerable.Cast<object>().Count()} items]";
                }
                catch (Exception)
                {
                    return "[items]";
                }
            }

            var toString = type.GetMethod(nameof(ToString), Type.EmptyTypes);
            if (toString != null && toString.DeclaringType != typeof(object) && toString.DeclaringType != typeof(ValueType))
            {
                try
                {
                    return Quote(value.ToString());
                }
                catch (Exception)
                {
                }
            }

            var parts = new List<string>();
            var members = Members(type).Where(m => IsSimple(MemberType(m))).ToList();
            var ordered = members
                .OrderBy(m => Array.IndexOf(ReadableNames, m.Name) is var i && i >= 0 ? i : ReadableNames.Length)
                .ToList();
            foreach (var member in ordered)
            {
                var memberValue = Read(member, value, out var error);
                if (error != null || memberValue == null || memberValue is string s && s.Length == 0)
                {
                    continue;
                }
                parts.Add($"{member.Name}={Describe(memberValue, 0)}");
                if (parts.Count >= properties)
                {
                    break;
                }
            }
            return parts.Count == 0 ? $"({type.Name})" : $"{type.Name} {{{string.Join(", ", parts)}}}";
        }

        public static bool IsSimple(Type type)
        {
            type = Nullable.GetUnderlyingType(type) ?? type;
            return type.IsPrimitive || type.IsEnum || type == typeof(string) || type == typeof(decimal) || type == typeof(DateTime)
                || type == typeof(DateTimeOffset) || type == typeof(TimeSpan) || type == typeof(Guid);
        }

        private static bool Shown(Type type)
        {
            if (typeof(Delegate).IsAssignableFrom(type) || typeof(Task).IsAssignableFrom(type))
            {
                return false;
            }
            // MvvmCross's own objects (interactions, notify tasks, ...) are not on the screen.
            return type.Assembly != typeof(MvxViewModel).Assembly;
        }

        private static string Quote(string text)
        {
            text = HostDevice.OneLine(text);
            if (text.Length > 160)
            {
                text = text.Substring(0, 157) + "...";
            }
            return $"\"{text}\"";
        }
    }
}
