/*
 * Groups check-box rows under a header. The constructor starts with an empty header and an empty
 * list, so neither is null unless reassigned.
 */
using System.Collections.Generic;

namespace Selnoren.Core.Models.Settings
{
    public class NotificationSectionModel
    {
        public NotificationSectionModel()
        {
            HeaderTitle = string.Empty;
            Cells = new List<CheckBoxRowModel>();
        }

        public string HeaderTitle { get; set; }
        public List<CheckBoxRowModel> Cells { get; set;}
    }
}
