/*
 * Holds the key version and key string shared by the versioned license classes and builds the base
 * XML for them. CreateLicenseDoc yields a License root with LicenseKey and KeyVersion children.
 * Each subclass's GetLicenseDocument then finds that root at /License and appends its own elements
 * through the CreateNode helpers.
 */
using System.Xml;

namespace Galsarel.Util.Licensing
{
    public abstract class LicenseBase
    {
        private uint m_KeyVersion;
        public uint KeyVersion
        {
            get { return m_KeyVersion; }
            set { m_KeyVersion = value; }
        }

        private string m_LicenseKeyString;
        public string LicenseKeyString
        {
            get { return m_LicenseKeyString; }
            set { m_LicenseKeyString = value; }
        }

        public XmlDocument CreateLicenseDoc(string key, uint keyVersion)
        {
            XmlDocument doc = new XmlDocument();

            XmlNode licenseNode = CreateNode(doc, "License");

            XmlNode licenseKeyNode = CreateNode(doc, "LicenseKey", key);
            licenseNode.AppendChild(licenseKeyNode);

            XmlNode keyVersionNode = CreateNode(doc, "KeyVersion", keyVersion.ToString());
            licenseNode.AppendChild(keyVersionNode);

            // License is the document's single top-level element, which is what lets callers look
            // it up as /License.
            doc.AppendChild(licenseNode);
            return doc;
        }

        #region Create Node Helper Methods

        public XmlNode CreateNode(XmlDocument doc, string name)
        {
            // Elements get an empty namespace URI, so the /License lookup needs no namespace
            // manager.
            XmlNode node = doc.CreateNode(XmlNodeType.Element, name, string.Empty);
            return node;
        }


        public XmlNode CreateNode(XmlDocument doc, string name, string value)
        {
            XmlNode node = CreateNode(doc, name);
            node.InnerText = value;
            return node;
        }

        #endregion
    }
}
