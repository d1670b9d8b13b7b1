// Stand-in for the Android device (the host's part): colours. 006's ColorService returns the ids of its colour
// resources; here the same resources are named.
using Selnoren.Core.Services.Interfaces;

namespace Selnoren.Host.Services
{
    public class ColorService : IColorService
    {
        public string ChatTextColorRed => "chatUnreadTextColor";

        public string ChatTextColorBlack => "chatReadTextColor";

        public string ServiceActiveColor => "primaryColor";

        public string ServiceDefaultColor => "gray";
    }
}
