/*
 * Binds the Java clustering Cluster type to C#. Each getter's Register attribute pairs a Java
 * method name and JNI signature with a handler on IClusterInvoker, the class that forwards calls
 * from .NET to the Java object.
 */
using System;
using System.Collections;
using Android.Runtime;
using Java.Interop;
using Android.Gms.Maps.Model;

namespace Android.Gms.Maps.Utils.Clustering
{
    [global::Android.Runtime.Register ("com/google/maps/android/clustering/Cluster", "", "Android.Gms.Maps.Utils.Clustering.IClusterInvoker")]
    [global::Java.Interop.JavaTypeParameters (new string [] { "T extends com.google.maps.android.clustering.ClusterItem"})]
    public interface ICluster : global::Android.Runtime.IJavaObject, global::System.IDisposable, Java.Interop.IJavaPeerable
    {

        // The Java type parameter bound to ClusterItem has no C# counterpart here, so Items comes
        // back as a non-generic ICollection whose elements must be cast.
        global::System.Collections.ICollection Items {
            [global::Android.Runtime.Register ("getItems", "()Ljava/util/Collection;", "GetGetItemsHandler:Android.Gms.Maps.Utils.Clustering.IClusterInvoker, Bindings.Maps.Utils")] get;
        }

        global::Android.Gms.Maps.Model.LatLng Position {
            [global::Android.Runtime.Register ("getPosition", "()Lcom/google/android/gms/maps/model/LatLng;", "GetGetPositionHandler:Android.Gms.Maps.Utils.Clustering.IClusterInvoker, Bindings.Maps.Utils")] get;
        }

        int Size {
            [global::Android.Runtime.Register ("getSize", "()I", "GetGetSizeHandler:Android.Gms.Maps.Utils.Clustering.IClusterInvoker, Bindings.Maps.Utils")] get;
        }
    }
}
