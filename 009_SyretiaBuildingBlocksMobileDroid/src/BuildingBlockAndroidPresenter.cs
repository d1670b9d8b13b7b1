/*
 * Extends the MvvmCross Android presenter with two custom presentation attributes and a guard on
 * closing fragments. RegisterAttributeTypes maps BottomNavigationPresentationAttribute to
 * ShowBottomBarFragment, which adds a tab item to the current BuildingBlockActivity's bottom
 * navigation rather than showing the fragment itself. It maps
 * BuildingBlockFragmentPresentationAttribute to the base ShowFragment, and both attributes close
 * through the base CloseFragment. When a bottom bar request names a different host activity, the
 * request is stored in PendingRequest and that host activity is shown first.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Threading.Tasks;
using AndroidX.Fragment.App;
using MvvmCross.Exceptions;
using MvvmCross.Platforms.Android;
using MvvmCross.Platforms.Android.Presenters;
using MvvmCross.Presenters;
using MvvmCross.Presenters.Attributes;
using MvvmCross.ViewModels;
using Syretia.BuildingBlocks.Mobile.Droid.PresentationAttributes;
using Syretia.BuildingBlocks.Mobile.Droid.Views;
using Syretia.BuildingBlocks.Mobile.Droid.Views.BottomNavigation;
using MvxFragmentPresentationAttribute = MvvmCross.Platforms.Android.Presenters.Attributes.MvxFragmentPresentationAttribute;

namespace Syretia.BuildingBlocks.Mobile.Droid
{
    public class BuildingBlockAndroidPresenter : MvxAndroidViewPresenter
    {
        public BuildingBlockAndroidPresenter(IEnumerable<Assembly> androidViewAssemblies) : base(androidViewAssemblies)
        {
        }

        /// <summary>
        /// Refuses to close when the manager has no back stack entry and at most one fragment, so
        /// the last fragment on screen is kept. For example, 0 back stack entries and 1 fragment
        /// returns false, while 1 back stack entry falls through to the base close.
        /// </summary>
        protected override bool TryPerformCloseFragmentTransaction(FragmentManager fragmentManager, MvxFragmentPresentationAttribute fragmentAttribute)
        {
            if (fragmentManager.BackStackEntryCount <= 0 && fragmentManager.Fragments.Count <= 1)
            {
                return false;
            }
            return base.TryPerformCloseFragmentTransaction(fragmentManager, fragmentAttribute);
        }

        /// <summary>
        /// The base registrations run first. Dictionary.Add throws if a key already exists, so each
        /// custom attribute type can be registered only once per presenter.
        /// </summary>
        public override void RegisterAttributeTypes()
        {
            base.RegisterAttributeTypes();
            AttributeTypesToActionsDictionary.Add(typeof(BottomNavigationPresentationAttribute), new MvxPresentationAttributeAction
            {
                ShowAction = (view, attribute, request) =>
                {
                    return ShowBottomBarFragment(view, (BottomNavigationPresentationAttribute)attribute, request);
                },
                CloseAction = (viewModel, attribute) =>
                {
                    return CloseFragment(viewModel, (MvxFragmentPresentationAttribute)attribute);
                }
            });
            AttributeTypesToActionsDictionary.Add(typeof(BuildingBlockFragmentPresentationAttribute), new MvxPresentationAttributeAction
            {
                ShowAction = (view, attribute, request) =>
                {
                    return ShowFragment(view, (MvxFragmentPresentationAttribute)attribute, request);
                },
                CloseAction = (viewModel, attribute) =>
                {
                    return CloseFragment(viewModel, (MvxFragmentPresentationAttribute)attribute);
                }
            });
        }

        /// <summary>
        /// With no host view model type set, the current activity's view model type is written into
        /// the attribute itself. That value stays on the same attribute object for later calls.
        /// </summary>
        protected virtual Task<bool> ShowBottomBarFragment(Type view, BottomNavigationPresentationAttribute attribute,
            MvxViewModelRequest request)
        {
            if (attribute.ActivityHostViewModelType == null)
            {
                attribute.ActivityHostViewModelType = GetCurrentActivityViewModelType();
            }

            var currentActivity = GetCurrentActivityViewModelType();
            if (attribute.ActivityHostViewModelType != currentActivity)
            {
                // The request is stored before the host activity is shown, and true is returned
                // without adding any bottom navigation item yet.
                PendingRequest = request;
                ShowHostActivity(attribute);
                return Task.FromResult(true);
            }

            // Only a BuildingBlockActivity that reports HasBottomNavigation can take the item. Any
            // other current activity falls through to the exception below.
            if (CurrentActivity is BuildingBlockActivity buildingBlockActivity && buildingBlockActivity.HasBottomNavigation)
            {
                // An instance request carries an already built view model, which is handed over as
                // ViewModelInstance. Any other request stores only the attribute's view model
                // type.
                if (request is MvxViewModelInstanceRequest instanceRequest)
                {
                    buildingBlockActivity.BottomNavigation.AddItem(new BottomNavigationItem
                    {
                        IconResource = attribute.IconResourceId,
                        ActiveIconResource = attribute.IconActiveResourceId,
                        Title = attribute.Title,
                        ViewModelInstance = instanceRequest.ViewModelInstance,
                        FragmentType = attribute.ViewType,
                        ReUseViewModelInstance = attribute.ReUseViewModelInstance
                    });
                }
                else
                {
                    buildingBlockActivity.BottomNavigation.AddItem(new BottomNavigationItem
                    {
                        IconResource = attribute.IconResourceId,
                        ActiveIconResource = attribute.IconActiveResourceId,
                        Title = attribute.Title,
                        ViewModelType = attribute.ViewModelType,
                        FragmentType = attribute.ViewType,
                        ReUseViewModelInstance = attribute.ReUseViewModelInstance
                    });
                }

                return Task.FromResult(true);
            }

            // Reached when the current activity is not a BuildingBlockActivity, or when it has no
            // bottom navigation.
            throw new MvxException("No suitable action found");
        }
    }
}
