/*
 * Element names shared by the request builder and loader in ActivationTask and by the result
 * builder in ActivationInformation. Renaming one changes the XML format that both sides exchange.
 */
namespace Galsarel.Activation
{
   public static class ActivationXmlTags
   {
      public const string XMLTAG_SOAP_EXCEPTION_ARGUMENT_NAME = "ArgumentName";
      public const string XMLTAG_SOAP_EXCEPTION_ACTIVATION_RESULT = "ActivationResult";

      /// <summary>
      /// Used as given; its meaning is not defined in these files.
      /// </summary>
      public const string XML_NAMESPACE = "cgo";
      /// <summary>
      /// Same text as XMLTAG_LICENSE_VERSION, so the two cannot be told apart by name alone.
      /// </summary>
      public const string XMLTAG_VERSION = "Version";

      /// <summary>
      /// Root element of the document built by getActivationDocument.
      /// </summary>
      public const string XMLTAG_ACTIVATION_DOCUMENT = "ActivationResults";
      /// <summary>
      /// Root element of request documents; every XPath in the loader starts with it.
      /// </summary>
      public const string XMLTAG_ACTIVATION_REQUEST = "ActivationRequest";
      public const string XMLTAG_USERNAME = "UserName";
      public const string XMLTAG_ORGANIZATION = "Organization";
      public const string XMLTAG_EMAIL = "Email";
      public const string XMLTAG_PHONE = "Phone";
      public const string XMLTAG_COMPANYSIZE = "CompanySize";
      public const string XMLTAG_COUNTRY = "Country";
      public const string XMLTAG_STATE = "State";
      public const string XMLTAG_SEQUENCE = "Sequence";
      public const string XMLTAG_SEND_PRODUCT_INFO = "SendProductInfo";
      public const string XMLTAG_SEND_SALES_INFO = "SendSalesInfo";
      public const string XMLTAG_CLIENT_VERSION = "ClientVersion";

      public const string XMLTAG_MACHINE_INFO = "MachineInfo";
      public const string XMLTAG_MACHINE_ID = "MachineId";
      public const string XMLTAG_MACHINE_DISK_ID = "DiskId";
      public const string XMLTAG_MACHINE_PROCESSOR_ID = "ProcessorId";

      /// <summary>
      /// The result document carries the license key under this tag, while request documents use
      /// XMLTAG_LICENSE_KEY.
      /// </summary>
      public const string XMLTAG_LICENSE = "License";
      public const string XMLTAG_LICENSE_KEY = "LicenseKey";
      public const string XMLTAG_LICENSE_EDITION = "Edition";
      public const string XMLTAG_LICENSE_EDITION_NAME = "EditionName";
      public const string XMLTAG_LICENSE_VERSION = "Version";
      public const string XMLTAG_LICENSE_DATE = "PurchaseDate";
      public const string XMLTAG_LICENSE_QUANTITY = "Quantity";
      public const string XMLTAG_ACTIVATION_COUNT = "ActivationCount";
      public const string XMLTAG_AUTHENTICATION = "Authentication";

      public const string XMLTAG_SIGNATURE = "Signature";

      public const string XMLTAG_RESULT_CODE = "ResultCode";
      public const string XMLTAG_RESULT_MESSAGE = "ResultMessage";
   }
}
