/*
 * Exposes color resource ids as decimal strings through IColorService. Each string is the id's
 * number, not the color value.
 */
using Selnoren.Core.Services.Interfaces;

namespace Selnoren.Droid.Shared.Services
{
    public class ColorService : IColorService
    {
        public string ChatTextColorRed => Resource.Color.chatUnreadTextColor.ToString();

        public string ChatTextColorBlack => Resource.Color.chatReadTextColor.ToString();

        public string ServiceActiveColor => Resource.Color.primaryColor.ToString();

        public string ServiceDefaultColor => Resource.Color.gray.ToString();
    }
}
