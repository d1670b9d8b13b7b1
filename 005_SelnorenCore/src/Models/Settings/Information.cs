/*
 * Holds the title, URL and command for one information entry in the settings.
 */
using Selnoren.Core.Extensions;
using MvvmCross.Commands;

namespace Selnoren.Core.Models.Settings
{
    public class Information
    {
        public string Title { get; set; }
        public string Url { get; set; }
        public IMvxCommand Command { get; set; }
    }
}
