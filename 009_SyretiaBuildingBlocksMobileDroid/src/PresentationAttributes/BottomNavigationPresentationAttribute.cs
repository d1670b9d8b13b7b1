/*
 * Marks a view model's fragment as a bottom navigation tab. Besides the MvvmCross host activity
 * type and content container name, it records a title key, an icon resource, an optional active
 * icon resource, and whether the tab reuses its view model instance. The overloads that take names
 * resolve them to drawable resource ids in the app's own package when the attribute is
 * constructed.
 */
using System;
using Android.App;
using MvvmCross.Platforms.Android.Presenters.Attributes;

namespace Syretia.BuildingBlocks.Mobile.Droid.PresentationAttributes
{
    public class BottomNavigationPresentationAttribute : MvxFragmentPresentationAttribute
    {
        public string Title { get; set; }
        public int IconResourceId { get; set; }
        public int IconActiveResourceId { get; set; }
        public bool ReUseViewModelInstance { get; set; }

        /// <summary>
        /// Leaves every property at its default: no title, both icon ids 0, reuse off.
        /// </summary>
        public BottomNavigationPresentationAttribute() : base()
        {
        }

        /// <summary>
        /// This overload leaves IconActiveResourceId at 0.
        /// </summary>
        public BottomNavigationPresentationAttribute(string titleKey, int iconResourceId, Type activityHostViewModelType, string fragmentContentResourceName = "cntContent", bool reUseViewModelInstance = false)
            : base(activityHostViewModelType, fragmentContentResourceName)
        {
            Title = titleKey;
            IconResourceId = iconResourceId;
            ReUseViewModelInstance = reUseViewModelInstance;
        }

        public BottomNavigationPresentationAttribute(string titleKey, string iconResourceName, Type activityHostViewModelType, string fragmentContentResourceName = "cntContent", bool reUseViewModelInstance = false)
            : base(activityHostViewModelType, fragmentContentResourceName)
        {
            Title = titleKey;
            // GetIdentifier returns 0 when no drawable of that name exists, so a mistyped name
            // gives icon id 0 rather than an exception.
            IconResourceId = Application.Context.Resources.GetIdentifier(iconResourceName, "drawable", Application.Context.PackageName);
            ReUseViewModelInstance = reUseViewModelInstance;
        }

        public BottomNavigationPresentationAttribute(string titleKey, int iconResourceId, int iconActiveResourceId, Type activityHostViewModelType, string fragmentContentResourceName = "cntContent", bool reUseViewModelInstance = false)
            : base(activityHostViewModelType, fragmentContentResourceName)
        {
            Title = titleKey;
            IconResourceId = iconResourceId;
            IconActiveResourceId = iconActiveResourceId;
            ReUseViewModelInstance = reUseViewModelInstance;
        }

        public BottomNavigationPresentationAttribute(string titleKey, string iconResourceName, string iconActiveResourceName, Type activityHostViewModelType, string fragmentContentResourceName = "cntContent", bool reUseViewModelInstance = false)
            : base(activityHostViewModelType, fragmentContentResourceName)
        {
            Title = titleKey;
            // Each name is looked up on its own, so either id can be 0 independently of the other.
            IconResourceId = Application.Context.Resources.GetIdentifier(iconResourceName, "drawable", Application.Context.PackageName);
            IconActiveResourceId = Application.Context.Resources.GetIdentifier(iconActiveResourceName, "drawable", Application.Context.PackageName);
            ReUseViewModelInstance = reUseViewModelInstance;
        }
    }
}
