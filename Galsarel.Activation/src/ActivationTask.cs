/*
 * Wraps one ActivationInformation as a unit of work with its own Guid, and moves its request
 * fields to and from ActivationRequest XML. A task is either built from existing information,
 * which gives it a new TaskId, or created by LoadActivationRequest, which parses a file or
 * XmlDocument into a fresh ActivationInformation. ExportActivationRequest builds the request
 * through GetActivationRequestDocument and writes it indented to disk, while ExportActivationFile
 * writes whatever ActivationDocument holds. Callers raise TaskSuccess and TaskFailed through
 * OnSuccess and OnFailed, which pass the task to each handler.
 */
using System;
using System.Diagnostics;
using System.Xml;
using System.IO;

namespace Galsarel.Activation
{
	public class ActivationTask
	{
        #region Delegates
        public delegate void TaskSuccessEventHandler(ActivationTask activationTask);
        #endregion

        #region events
        /// <summary>
        /// for transport tasks only - will fire when task is successful
        /// </summary>
        public event TaskSuccessEventHandler TaskSuccess;
        #endregion

        #region Delegates
        public delegate void TaskFailedEventHandler(ActivationTask activationTask);
        #endregion

        #region events
        /// <summary>
        /// for transport tasks only - will fire when task has an unrecoverable fault
        /// </summary>
        public event TaskFailedEventHandler TaskFailed;
        #endregion

        #region Properties
        private ActivationInformation m_activationInfo;
        public ActivationInformation ActivationInfo
        {
            get
            {
                return m_activationInfo;
            }

            set
            {
                m_activationInfo = value;
            }
        }

        /// <summary>
        /// Read-only view of ActivationInfo.ResultCode. It throws NullReferenceException while
        /// ActivationInfo is null, for example on a task built with the parameterless constructor
        /// and not yet loaded.
        /// </summary>
        public ActivationResultCode ResultCode
        {
            get
            {
                return m_activationInfo.ResultCode;
            }
        }
        

        /// <summary>
        /// Guid.Empty until a constructor with information or LoadActivationRequestDocument assigns
        /// a new Guid. Each load replaces it.
        /// </summary>
        private Guid m_taskId;
        public Guid TaskId
        {
            get
            {
                return m_taskId;
            }
            private set
            {
                m_taskId = value;
            }
        }

        /// <summary>
        /// Must be set by the caller before ExportActivationFile, which writes it as is.
        /// </summary>
        private XmlDocument m_activationDoc;
        public XmlDocument ActivationDocument
        {
            get
            {
                return m_activationDoc;
            }

            set
            {
                m_activationDoc = value;
            }
        }

        private Exception m_exception;
        public Exception Exception
        {
            get
            {
                return m_exception;
            }

            set
            {
                m_exception = value;
            }
        }
        #endregion Properties

        #region Constructors
        /// <summary>
        /// Used by LoadActivationRequest, which fills ActivationInfo and TaskId afterwards.
        /// </summary>
        public ActivationTask()
        {
        }

		public ActivationTask(ActivationInformation activationInfo)
		{
			ActivationInfo = activationInfo;
            TaskId  = Guid.NewGuid();
		}
		#endregion Constructors

        #region Methods
        /// <summary>
        /// With no subscribers the event is null and nothing happens. Otherwise every handler
        /// receives this task.
        /// </summary>
        public void OnSuccess()
        {
            if (TaskSuccess != null)
            {
                TaskSuccess(this);
            }
        }

        /// <summary>
        /// Same null check as OnSuccess, for the failure event.
        /// </summary>
        public void OnFailed()
        {
            if (TaskFailed != null)
            {
                TaskFailed(this);
            }
        }
        #endregion Methods

