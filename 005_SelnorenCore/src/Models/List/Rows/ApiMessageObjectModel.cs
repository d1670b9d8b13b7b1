/*
 * Wraps a chat message for a list row: either a message from the API or a locally created feedback
 * text with no API object behind it. Sender, time and ownership come from the API object and are
 * null or false for feedback messages. Setting MagnifyEnabled snapshots the texts and the enlarged
 * or normal font sizes into a ChatMessage, which is what the view binds to.
 */
using Selnoren.Apps.Domain.API;

namespace Selnoren.Core.Models.List.Rows
{  
    public class ApiMessageObjectModel : BaseModel
    {
        private readonly ApiMessageObject _messageObject;
        
        public ApiMessageObjectModel(ApiMessageObject apiMessage)
        {
            _messageObject = apiMessage;
            ContentMessage = _messageObject.ContentMessage;
        }

        /// <summary>
        /// In the feedback constructor the API object stays null; OwnMessage, Time and Sender check
        /// _feedbackMessage before touching it.
        /// </summary>
        public ApiMessageObjectModel(string message)
        {
            ContentMessage = message;
            _feedbackMessage = true;
        }

        public string ContentMessage { get; set; }
        /// <summary>
        /// True only for API messages whose SubscriptionName is non-empty.
        /// </summary>
        public bool OwnMessage => !_feedbackMessage && !string.IsNullOrEmpty(_messageObject.SubscriptionName);
        /// <summary>
        /// Uses the 24-hour clock, so a timestamp at 14:05 gives "14:05".
        /// </summary>
        public string Time => _feedbackMessage ? null : _messageObject.TimeStampDateTime.ToString("HH:mm");
        public string Sender => _feedbackMessage ? null : _messageObject.Sender;
        /// <summary>
        /// Field initializers run before constructor bodies, so this false does not overwrite the
        /// true set by the feedback constructor.
        /// </summary>
        private bool _feedbackMessage = false;

        private bool _magnifyEnabled;

        public bool MagnifyEnabled
        {
            get => _magnifyEnabled;
            set
            {
                // The flag is stored before the snapshot is built, so the size getters below
                // already see the new value. ChatMessage stays null until MagnifyEnabled is first
                // assigned.
                _magnifyEnabled = value;
                ChatMessage = new ChatMessage
                {
                    NameSender = Sender,
                    Message = ContentMessage,
                    Time = Time,
                    NameTextSize = NameTextSize,
                    MessageTextSize = MessageTextSize,
                    DateTextSize = DateTextSize,
                    OwnMessage = OwnMessage
                };
                OnPropertyChanged(nameof(MagnifyEnabled));
            }
        }

        /// <summary>
        /// Magnified sizes are 18, 24 and 18 for name, message and date; normal sizes are 12, 16
        /// and 12.
        /// </summary>
        public int NameTextSize => MagnifyEnabled ? 18 : 12;

        public int MessageTextSize => MagnifyEnabled ? 24 : 16;

        public int DateTextSize => MagnifyEnabled ? 18 : 12;

        private ChatMessage _chatMessage;

        public ChatMessage ChatMessage
        {
            get => _chatMessage;
            set
            {
                _chatMessage = value;
                OnPropertyChanged(nameof(ChatMessage));
            }
        }

        /// <summary>
        /// Integer division turns the millisecond timestamp into seconds, so 90500 becomes 90.
        /// </summary>
        public long TimeStamp => _messageObject.Timestamp / 1000;
    }

    /// <summary>
    /// Plain snapshot with no change notifications; a new instance replaces it each time
    /// MagnifyEnabled is set.
    /// </summary>
    public class ChatMessage
    {
        public string NameSender { get; set; }
        public string Message { get; set; }
        public string Time { get; set; }
        public int NameTextSize { get; set; }
        public int MessageTextSize { get; set; }
        public int DateTextSize { get; set; }
        public bool OwnMessage { get; set; }
    }
}
