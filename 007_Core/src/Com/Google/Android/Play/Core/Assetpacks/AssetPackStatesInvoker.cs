/*
 * Wraps a Java AssetPackStates object so that managed code can call its two methods through JNI.
 * Each override looks up its Java method by name and signature in the shared static member table
 * and invokes it on this instance's handle.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using Android.Runtime;
using Java.Interop;

namespace Com.Google.Android.Play.Core.Assetpacks {
    [global::Android.Runtime.RegisterAttribute ("com/google/android/play/core/assetpacks/AssetPackStates", DoNotGenerateAcw=true)]
    internal class AssetPackStatesInvoker
        : AssetPackStates {

        /// <summary>
        /// Adopts an existing Java reference; transfer decides whether this wrapper takes ownership
        /// of it.
        /// </summary>
        public AssetPackStatesInvoker (IntPtr handle, JniHandleOwnership transfer) : base (handle, transfer)
        {
        }

        [DebuggerBrowsable (DebuggerBrowsableState.Never)]
        [EditorBrowsable (EditorBrowsableState.Never)]
        public override global::Java.Interop.JniPeerMembers JniPeerMembers {
            get { return _members; }
        }

        [DebuggerBrowsable (DebuggerBrowsableState.Never)]
        [EditorBrowsable (EditorBrowsableState.Never)]
        protected override global::System.Type ThresholdType {
            get { return _members.ManagedPeerType; }
        }

        /// <summary>
        /// A single static table per type, keyed by the Java class name, holds the method lookups
        /// for every instance.
        /// </summary>
        static readonly JniPeerMembers _members = new XAPeerMembers ("com/google/android/play/core/assetpacks/AssetPackStates", typeof (AssetPackStatesInvoker));

        [Register ("packStates", "()Ljava/util/Map;", "GetPackStatesHandler")]
        public override unsafe global::System.Collections.Generic.IDictionary<string, AssetPackState> PackStates ()
        {
            const string __id = "packStates.()Ljava/util/Map;";
            // The abstract invoke dispatches virtually, so the Java subclass's implementation
            // runs.
            var __rm = _members.InstanceMethods.InvokeAbstractObjectMethod (__id, this, null);
            // TransferLocalRef hands the returned local reference to the dictionary wrapper, which
            // then owns it.
            return global::Android.Runtime.JavaDictionary<string, AssetPackState>.FromJniHandle (__rm.Handle, JniHandleOwnership.TransferLocalRef);
        }

        [Register ("totalBytes", "()J", "GetTotalBytesHandler")]
        public override unsafe long TotalBytes ()
        {
            const string __id = "totalBytes.()J";
            // A Java long maps directly to a C# long, so no conversion is needed.
            var __rm = _members.InstanceMethods.InvokeAbstractInt64Method (__id, this, null);
            return __rm;
        }
    }
}
