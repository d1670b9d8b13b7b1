/*
 * Builds the settings list from sections. Titled sections get a settings header, settings rows
 * become a dropdown, switch or plain row depending on their flags, and notification models become
 * checkboxes. After all sections a spacer row is appended, then the bound view is notified to
 * redraw.
 */
using MvvmCross.Platforms.Android.Binding.BindingContext;
using Selnoren.Core.Models.List;
using Selnoren.Core.Models.Settings;

namespace Selnoren.Droid.Shared.Adapters.Definition
{
    public class SettingsAdapter : DefinitionBaseAdapter
    {
        public SettingsAdapter(IMvxAndroidBindingContext bindingContext)
            : base(bindingContext)
        {
        }

        protected override void InitializeDefinitions()
        {
            Definitions.Clear();

            if (Sections == null)
            {
                NotifyDataSetChanged();
                // This early return also skips the trailing spacer, so an absent section list
                // yields no rows at all.
                return;
            }

            foreach (var section in Sections)
            {
                if (!string.IsNullOrEmpty(section.Title))
                {
                    Definitions.Add(new Definition(ViewType.SettingsHeader, section));
                }

                if (section.Items != null)
                {
                    foreach (var item in section.Items)
                    {
                        if (item == null)
                        {
                            continue;
                        }

                        if (item is SettingsRow settingsRow)
                        {
                            // Flags are checked in order, so a row flagged both as dropdown and as
                            // switch is shown as a dropdown. The location flag only picks which
                            // dropdown layout is used, location or language.
                            if (settingsRow.IsDropDown)
                            {
                                Definitions.Add(
                                    settingsRow.IsLocation
                                    ? new Definition(ViewType.SettingsLocationDropdown, settingsRow)
                                    : new Definition(ViewType.SettingsLanguageDropdown, settingsRow));
                            }
                            else if (settingsRow.IsSwitch)
                            {
                                Definitions.Add(new Definition(ViewType.SettingsSwitch, settingsRow));
                            }
                            else
                            {
                                Definitions.Add(new Definition(ViewType.SettingsRow, settingsRow));
                            }
                        }
                        else if (item is NotificationModel notification)
                        {
                            Definitions.Add(new Definition(ViewType.AnalyticsCheckbox, notification));
                        }
                    }
                }
            }
            // Appended once at the very end with the value 10 as its data, after every section's
            // rows.
            Definitions.Add(new Definition(ViewType.Space, 10));

            NotifyDataSetChanged();
        }
    }
}
