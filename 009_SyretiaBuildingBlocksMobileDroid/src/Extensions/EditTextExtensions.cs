/*
 * Recolors an EditText's underline by setting its background tint list, either to one color for
 * every state or to separate focused and unfocused colors.
 */
using Android.Content.Res;
using Android.Graphics;
using Android.Widget;

namespace Syretia.BuildingBlocks.Mobile.Droid.Extensions
{
    public static class EditTextExtensions
    {
        public static void ChangeUnderlineColor(this EditText editText, Android.Graphics.Color Color)
        {
            // A single empty state set matches every state, so the one color always applies.
            int[][] states = new int[][] { new int[] { } };
            int[] colors = new int[] { Color };
            ColorStateList csl = new ColorStateList(states, colors);
            editText.BackgroundTintList = csl;
        }

        public static void ChangeUnderlineColor(this EditText editText, Android.Graphics.Color focusedColor, Android.Graphics.Color normalColor)
        {
            // ColorStateList uses the first matching entry, so the focused entry must come before
            // the empty catch-all or it would never be reached.
            int[][] states = new int[][] {
            new int[] {Android.Resource.Attribute.StateFocused}, // focused
            new int[] { } // normal
        };
            int[] colors = new int[] { focusedColor, normalColor };
            ColorStateList csl = new ColorStateList(states, colors);
            editText.BackgroundTintList = csl;
        }
    }
}
