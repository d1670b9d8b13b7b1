/*
 * Feedback dialog content. The title and message are localized again on every read, and three
 * separate callbacks cover the yes, no and cancel answers.
 */
using Selnoren.Core.Extensions;
using Selnoren.Core.Models.Dialog;
using System;

namespace Selnoren.Core.Models.Dialog
{
    public class DialogFeedback
    {
        public string TitleLabel => "HiThere".Localize();

        public string MessageLabel => "ReviewPopupDescription".Localize();

        public Action ActionNo { get; set; }

        public Action ActionYes { get; set; }

        public Action ActionCancel { get; set; }
    }
}
