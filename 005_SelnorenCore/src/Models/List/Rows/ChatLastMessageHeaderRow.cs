/*
 * A chat list header row that carries one translated text.
 */
namespace Selnoren.Core.Models.List.Rows
{
    using Selnoren.Core.Extensions;

    public class ChatLastMessageHeaderRow : BaseModel
    {
        public string TranslatedKey { get; set; }
    }
}
