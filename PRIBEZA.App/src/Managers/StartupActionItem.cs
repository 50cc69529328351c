using System;

namespace PRIBEZA.App.Managers
{
    /// <summary>
    /// A piece of startup work queued for the startup screen to run.
    /// </summary>
    public class StartupActionItem
    {
        /// <summary>
        /// The kind of work.
        /// </summary>
        public ActionItemType Type { get; set; }

        /// <summary>
        /// The work itself, taking the parameters as one object array and returning Task&lt;bool&gt;
        /// (true on success); null for items the startup screen carries out itself.
        /// </summary>
        public Delegate Action { get; set; }

        /// <summary>
        /// The values the work needs, e.g. the path and the move flag of a database import.
        /// </summary>
        public object[] Parameters { get; set; }
    }
}