        #region xml methods
        internal XmlDocument GetActivationRequestDocument()
        {
            // Any exception inside the try block, including a null ActivationInfo, is traced and
            // rethrown wrapped in an ApplicationException.
            XmlDocument activationRequestDoc = null;
            try
            {
                ////create activation request document
                activationRequestDoc = new XmlDocument();
                XmlNode root = activationRequestDoc.CreateElement(ActivationXmlTags.XMLTAG_ACTIVATION_REQUEST);

                ////create machine id node
                XmlNode node = activationRequestDoc.CreateElement(ActivationXmlTags.XMLTAG_MACHINE_ID);
                node.InnerText = ActivationInfo.MachineId;
                root.AppendChild(node);

                ////create user node
                node = activationRequestDoc.CreateElement(ActivationXmlTags.XMLTAG_USERNAME);
                node.InnerText = ActivationInfo.UserName;
                root.AppendChild(node);

                ////create organization node
                node = activationRequestDoc.CreateElement(ActivationXmlTags.XMLTAG_ORGANIZATION);
                node.InnerText = ActivationInfo.Organization;
                root.AppendChild(node);

                ////create email address node
                node = activationRequestDoc.CreateElement(ActivationXmlTags.XMLTAG_EMAIL);
                node.InnerText = ActivationInfo.Email;
                root.AppendChild(node);

                ////create license key node
                node = activationRequestDoc.CreateElement(ActivationXmlTags.XMLTAG_LICENSE_KEY);
                node.InnerText = ActivationInfo.LicenseKey;
                root.AppendChild(node);

                ////create SendProductInfo node
                node = activationRequestDoc.CreateElement(ActivationXmlTags.XMLTAG_SEND_PRODUCT_INFO);
                // Booleans are written as digits: Convert.ToByte(true) is 1, giving "1", and false
                // gives "0".
                node.InnerText = Convert.ToByte(ActivationInfo.SendProductInfo).ToString();
                root.AppendChild(node);

                ////create SendSalesInfo node
                node = activationRequestDoc.CreateElement(ActivationXmlTags.XMLTAG_SEND_SALES_INFO);
                node.InnerText = Convert.ToByte(ActivationInfo.SendSalesInfo).ToString();
                root.AppendChild(node);


                ////create client version node
                if (ActivationInfo.ClientVersion != null)
                {
                    node = activationRequestDoc.CreateElement(ActivationXmlTags.XMLTAG_CLIENT_VERSION);
                    node.InnerText = ActivationInfo.ClientVersion;
                    root.AppendChild(node);
                }


                // The root is attached to the document only after all its children are appended.
                activationRequestDoc.AppendChild(root);
            }
            catch (Exception ex)
            {
                Trace.WriteLine(TraceLevel.Error, "Exception creating activation request document: " + ex);
                throw new ApplicationException("Exception creating activation request document", ex);
            }

            return activationRequestDoc;
        }

        public static ActivationTask LoadActivationRequest(string importPath)
        {
            // An empty path also raises ArgumentNullException, not only null.
            if ((importPath == null) || (importPath.Length == 0))
                throw new ArgumentNullException("importPath", "Invalid importPath");

            // if there is no activationfile fail
            if (!File.Exists(importPath))
                throw new ArgumentException("File Not Found '" + importPath + "'");

            XmlDocument doc = new XmlDocument();
            // With no resolver, Load does not fetch external DTDs or entities that the file refers
            // to.
            doc.XmlResolver = null;
            doc.Load(importPath);

            // Parse errors from Load propagate unwrapped as XmlException.
            return LoadActivationRequest(doc);
        }

