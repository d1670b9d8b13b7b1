// Stand-in for MvvmCross (working replacement), written from its callers in this repo: the event data of
// MvxInteraction<T>.Requested.
using System;

namespace MvvmCross.Base
{
    public class MvxValueEventArgs<T> : EventArgs
    {
        public MvxValueEventArgs(T value)
        {
            Value = value;
        }

        public T Value { get; private set; }
    }
}
