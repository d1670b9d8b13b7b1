/*
 * Holds one bottom-bar entry: its title, icon and color resource ids, and the view-model and
 * fragment types it maps to. It is parcelable so it survives Android state saving. WriteToParcel
 * and the private Parcel constructor must use the same field order: title, three resource ints,
 * view-model type name, fragment type name, then the reuse flag. Types travel as
 * assembly-qualified names and are resolved again with Type.GetType on read. Icon drawables are
 * loaded on first request and cached, and the color falls back to gray when no resource is set.
 */
using System;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Runtime;
using Syretia.BuildingBlocks.Mobile.Droid.Extensions;
using Syretia.BuildingBlocks.Mobile.Droid.Helpers;
using Java.Interop;
using MvvmCross.ViewModels;
using Exception = System.Exception;

namespace Syretia.BuildingBlocks.Mobile.Droid.Views.BottomNavigation
{
    /**
     * A simple data object to represent a single item inside the Bottom Navigation Bar.
     */ 
    public class BottomNavigationItem : Java.Lang.Object, IParcelable
    {
        public string Title { get; set; }
        public int IconResource { get; set; }
        public int ActiveIconResource { get; set; }
        public int ColorResource { get; set; }
        
        public bool ReUseViewModelInstance { get; set; } 
        public string ViewModelTypeString {
            // A live instance's runtime type wins over ViewModelType. If neither is set, reading
            // this dereferences a null ViewModelType.
            get => ViewModelInstance?.GetType().AssemblyQualifiedName ?? ViewModelType.AssemblyQualifiedName;
            // Type.GetType returns null for a name it cannot resolve, so ViewModelType becomes
            // null in that case.
            set => ViewModelType = System.Type.GetType(value);
        }

        public string FragmentTypeString
        {
            get => FragmentType.AssemblyQualifiedName;
            set => FragmentType = System.Type.GetType(value);
        }

        public Type ViewModelType { get; set; }
        public Type FragmentType { get; set; }
        public IMvxViewModel ViewModelInstance { get; set; }

        private Drawable _iconDrawable;
        private Drawable _activeIconDrawable;

        public BottomNavigationItem() { }
        /// <summary>
        /// Reads fields in exactly the order WriteToParcel writes them. ViewModelInstance is not
        /// parcelled, so a restored item carries only the type.
        /// </summary>
        private BottomNavigationItem(Parcel parcel)
        {
            Title = parcel.ReadString();
            IconResource = parcel.ReadInt();
            ActiveIconResource = parcel.ReadInt();
            ColorResource = parcel.ReadInt();            
            ViewModelTypeString = parcel.ReadString();
            FragmentTypeString = parcel.ReadString();
            // The flag travels as an int: any non-zero value reads back as true.
            ReUseViewModelInstance = parcel.ReadInt() != 0;
        }

        public Drawable GetDrawable(Context context)
        {
            // The first non-null drawable is cached, and later calls ignore the context they pass.
            // A zero resource id yields null, which is not cached, so the check repeats on each
            // call.
            return _iconDrawable ?? (_iconDrawable = IconResource != 0 ? context.GetDrawableCompat(IconResource) : null);
        }

        public Drawable GetActiveDrawable(Context context)
        {
            return _activeIconDrawable ?? (_activeIconDrawable = ActiveIconResource != 0 ? context.GetDrawableCompat(ActiveIconResource) : null);
        }
        
        public int GetColor(Context context)
        {
            // Without a color resource this returns gray as a packed ARGB int, through Color's int
            // conversion.
            return (int)(ColorResource != 0 ? context.GetColorCompat(ColorResource) : Color.Gray);
        }

        public int DescribeContents()
        {
            return 0;
        }

        public void WriteToParcel(Parcel dest, [GeneratedEnum] ParcelableWriteFlags flags)
        {
            dest.WriteString(Title);
            dest.WriteInt(IconResource);
            dest.WriteInt(ActiveIconResource);
            dest.WriteInt(ColorResource);            
            dest.WriteString(ViewModelTypeString);
            dest.WriteString(FragmentTypeString);
            // Written as 1 or 0 because the constructor reads it back with ReadInt.
            dest.WriteInt(ReUseViewModelInstance ? 1 : 0);
        }

        /// <summary>
        /// Android looks up a static CREATOR field to rebuild parcelled objects. This export hands
        /// it the shared creator, which calls the private Parcel constructor.
        /// </summary>
        [ExportField("CREATOR")]
        public static GenericParcelableCreator<BottomNavigationItem> GetCreator()
        {
            return _creator;
        }

        private static readonly GenericParcelableCreator<BottomNavigationItem> _creator = new GenericParcelableCreator<BottomNavigationItem>((parcel) =>
        {
            return new BottomNavigationItem(parcel);
        });

    }
}