        public static ActivationTask LoadActivationRequest(XmlDocument doc)
        {
            ActivationTask task = new ActivationTask();

            task.LoadActivationRequestDocument(doc);

            return task;
        }
        /// <summary>
        /// Replaces ActivationInfo and TaskId before parsing, so a failure partway through leaves a
        /// partly filled ActivationInformation on the task. Each field is read with an absolute
        /// path /ActivationRequest/&lt;tag&gt;. SelectSingleNode returns the first match, so a
        /// duplicate element does not cause an error despite the "unique" message. A missing
        /// required element throws ApplicationException.
        /// </summary>
        internal void LoadActivationRequestDocument(XmlDocument doc)
        {
            ActivationInfo = new ActivationInformation();
            TaskId = Guid.NewGuid();

            XmlNode node = doc.SelectSingleNode(string.Format("/{0}/{1}", ActivationXmlTags.XMLTAG_ACTIVATION_REQUEST, ActivationXmlTags.XMLTAG_MACHINE_ID));
            if (node == null)
                throw new ApplicationException(string.Format("Failed to find unique node: {0}", ActivationXmlTags.XMLTAG_MACHINE_ID));
            ActivationInfo.MachineId = node.InnerText;


            node = doc.SelectSingleNode(string.Format("/{0}/{1}", ActivationXmlTags.XMLTAG_ACTIVATION_REQUEST, ActivationXmlTags.XMLTAG_USERNAME));
            if (node == null)
                throw new ApplicationException(string.Format("Failed to find unique node: {0}", ActivationXmlTags.XMLTAG_USERNAME));
            // Values go through the ActivationInformation setters, so a 256-character user name
            // throws ArgumentOutOfRangeException here.
            ActivationInfo.UserName = node.InnerText;

            node = doc.SelectSingleNode(string.Format("/{0}/{1}", ActivationXmlTags.XMLTAG_ACTIVATION_REQUEST, ActivationXmlTags.XMLTAG_ORGANIZATION));
            if (node == null)
                throw new ApplicationException(string.Format("Failed to find unique node: {0}", ActivationXmlTags.XMLTAG_ORGANIZATION));
            ActivationInfo.Organization = node.InnerText;

            node = doc.SelectSingleNode(string.Format("/{0}/{1}", ActivationXmlTags.XMLTAG_ACTIVATION_REQUEST, ActivationXmlTags.XMLTAG_EMAIL));
            if (node == null)
                throw new ApplicationException(string.Format("Failed to find unique node: {0}", ActivationXmlTags.XMLTAG_EMAIL));
            ActivationInfo.Email = node.InnerText;

            node = doc.SelectSingleNode(string.Format("/{0}/{1}", ActivationXmlTags.XMLTAG_ACTIVATION_REQUEST, ActivationXmlTags.XMLTAG_LICENSE_KEY));
            if (node == null)
                throw new ApplicationException(string.Format("Failed to find unique node: {0}", ActivationXmlTags.XMLTAG_LICENSE_KEY));
            ActivationInfo.LicenseKey = node.InnerText;


            node = doc.SelectSingleNode(string.Format("/{0}/{1}", ActivationXmlTags.XMLTAG_ACTIVATION_REQUEST, ActivationXmlTags.XMLTAG_SEND_PRODUCT_INFO));
            if (node == null)
                throw new ApplicationException(string.Format("Failed to find unique node: {0}", ActivationXmlTags.XMLTAG_SEND_PRODUCT_INFO));
            // Parses the text as a byte, then treats any non-zero value as true: "1" gives true,
            // "0" gives false and "2" gives true. Non-numeric text throws FormatException and
            // "256" throws OverflowException.
            ActivationInfo.SendProductInfo = Convert.ToBoolean(Convert.ToByte(node.InnerText));

            node = doc.SelectSingleNode(string.Format("/{0}/{1}", ActivationXmlTags.XMLTAG_ACTIVATION_REQUEST, ActivationXmlTags.XMLTAG_SEND_SALES_INFO));
            if (node == null)
                throw new ApplicationException(string.Format("Failed to find unique node: {0}", ActivationXmlTags.XMLTAG_SEND_SALES_INFO));
            ActivationInfo.SendSalesInfo = Convert.ToBoolean(Convert.ToByte(node.InnerText));

            node = doc.SelectSingleNode(string.Format("/{0}/{1}", ActivationXmlTags.XMLTAG_ACTIVATION_REQUEST, ActivationXmlTags.XMLTAG_CLIENT_VERSION));
            // ClientVersion is optional: if it is absent, the property keeps its default null.
            if (node != null)
                ActivationInfo.ClientVersion = node.InnerText;
        }

        public void ExportActivationFile(string activationFilePath)
        {
            // The writer creates or truncates the file, writes UTF-8, and is disposed when the
            // using block ends. A null ActivationDocument throws here.
            using (XmlTextWriter activationFile = new XmlTextWriter(activationFilePath, System.Text.Encoding.UTF8))
            {
                activationFile.Formatting = System.Xml.Formatting.Indented;
                ActivationDocument.WriteTo(activationFile);
            }
        }

        public void ExportActivationRequest(string exportPath, ref XmlDocument doc)
        {
            // This check runs outside the try block, so its exception reaches the caller
            // unwrapped.
            if ((exportPath == null) || (exportPath.Length == 0))
                throw new ArgumentNullException("exportPath", "Invalid exportPath");

            try
            {
                System.Xml.XmlWriterSettings settings = new System.Xml.XmlWriterSettings();
                settings.Indent = true;

                ////get activation request document
                doc = GetActivationRequestDocument();

                // save document to the file system
                using (System.Xml.XmlWriter writer = System.Xml.XmlWriter.Create(exportPath, settings))
                {
                    doc.WriteTo(writer);
                    writer.Close();
                }

            }
            catch (Exception ex)
            {
                Trace.WriteLine(TraceLevel.Error, "Exception while exporting activation request: " + ex);
                // I/O and document-building failures both arrive here and are rethrown as a single
                // ApplicationException type.
                throw new ApplicationException("Exception while exporting activation request", ex);
            }
        }

        public void ExportActivationRequest(string exportPath)
        {
            ////get activation request document
            XmlDocument doc = new XmlDocument();
            // The empty document created above is replaced by the call, and the result is not
            // returned to the caller.
            ExportActivationRequest(exportPath, ref doc);
        }

        #endregion xml methods
    }
}
