/*
 * TinyMessenger message announcing that records changed, optionally with the kind of change and
 * the affected record. The constructors chain, so the three-argument form sets the sender, then
 * ChangeType, then Record; anything omitted keeps its default, a null Record and the enum's zero
 * value.
 */
using System;
using TinyMessenger;

namespace PRIBEZA.App.Models.Messages
{
    public class RecordsUpdatedMessage : TinyMessageBase
    {
        public RecordsUpdatedMessage(object sender) : base(sender)
        {
        }

        public RecordsUpdatedMessage(RecordChangeType changeType, object sender) : this(sender)
        {
            ChangeType = changeType;
        }

        public RecordsUpdatedMessage(object record, RecordChangeType changeType, object sender) : this(changeType, sender)
        {
            Record = record;
        }

        public RecordChangeType ChangeType { get; set; }
        
        public Object Record { get; set; }
    }
}
