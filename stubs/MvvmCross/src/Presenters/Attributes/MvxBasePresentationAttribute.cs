// Stand-in for MvvmCross (working replacement), written from its callers in this repo: the base of the
// presentation attributes on views, and the show/close pair a presenter keeps for each attribute type.
using System;
using System.Threading.Tasks;
using MvvmCross.ViewModels;

namespace MvvmCross.Presenters.Attributes
{
    public interface IMvxPresentationAttribute
    {
        Type ViewModelType { get; set; }
        Type ViewType { get; set; }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public abstract class MvxBasePresentationAttribute : Attribute, IMvxPresentationAttribute
    {
        public Type ViewModelType { get; set; }
        public Type ViewType { get; set; }
    }

    public class MvxPresentationAttributeAction
    {
        public Func<Type, IMvxPresentationAttribute, MvxViewModelRequest, Task<bool>> ShowAction { get; set; }
        public Func<IMvxViewModel, IMvxPresentationAttribute, Task<bool>> CloseAction { get; set; }
    }
}
