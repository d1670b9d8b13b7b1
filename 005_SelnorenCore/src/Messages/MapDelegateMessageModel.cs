/*
 * Messenger message carrying a map request: a delegate type, coordinates, a location model and a
 * detail view. Distance defaults to 1000, AndroidZoomLevel to 12, and AnimateZoom to true until
 * the sender overrides them.
 */
using Selnoren.Core.Enums;
using Selnoren.Core.Models;
using MvvmCross.Plugin.Messenger;

namespace Selnoren.Core.Messages
{
    public class MapDelegateMessageModel : MvxMessage
    {
        public MapDelegateMessageModel(object sender) : base(sender)
        {
        }

        public LocationDetailTypeView DetailTypeView { get; set; }

        public int Distance { get; set; } = 1000;

        public MapDelegateType Type { get; set; }

        public double Latitude { get; set; }

        public double Longitude { get; set; }

        public LocationModel LocationModel { get; set; }

        public int AndroidZoomLevel { get; set; } = 12;

        public bool AnimateZoom { get; set; } = true;
    }
}
