/*
 * Describes one menu entry with its iOS and Android placement, sort order, icon, command and
 * accessibility identifier. The constructor sets no key, no icon, undefined positions, order 0 and
 * enabled. Text localizes TranslationKey on every read and is null while no key is set.
 * TranslationKey and Icon can only be set from within the same assembly.
 */
using Selnoren.Core.Extensions;
using MvvmCross.Commands;

namespace Selnoren.Core.Models.UI.Menu
{
    public class MenuItem
    {
        public MenuItem()
        {
            TranslationKey = null;
            Icon = MenuItemIcon.None;
            IOSPosition = IOSPosition.Undefined;
            AndroidPosition = AndroidPosition.None;
            Order = 0;
            Enabled = true;
        }

        internal string TranslationKey { get; set; }

        public IOSPosition IOSPosition { get; set; }

        public AndroidPosition AndroidPosition { get; set; }

        public int Order { get; set; }

        public string Text => TranslationKey?.Localize();

        public MenuItemIcon Icon { get; internal set; }

        public bool Enabled { get; set; }

        public IMvxCommand Command { get; set; }
        
        public string AccessibilityIdentifier { get; set; }
    }
}
