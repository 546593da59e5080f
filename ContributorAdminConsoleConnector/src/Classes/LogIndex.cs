using System;

namespace ContributorAdminConsoleConnector.Classes
{
    /**
     * Used to return log index value for logging calls.
     * Always use Index or LogPrefix and not increment directly.
     */
    public class LogIndex
    {
        int _index = 0;
        string _prefix = "";
        string _postfix = ") ";
        private Object _lock = new Object();

        public LogIndex(String prefix)
        {
            _prefix = prefix;
        }

        /// <summary>
        /// Read under the lock so that it stays in step with Increment.
        /// </summary>
        public int Index
        {
            get
            {
                lock (_lock)
                {
                    return _index;
                }
            }
        }

        public string LogPrefix
        {
            // The prefix, the index, then ") ", e.g. prefix "Sync " with index 3 gives "Sync 3) ".
            get { return _prefix + this.Index + _postfix; }
        }

        public void Increment()
        {
            lock (_lock)
            {
                _index++;
            }
        }

    }
}
