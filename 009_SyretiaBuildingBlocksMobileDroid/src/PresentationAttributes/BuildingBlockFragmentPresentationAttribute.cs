/*
 * Fragment presentation attribute whose content container is fixed to cntContent, so callers
 * supply only the host activity type and navigation options. Each constructor forwards to the
 * MvvmCross base with that container filled in.
 */
using System;
using MvvmCross.Platforms.Android.Presenters.Attributes;

namespace Syretia.BuildingBlocks.Mobile.Droid.PresentationAttributes
{
    public class BuildingBlockFragmentPresentationAttribute : MvxFragmentPresentationAttribute
    {
        /// <summary>
        /// Matches the next overload called with all its defaults, passing the same int.MinValue
        /// animation values and empty back-stack name. Because a single Type argument matches it
        /// without filling any optional parameters, C# picks it for a one-argument call.
        /// </summary>
        public BuildingBlockFragmentPresentationAttribute(Type activityHostViewModelType)
            : base(activityHostViewModelType, Resource.Id.cntContent, false, int.MinValue, int.MinValue, int.MinValue, int.MinValue, int.MinValue, null, false, null, "", MvxPopBackStack.Inclusive, false)
        {
        }

        /// <summary>
        /// Animations are given as resource ids, and the container is referenced through the
        /// generated Resource.Id.cntContent.
        /// </summary>
        public BuildingBlockFragmentPresentationAttribute(Type activityHostViewModelType = null, bool addToBackStack = false, int enterAnimation = int.MinValue, int exitAnimation = int.MinValue, int popEnterAnimation = int.MinValue, int popExitAnimation = int.MinValue, int transitionStyle = int.MinValue, Type fragmentHostViewType = null, bool isCacheableFragment = false, string tag = null, string popBackStackImmediateName = "", MvxPopBackStack popBackStackImmediateFlag = MvxPopBackStack.Inclusive, bool addFragment = false)
            : base(activityHostViewModelType, Resource.Id.cntContent, addToBackStack, enterAnimation, exitAnimation, popEnterAnimation, popExitAnimation, transitionStyle, fragmentHostViewType, isCacheableFragment, tag, popBackStackImmediateName, popBackStackImmediateFlag, addFragment)
        {
        }

        /// <summary>
        /// Animations are given as resource names, and the container is passed by its name
        /// cntContent for the base to resolve.
        /// </summary>
        public BuildingBlockFragmentPresentationAttribute(Type activityHostViewModelType = null, bool addToBackStack = false, string enterAnimation = null, string exitAnimation = null, string popEnterAnimation = null, string popExitAnimation = null, string transitionStyle = null, Type fragmentHostViewType = null, bool isCacheableFragment = false, string tag = null, string popBackStackImmediateName = "", MvxPopBackStack popBackStackImmediateFlag = MvxPopBackStack.Inclusive, bool addFragment = false)
            : base(activityHostViewModelType, "cntContent", addToBackStack, enterAnimation, exitAnimation, popEnterAnimation, popExitAnimation, transitionStyle, fragmentHostViewType, isCacheableFragment, tag, popBackStackImmediateName, popBackStackImmediateFlag, addFragment)
        {
        }
    }
}
