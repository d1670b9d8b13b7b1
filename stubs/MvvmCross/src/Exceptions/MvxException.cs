// Stand-in for MvvmCross (working replacement), written from its callers in this repo.
using System;

namespace MvvmCross.Exceptions
{
    public class MvxException : Exception
    {
        public MvxException(string message) : base(message)
        {
        }
    }
}
