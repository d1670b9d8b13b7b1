/*
 * Holds a notification badge's text, colors and hide-on-click flag, and makes it an Android
 * Parcelable so it can be passed through a Parcel. WriteToParcel writes Text, TextColor,
 * BackgroundColor and then HideOnClick as a string, and the private Parcel constructor reads them
 * back in that same order. The exported CREATOR field hands that constructor to the generic
 * creator. Changing the order on only one side makes every later field read wrong.
 */
using System;
using Android.OS;
using Android.Runtime;
using Java.Interop;
using Syretia.BuildingBlocks.Mobile.Droid.Helpers;

namespace Syretia.BuildingBlocks.Mobile.Droid.Views.BottomNavigation
{
    public class BottomNavigationNotification : Java.Lang.Object, IParcelable
    {
        public string Text { get; set; }
        public int TextColor { get; set; }
        public int BackgroundColor { get; set; }
        public bool HideOnClick { get; set; }

        public BottomNavigationNotification()
        {
            
        }

        private BottomNavigationNotification(Parcel parcel)
        {
            Text = parcel.ReadString();
            TextColor = parcel.ReadInt();
            BackgroundColor = parcel.ReadInt();
            // The flag travels as the text produced by bool.ToString, and Boolean.Parse turns it
            // back; Boolean.Parse throws on any other text.
            HideOnClick = Boolean.Parse(parcel.ReadString());
        }
        
        /// <summary>
        /// True when Text is null or the empty string, regardless of the colors or flag.
        /// </summary>
        public bool IsEmpty()
        {
            return string.IsNullOrEmpty(Text);
        }

        public int DescribeContents()
        {
            return 0;
        }

        public void WriteToParcel(Parcel dest, [GeneratedEnum] ParcelableWriteFlags flags)
        {
            dest.WriteString(Text);
            dest.WriteInt(TextColor);
            dest.WriteInt(BackgroundColor);
            dest.WriteString(HideOnClick.ToString());
        }

        [ExportField("CREATOR")]
        public static GenericParcelableCreator<BottomNavigationNotification> GetCreator()
        {
            return _creator;
        }

        private static readonly GenericParcelableCreator<BottomNavigationNotification> _creator
            = new GenericParcelableCreator<BottomNavigationNotification>((parcel) => new BottomNavigationNotification(parcel));
    }
}
