/*
 * Binds the Java ClusterItem interface, an item with a position, title and snippet, to C#. The
 * Register attribute on each getter names the Java method, its JNI signature and the
 * IClusterItemInvoker handler that forwards the call.
 */
using System;
using Android.Runtime;
using Java.Interop;
using Android.Gms.Maps.Model;

namespace Android.Gms.Maps.Utils.Clustering
{
    [global::Android.Runtime.Register ("com/google/maps/android/clustering/ClusterItem", "", "Android.Gms.Maps.Utils.Clustering.IClusterItemInvoker")]
    public interface IClusterItem : global::Android.Runtime.IJavaObject, global::System.IDisposable, Java.Interop.IJavaPeerable
    {
        global::Android.Gms.Maps.Model.LatLng Position {
            [global::Android.Runtime.Register ("getPosition", "()Lcom/google/android/gms/maps/model/LatLng;", "GetGetPositionHandler:Android.Gms.Maps.Utils.Clustering.IClusterItemInvoker, Bindings.Maps.Utils")] get;
        }

        /// <summary>
        /// Snippet and Title are nullable because a Java String return may be null.
        /// </summary>
        string? Snippet {
            [global::Android.Runtime.Register ("getSnippet", "()Ljava/lang/String;", "GetGetSnippetHandler:Android.Gms.Maps.Utils.Clustering.IClusterItemInvoker, Bindings.Maps.Utils")] get;
        }

        string? Title {
            [global::Android.Runtime.Register ("getTitle", "()Ljava/lang/String;", "GetGetTitleHandler:Android.Gms.Maps.Utils.Clustering.IClusterItemInvoker, Bindings.Maps.Utils")] get;
        }
    }
}
