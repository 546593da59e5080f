/*
 * Keeps one shared ItemManager for the process, created on first use, which owns a
 * ConfigurationProvider and hands it out through the IConfigurationProvider interface. Each
 * instance builds its provider in its constructor, so every caller that goes through Instance()
 * sees the same provider.
 */
using ContributorAdminConsoleConnector.Providers;
using ContributorAdminConsoleConnector.Abstractions;
using ContributorAdminConsoleConnector.Managers;
using ContributorAdminConsoleConnector.Classes;
using System;

namespace ContributorAdminConsoleConnector.Managers
{
    internal class ItemManager : IItemManager
    {
        #region Data Members
        private static Logger _logger = LogManager.GetLogger();
        /// <summary>
        /// Static, so the lock exists before any instance does and is shared by every call to
        /// Instance().
        /// </summary>
        private static readonly Object _syncLock = new object();
        #endregion

        #region Constructors
        public ItemManager()
        {
            _configurationProvider = new Providers.Configuration.ConfigurationProvider();
        }
        #endregion

        #region Properties
        public IConfigurationProvider ConfigurationProvider
        {
            get
            {
                return _configurationProvider;
            }
        }
        #endregion

        #region Singleton Methods

        private ContributorAdminConsoleConnector.Providers.Configuration.ConfigurationProvider _configurationProvider;

        /// <summary>
        /// Static method to return the singleton
        /// </summary>
        /// <returns>the singleton</returns>
        public static ItemManager Instance()
        {
            // The outer check skips the lock once the instance exists. The inner check, made under
            // the lock, stops two threads that both saw null from each building an instance.
            if (_instance == null)
            {
                lock (_syncLock)
                {
                    // we were blocked, check again...
                    if (_instance == null)
                    {
                        _instance = new ItemManager();
                    }
                }
            }

            return _instance;
        }

        private static ItemManager _instance;

        #endregion

        #region IDisposable Members

        public void Dispose()
        {
        }

        #endregion
    }
}
