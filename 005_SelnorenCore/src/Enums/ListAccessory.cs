namespace Selnoren.Core.Enums
{
    /// <summary>
    /// Icon at the end of a list row; the last five are the names the Android converter reads for the same icons.
    /// </summary>
    public enum ListAccessory
    {
        None,
        Arrow,
        Start,
        Stop,
        ChatBubble,
        ChatBubbleOutline,
        ArrowRight = Arrow,
        PlayIcon = Start,
        StopIcon = Stop,
        ChatIconColored = ChatBubble,
        ChatIconTransparent = ChatBubbleOutline
    }
}
