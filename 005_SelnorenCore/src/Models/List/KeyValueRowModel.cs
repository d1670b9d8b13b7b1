/*
 * A key/value row whose value colour defaults to the app settings' MainTextColor. That colour is
 * resolved from the IoC container each time a row is created.
 */
using Selnoren.Core.Extensions;

namespace Selnoren.Core.Models.List
{
    using System.Drawing;
    using Selnoren.Apps.Domain;
    using MvvmCross;

    public class KeyValueRowModel : BaseModel
    {
        public string TranslatedKey { get; set; }
        public string TranslatedValue { get; set; }
        public Color ValueTextColor { get; set; } = Mvx.IoCProvider.Resolve<IAppSettings>().MainTextColor;
    }
}
