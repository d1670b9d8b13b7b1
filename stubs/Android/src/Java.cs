// Plain stand-in of the Android host (Mono.Android: Java.Lang, Java.Util, Java.IO, Java.Interop, Android.Runtime): compile-only, never runs here.
using System;

namespace Android.Runtime
{
    public enum JniHandleOwnership { DoNotTransfer = 0, TransferLocalRef = 1, TransferGlobalRef = 2 }
    public interface IJavaObject : IDisposable { IntPtr Handle { get; } }

    [AttributeUsage(AttributeTargets.All, AllowMultiple = false)]
    public sealed class RegisterAttribute : Attribute
    {
        public RegisterAttribute(string name) { }
        public RegisterAttribute(string name, string signature, string connector) { }
    }

    [AttributeUsage(AttributeTargets.Parameter | AttributeTargets.ReturnValue)]
    public sealed class GeneratedEnumAttribute : Attribute { }

    public class RaiseThrowableEventArgs : EventArgs
    {
        public Exception Exception { get; }
    }

    public static class AndroidEnvironment
    {
        public static event EventHandler<RaiseThrowableEventArgs> UnhandledExceptionRaiser;
    }

    public static class ResourceIdManager { public static void UpdateIdValues() { } }
}

namespace Java.Interop
{
    public interface IJavaPeerable : IDisposable { void DisposeUnlessReferenced(); }

    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Interface | AttributeTargets.Method)]
    public sealed class JavaTypeParametersAttribute : Attribute { public JavaTypeParametersAttribute(string[] typeParameters) { } }

    [AttributeUsage(AttributeTargets.Method)]
    public sealed class ExportFieldAttribute : Attribute { public ExportFieldAttribute(string name) { } }

    [AttributeUsage(AttributeTargets.Method | AttributeTargets.Constructor)]
    public sealed class ExportAttribute : Attribute { public ExportAttribute() { } public ExportAttribute(string name) { } }
}

namespace Java.Lang
{
    public class Object : global::Android.Runtime.IJavaObject, global::Java.Interop.IJavaPeerable
    {
        public Object() { }
        public Object(IntPtr handle, global::Android.Runtime.JniHandleOwnership transfer) { }
        /// <summary>
        /// Always zero here, as no Java peer exists.
        /// </summary>
        public IntPtr Handle => IntPtr.Zero;
        public void Dispose() { Dispose(true); }
        protected virtual void Dispose(bool disposing) { }
        public void DisposeUnlessReferenced() { }
        /// <summary>
        /// Uses a plain C# as-cast, so a mismatched type gives null, whereas Mono.Android's
        /// JavaCast throws on a type that doesn't fit.
        /// </summary>
        public T JavaCast<T>() where T : class => this as T;

        public static implicit operator Object(int value) => new Integer(value);
        /// <summary>
        /// The long, float, double and bool conversions keep no value, unlike Mono.Android, which
        /// wraps each in its java.lang box; only int survives a round trip, and other unboxing
        /// gives 0 or false.
        /// </summary>
        public static implicit operator Object(long value) => new Object();
        public static implicit operator Object(float value) => new Object();
        public static implicit operator Object(double value) => new Object();
        public static implicit operator Object(bool value) => new Object();
        public static implicit operator Object(string value) => value == null ? null : new String(value);
        public static explicit operator int(Object value) => value is Integer i ? i.IntValue() : 0;
        public static explicit operator long(Object value) => 0;
        public static explicit operator float(Object value) => 0;
        public static explicit operator double(Object value) => 0;
        public static explicit operator bool(Object value) => false;
        public static explicit operator string(Object value) => value?.ToString();
    }

    public sealed class Class : Object
    {
        public static Class FromType(Type type) => new Class();
        public ClassLoader ClassLoader => null;
        public string Name => null;
    }

    public class ClassLoader : Object { }
    public interface ICharSequence : global::Android.Runtime.IJavaObject { }
    public interface IRunnable : global::Android.Runtime.IJavaObject { void Run(); }
    public interface IComparable : global::Android.Runtime.IJavaObject { }

    public sealed class String : Object, ICharSequence
    {
        public String(string value) { }
    }

    public sealed class Integer : Number
    {
        private readonly int _value;
        public Integer(int value) { _value = value; }
        public int IntValue() => _value;
    }

    public abstract class Number : Object { }

    public class Runnable : Object, IRunnable
    {
        private readonly Action _action;
        public Runnable() { }
        public Runnable(Action action) { _action = action; }
        public virtual void Run() { _action?.Invoke(); }
    }

    public class Throwable : System.Exception
    {
        public Throwable() { }
        public Throwable(string message) : base(message) { }
    }

    public class Exception : Throwable
    {
        public Exception() { }
        public Exception(string message) : base(message) { }
    }

    public class RuntimeException : Exception { public RuntimeException(string message) : base(message) { } }
    public class Thread : Object { }
    /// <summary>
    /// Always 0 here, not the current time in milliseconds since the epoch.
    /// </summary>
    public static class JavaSystem { public static long CurrentTimeMillis() => 0; }
}

namespace Java.Util
{
    public abstract class Calendar : Java.Lang.Object
    {
        public static Calendar Instance => null;
        public virtual void Set(int year, int month, int date) { }
        public Date Time { get; set; }
    }

    public class Date : Java.Lang.Object { }
}

namespace Java.Util.Functions
{
    public interface IConsumer : global::Android.Runtime.IJavaObject { void Accept(Java.Lang.Object t); }
}

namespace Java.IO
{
    public class File : Java.Lang.Object
    {
        public File(string path) { }
        public File(File parent, string child) { }
        public string AbsolutePath => null;
    }
    public class IOException : Java.Lang.Exception { public IOException(string message) : base(message) { } }

    public class FileOutputStream : Java.Lang.Object
    {
        public FileOutputStream(File file, bool append) { }
        public void Write(byte[] b) { }
        public void Close() { }
    }
}
