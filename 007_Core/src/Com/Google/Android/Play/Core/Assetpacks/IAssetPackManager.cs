/*
 * Exposes a Java asset-pack manager object to .NET as an interface. Each member's Register
 * attribute binds it to a Java method name and JNI descriptor, and the third argument of the
 * attribute names the handler and invoker type that carry the call across. Fetch, GetPackStates,
 * RemovePack and ShowCellularDataConfirmation return the Play Core Task type imported from the
 * Tasks namespace, not System.Threading.Tasks.Task. Cancel, GetAssetLocation, GetPackLocation and
 * PackLocations return their objects directly.
 */
using System;
using System.Collections.Generic;
using Android.Runtime;
using Com.Google.Android.Play.Core.Tasks;
using Java.Interop;

namespace Com.Google.Android.Play.Core.Assetpacks
{
    [Register("com/google/android/play/core/assetpacks/AssetPackManager", "", "Com.Google.Android.Play.Core.Assetpacks.IAssetPackManagerInvoker")]
    public interface IAssetPackManager : IJavaObject, IDisposable, IJavaPeerable
    {
        /// <summary>
        /// The Register attribute sits on the get accessor, binding it to the Java getPackLocations
        /// method. That method returns a java.util.Map, surfaced here as an IDictionary with string
        /// keys and AssetPackLocation values.
        /// </summary>
        IDictionary<string, AssetPackLocation> PackLocations { [Register("getPackLocations", "()Ljava/util/Map;", "GetGetPackLocationsHandler:Com.Google.Android.Play.Core.Assetpacks.IAssetPackManagerInvoker, Binding.Google.Play.Core")] get; }

        /// <summary>
        /// Takes a java.util.List of strings and returns AssetPackStates at once. Fetch and
        /// GetPackStates take the same list type but return a Task instead.
        /// </summary>
        [Register("cancel", "(Ljava/util/List;)Lcom/google/android/play/core/assetpacks/AssetPackStates;", "GetCancel_Ljava_util_List_Handler:Com.Google.Android.Play.Core.Assetpacks.IAssetPackManagerInvoker, Binding.Google.Play.Core")]
        AssetPackStates Cancel(IList<string> p0);

        [Register("clearListeners", "()V", "GetClearListenersHandler:Com.Google.Android.Play.Core.Assetpacks.IAssetPackManagerInvoker, Binding.Google.Play.Core")]
        void ClearListeners();

        [Register("fetch", "(Ljava/util/List;)Lcom/google/android/play/core/tasks/Task;", "GetFetch_Ljava_util_List_Handler:Com.Google.Android.Play.Core.Assetpacks.IAssetPackManagerInvoker, Binding.Google.Play.Core")]
        Task Fetch(IList<string> p0);

        /// <summary>
        /// Both arguments are java.lang.String per the descriptor, and the AssetLocation comes back
        /// directly rather than through a Task.
        /// </summary>
        [Register("getAssetLocation", "(Ljava/lang/String;Ljava/lang/String;)Lcom/google/android/play/core/assetpacks/AssetLocation;", "GetGetAssetLocation_Ljava_lang_String_Ljava_lang_String_Handler:Com.Google.Android.Play.Core.Assetpacks.IAssetPackManagerInvoker, Binding.Google.Play.Core")]
        AssetLocation GetAssetLocation(string p0, string p1);

        [Register("getPackLocation", "(Ljava/lang/String;)Lcom/google/android/play/core/assetpacks/AssetPackLocation;", "GetGetPackLocation_Ljava_lang_String_Handler:Com.Google.Android.Play.Core.Assetpacks.IAssetPackManagerInvoker, Binding.Google.Play.Core")]
        AssetPackLocation GetPackLocation(string p0);

        [Register("getPackStates", "(Ljava/util/List;)Lcom/google/android/play/core/tasks/Task;", "GetGetPackStates_Ljava_util_List_Handler:Com.Google.Android.Play.Core.Assetpacks.IAssetPackManagerInvoker, Binding.Google.Play.Core")]
        Task GetPackStates(IList<string> p0);

        /// <summary>
        /// RegisterListener and UnregisterListener share the AssetPackStateUpdateListener
        /// descriptor, so one IAssetPackStateUpdateListener instance can be passed to both.
        /// </summary>
        [Register("registerListener", "(Lcom/google/android/play/core/assetpacks/AssetPackStateUpdateListener;)V", "GetRegisterListener_Lcom_google_android_play_core_assetpacks_AssetPackStateUpdateListener_Handler:Com.Google.Android.Play.Core.Assetpacks.IAssetPackManagerInvoker, Binding.Google.Play.Core")]
        void RegisterListener(IAssetPackStateUpdateListener p0);

        [Register("removePack", "(Ljava/lang/String;)Lcom/google/android/play/core/tasks/Task;", "GetRemovePack_Ljava_lang_String_Handler:Com.Google.Android.Play.Core.Assetpacks.IAssetPackManagerInvoker, Binding.Google.Play.Core")]
        Task RemovePack(string p0);

        /// <summary>
        /// Needs an Android Activity argument and returns a Task rather than an immediate result.
        /// </summary>
        [Register("showCellularDataConfirmation", "(Landroid/app/Activity;)Lcom/google/android/play/core/tasks/Task;", "GetShowCellularDataConfirmation_Landroid_app_Activity_Handler:Com.Google.Android.Play.Core.Assetpacks.IAssetPackManagerInvoker, Binding.Google.Play.Core")]
        Task ShowCellularDataConfirmation(global::Android.App.Activity p0);

        [Register("unregisterListener", "(Lcom/google/android/play/core/assetpacks/AssetPackStateUpdateListener;)V", "GetUnregisterListener_Lcom_google_android_play_core_assetpacks_AssetPackStateUpdateListener_Handler:Com.Google.Android.Play.Core.Assetpacks.IAssetPackManagerInvoker, Binding.Google.Play.Core")]
        void UnregisterListener(IAssetPackStateUpdateListener p0);

    }
}
