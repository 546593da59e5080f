using System;

namespace Galsarel.General
{
    /// <summary>
    /// Shutdown notice for one background job. ID is unique per instance; Name and TimeAdded serve
    /// only debugging.
    /// </summary>
    public class ThreadToken
    {
        /// <summary>
        /// ID of this token.
        /// </summary>
        public Guid ID { get; private set; }

        /// <summary>
        /// Friendly name of the token (for debugging).
        /// </summary>
        public String Name { get; set; }

        /// <summary>
        /// Time at which this token was added to the Background Job queue (for debugging).
        /// </summary>
        public DateTime TimeAdded { get; set; }

        /// <summary>
        /// Hook to be informed when the app is shutting down.
        /// </summary>
        public event EventHandler ShutDown;

        public ThreadToken()
        {
            ID = Guid.NewGuid();
            Name = "Unnamed";
            TimeAdded = System.DateTime.Now;
        }

        /// <summary>
        /// Informs subscribers that we are shutting down.
        /// </summary>
        public void ShuttingDown()
        {
            // With no subscribers this does nothing.
            if (ShutDown != null)
            {
                ShutDown(this, new EventArgs());
            }
        }
    }


}
