/*
 * Filter dialog content whose text labels are all looked up through Localize on every read, plus a
 * single callback Action.
 */
using System;
using Selnoren.Core.Extensions;

namespace Selnoren.Core.Models.Dialog
{
    public class DialogFilter
    {
        public string FilterDescription => "FilterDescription".Localize();

        public string Camper => "Camping".Localize();

        public string Harbor => "Harbor".Localize();

        public string Other => "Other".Localize();

        public string Ok => "OK".Localize();

        public Action Action { get; set; }
    }
}
