/*
 * Declares a version check that returns a bool for a Result, opening the store with a Result that
 * defaults to null, and the package name.
 */
using Selnoren.Core.Models.VersionTracking;
using System.Threading.Tasks;

namespace Selnoren.Core.Services.Interfaces
{
    public interface ILatestVersionService
    {
        bool IsUsingLatestVersionAsync(Result result);
        Task OpenAppInStoreAsync(Result result = null);
        string PackageName { get; }
    }
}
