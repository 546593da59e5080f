using System;

namespace ContributorAdminConsoleConnector.Services.SharePoint2007
{
    /// <summary>
    /// SPConnectionGroupName class, this a singleton 
    /// This class is used to create a guid for a unique connection
    /// </summary>
    public sealed class SPConnectionGroupName
    {
        private static readonly SPConnectionGroupName _connectionGroupName;
        private Guid _groupName;
        private SPConnectionGroupName()
        {
            _groupName = Guid.NewGuid();
        }

        static SPConnectionGroupName()
        {
            _connectionGroupName = new SPConnectionGroupName();
        }

        public static SPConnectionGroupName Instance
        {
            get { return _connectionGroupName; }
        }

        public string ConnectionGroupName
        {
            get { return _groupName.ToString(); }
        }
    }
}
