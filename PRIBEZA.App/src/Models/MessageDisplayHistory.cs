using System.Collections.Generic;

namespace PRIBEZA.App.Models
{
    /// <summary>
    /// The messages already shown once for a data item, kept in Settings.MessageDisplayHistory.
    /// </summary>
    public class MessageDisplayHistory : List<MessageDisplayHistoryItem>
    {
    }
}
