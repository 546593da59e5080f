/*
 * Holds the data exchanged during product activation: user and license details, opt-in flags,
 * contact fields and the result returned for an attempt. Setters for the identity and key strings
 * reject values that are too long, while the edition and platform names are shortened instead. The
 * ten-argument constructor fills ClientVersion from the executing assembly and MachineId from a
 * native library. It picks the 32- or 64-bit DLL through ProcessHelper.Is64BitProcess.
 * getActivationDocument turns the result fields into an ActivationResults XML document, and
 * ActivationTask moves the request fields into and out of ActivationRequest XML.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Reflection;
using System.Xml;
using System.Runtime.InteropServices;

namespace Galsarel.Activation
{
    public class ActivationInformation
    {
        #region constants
        public const int MAX_USERNAME_LEN = 255;         // max number of characters of "UserName", not including NULL
        public const int MAX_ORGANIZATION_LEN = 255;     // max number of characters of "Organization", not including NULL
        public const int MAX_EMAIL_LEN = 255;            // max number of characters of "Email Address", not including NULL
        public const int MAX_MACHINEID_LEN = 50;         // max number of characters of "Machine Id", not including NULL
        /// <summary>
        /// Limits for LicenseKey, LicenseEditionName and LicensePlatformName, counted in characters
        /// like the limits above.
        /// </summary>
        public const int MAX_LICENSE_KEY_LEN = 50;
        public const int MAX_EDITION_NAME_LEN = 50;
        public const int MAX_PLATFORM_NAME_LEN = 50;
        #endregion

        #region Properties
        private string m_userName;
        public string UserName
        {
            get
            {
                return m_userName;
            }

            set
            {
                // Null passes the check and is stored as is. A length of exactly 255 is accepted
                // and 256 throws, and the exception leaves the previous value in place.
                if ((value != null) && (value.Length > MAX_USERNAME_LEN))
                    throw new ArgumentOutOfRangeException("UserName", value, string.Format("Max UserName length exceeded, MaxLength='{0}'", MAX_USERNAME_LEN));
                    
                m_userName = value;
            }
        }

        private string m_organization;
        public string Organization
        {
            get
            {
                return m_organization;
            }

            set
            {
                if ((value != null) && (value.Length > MAX_ORGANIZATION_LEN))
                    throw new ArgumentOutOfRangeException("Organization", value, string.Format("Max Organization Name length exceeded, MaxLength='{0}'", MAX_ORGANIZATION_LEN));
                    
                m_organization = value;
            }
        }

        private string m_email;
        public string Email
        {
            get
            {
                return m_email;
            }

            set
            {
                if ((value != null) && (value.Length > MAX_EMAIL_LEN))
                    throw new ArgumentOutOfRangeException("Email", value, string.Format("Max Email length exceeded, MaxLength='{0}'", MAX_EMAIL_LEN));
                    
                m_email = value;
            }
        }

        private string m_machineId;
        public string MachineId
        {
            get
            {
                return m_machineId;
            }

            set
            {
                // MachineId is Base64 text from getMachineId, so a native id longer than 36 bytes
                // fails here: 36 bytes encode to 48 characters, but 37 bytes encode to 52.
                if ((value != null) && (value.Length > MAX_MACHINEID_LEN))
                    throw new ArgumentOutOfRangeException("MachineId", value, string.Format("Max MachineId length exceeded, MaxLength='{0}'", MAX_MACHINEID_LEN));
                m_machineId = value;
            }
        }

        private string m_licenseKey;
        public string LicenseKey
        {
            get
            {
                return m_licenseKey;
            }

            set
            {
                // This check also applies to keys read from request XML, because ActivationTask
                // assigns through this setter.
                if ((value != null) && (value.Length > MAX_LICENSE_KEY_LEN))
                    throw new ArgumentOutOfRangeException("LicenseKey", value, string.Format("Max LicenseKey length exceeded, MaxLength='{0}'", MAX_LICENSE_KEY_LEN));
                
                m_licenseKey = value;
            }
        }

        /// <summary>
        /// Plain number with no range check, unlike the string fields.
        /// </summary>
        private int m_licenseEdition;
        public int LicenseEdition
        {
            get
            {
                return m_licenseEdition;
            }

            set
            {
                m_licenseEdition = value;
            }
        }

        private string m_licenseEditionName;
        public string LicenseEditionName
        {
            get
            {
                return m_licenseEditionName;
            }

            set
            {
                // Unlike the checked setters above, an edition name that is too long is truncated
                // rather than rejected: a 60-character name keeps its first 50 characters.
                if ((value != null) && (value.Length > MAX_EDITION_NAME_LEN))
                    value = value.Substring(0, MAX_EDITION_NAME_LEN);

                m_licenseEditionName = value;
            }
        }

        private int m_licensePlatform;
        public int LicensePlatform
        {
            get
            {
                return m_licensePlatform;
            }

            set
            {
                m_licensePlatform = value;
            }
        }

        private string m_licensePlatformName;
        public string LicensePlatformName
        {
            get
            {
                return m_licensePlatformName;
            }

            set
            {
                // Same truncation as LicenseEditionName, to MAX_PLATFORM_NAME_LEN characters.
                if ((value != null) && (value.Length > MAX_PLATFORM_NAME_LEN))
                    value = value.Substring(0, MAX_PLATFORM_NAME_LEN);

                m_licensePlatformName = value;
            }
        }

        private string m_licenseVersion;
        public string LicenseVersion 
        {
            get
            {
                return m_licenseVersion;
            }

            set
            {
                m_licenseVersion = value;
            }
        }

        private DateTime m_licenseDate;
        public DateTime LicenseDate
        {
            get
            {
                return m_licenseDate;
            }

            set
            {
                m_licenseDate = value;
            }
        }

        private int m_licenseQuantity;
        public int LicenseQuantity
        {
            get
            {
                return m_licenseQuantity;
            }

            set
            {
                m_licenseQuantity = value;
            }
        }

        /// <summary>
        /// Written as decimal text into the ActivationCount element of the result document.
        /// </summary>
        private int m_activationCount;
        public int ActivationCount
        {
            get
            {
                return m_activationCount;
            }

            set
            {
                m_activationCount = value;
            }
        }

        private bool m_sendProductInfo;
        public bool SendProductInfo
        {
            get
            {
                return m_sendProductInfo;
            }

            set
            {
                m_sendProductInfo = value;
            }
        }

        private bool m_sendSalesInfo;
        public bool SendSalesInfo
        {
            get
            {
                return m_sendSalesInfo;
            }

            set
            {
                m_sendSalesInfo = value;
            }
        }

        /// <summary>
        /// Copied as text into the Authentication element of the result document.
        /// </summary>
        private string m_authentication;
        public string Authentication
        {
            get
            {
                return m_authentication;
            }

            set
            {
                m_authentication = value;
            }
        }

        /// <summary>
        /// Written into the result document as its integer value, not its name.
        /// </summary>
        private ActivationResultCode m_resultCode;
        public ActivationResultCode ResultCode
        {
            get
            {
                return m_resultCode;
            }

            set
            {
                m_resultCode = value;
            }
        }

        private string m_resultMessage;
        public string ResultMessage
        {
            get
            {
                return m_resultMessage;
            }

            set
            {
                m_resultMessage = value;
            }
        }

        private string m_ClientVersion;
        public string ClientVersion
        {
            get { return m_ClientVersion; }
            set { m_ClientVersion = value; }
        }

        /// <summary>
        /// Free-form text copied into the Sequence element of the result document; no format is
        /// enforced.
        /// </summary>
        private string m_Sequence;
        public string Sequence
        {
            get { return m_Sequence; }
            set { m_Sequence = value; }
        }

        private string m_Phone;
        public string Phone
        {
            get { return m_Phone; }
            set { m_Phone = value; }
        }

        private string m_CompanySize;
        public string CompanySize
        {
            get { return m_CompanySize; }
            set { m_CompanySize = value; }
        }

        private string m_Country;
        public string Country
        {
            get { return m_Country; }
            set { m_Country = value; }
        }

        private string m_State;
        public string State
        {
            get { return m_State; }
            set { m_State = value; }
        }


        #endregion  Properties

        #region Constructors
        public ActivationInformation()
        {
        }

        /// <summary>
        /// Chains to the full constructor with empty client version and machine id, then overwrites
        /// both after the chained body has run. MachineId ends up null if the native lookup fails.
        /// </summary>
        public ActivationInformation(string userName, string organization, string email, string licenseKey, bool sendProductInfo, bool sendSalesInfo, string phone, string companySize, string country, string state)
            : this(string.Empty, string.Empty, userName, organization, email, licenseKey, sendProductInfo, sendSalesInfo, phone, companySize, country, state)
        {
            string machindId = getMachineId();
            string version = Assembly.GetExecutingAssembly().GetName().Version.ToString();
            ClientVersion = version;
            // Goes through the MachineId setter, so an id that encodes to more than 50 Base64
            // characters throws ArgumentOutOfRangeException from this constructor.
            MachineId = machindId;
        }

        /// <summary>
        /// Assigns through the property setters, so a UserName, Organization, Email, MachineId or
        /// LicenseKey that is too long throws ArgumentOutOfRangeException from here.
        /// </summary>
        public ActivationInformation(string clientVersion, string machineId, string userName, string organization, string email, string licenseKey, bool sendProductInfo, bool sendSalesInfo, string phone, string companySize, string country, string state)
        {
            ClientVersion = clientVersion;
			MachineId = machineId;
			UserName = userName;
			Organization = organization;
			Email = email;
			LicenseKey = licenseKey;
            SendProductInfo = sendProductInfo;
            SendSalesInfo = sendSalesInfo;

            Phone = phone;
            CompanySize = companySize;
            Country = country;
            State = state;
		}
        #endregion Constructors

        #region Imported Methods...
        /// <summary>
        /// Two bindings to the same native entry point, one for each DLL build. getMachineId calls
        /// only the one that matches the process bitness. A P/Invoke library is loaded on its first
        /// call, so the other DLL is never loaded.
        /// </summary>
        [DllImport("CGOUtil32.dll", EntryPoint = "CGO_UTIL_GetId", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Unicode)]
        private static extern int CGO_UTIL_GetId32(byte[] machineIdBuffer, ref int machineIdBufferLen);

        [DllImport("CGOUtil64.dll", EntryPoint = "CGO_UTIL_GetId", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Unicode)]
        private static extern int CGO_UTIL_GetId64(byte[] machineIdBuffer, ref int machineIdBufferLen);
        #endregion

        #region Methods...
        // helper method to create and return an XML Document for the activation result
        public XmlDocument getActivationDocument()
        {
            // Builds an unattached ActivationResults element and appends its children in a fixed
            // order: ResultCode, ResultMessage, ActivationCount, License, Authentication,
            // Sequence.
            XmlDocument actDoc = new XmlDocument();
            XmlNode seqNodes = actDoc.CreateElement(ActivationXmlTags.XMLTAG_ACTIVATION_DOCUMENT);

            XmlNode node = actDoc.CreateElement(ActivationXmlTags.XMLTAG_RESULT_CODE);
            // The enum is written as its number, so InvalidLicenseKey becomes "2".
            node.InnerText = Convert.ToString((int) ResultCode);
            seqNodes.AppendChild(node);

            node = actDoc.CreateElement(ActivationXmlTags.XMLTAG_RESULT_MESSAGE);
            node.InnerText = ResultMessage;
            seqNodes.AppendChild(node);

            node = actDoc.CreateElement(ActivationXmlTags.XMLTAG_ACTIVATION_COUNT);
            node.InnerText = Convert.ToString(ActivationCount);
            seqNodes.AppendChild(node);

            // The key goes under the License tag here, not under LicenseKey as in the request
            // document.
            node = actDoc.CreateElement(ActivationXmlTags.XMLTAG_LICENSE);
			node.InnerText = LicenseKey;
            seqNodes.AppendChild(node);

            node = actDoc.CreateElement(ActivationXmlTags.XMLTAG_AUTHENTICATION);
            node.InnerText = Authentication;
            seqNodes.AppendChild(node);

            node = actDoc.CreateElement(ActivationXmlTags.XMLTAG_SEQUENCE);
            node.InnerText = Sequence;
            seqNodes.AppendChild(node);

            // The root is attached only after all its children are in place.
            actDoc.AppendChild(seqNodes);

            return actDoc;
        }
        
        private string getMachineId()
        {
            // The buffer size is passed by reference, and the value after the call decides how
            // many bytes get encoded.
            byte[] machineIdBuffer = new byte[256];

            int machineIdBufferLen = machineIdBuffer.Length;
            int retVal;
            // The DLL must match the process bitness, because a process cannot load a native
            // library built for the other word size.
            if (ProcessHelper.Is64BitProcess)
                retVal = CGO_UTIL_GetId64(machineIdBuffer, ref machineIdBufferLen);
            else
                retVal = CGO_UTIL_GetId32(machineIdBuffer, ref machineIdBufferLen);

            // A non-zero return is treated as a Win32 error code. Win32Exception supplies the
            // system text for the trace, and the method returns null instead of throwing.
            if (retVal != 0)
            {
                Win32Exception machIdEx = new Win32Exception(retVal);
                Trace.WriteLine(TraceLevel.Error, string.Format("Error Getting Machine Id\n{0}", machIdEx.ToString()));

                return null;
            }
            // Only the first machineIdBufferLen bytes are encoded: 12 bytes give 16 Base64
            // characters.
            return Convert.ToBase64String(machineIdBuffer,0, machineIdBufferLen);
        }
        #endregion Methods
    }
}
