/*
 * Reads sender, recipient, address type, name and time values from Outlook items through their
 * PropertyAccessor, using the MAPI property schema names defined as constants below. Each lookup
 * builds an ordered array of schema names, reads them in one call through GetProperties, and takes
 * the first value of the expected type. The SMTP lookups for mail, meeting, address-entry and
 * recipient items also require that value to be non-empty. GetProperties turns a missing accessor
 * or a failed read into an empty sequence, so a lookup then returns an empty string or null
 * instead of throwing. A recipient falls back to its address entry, and an address entry to its
 * Exchange user's primary SMTP address.
 */
using System;
using Galsarel.Outlook;
using Galsarel.Outlook.Interfaces;
using System.Collections;
using Galsarel.Diagnostics.Client;
using Galsarel.Hermes.Interfaces;


namespace Galsarel.Outlook.Utilities
{ 
    using Outlook = Microsoft.Office.Interop.Outlook;

    #region Class MapiPropertyInspector

    /// <summary>
    /// Holds only constants and static methods, so calls made for different items share no state.
    /// </summary>
    public class MapiPropertyInspector
    {
       
        #region Property URLs

        /// <summary>
        /// These schema names are passed unchanged to PropertyAccessor. A lookup that lists several
        /// tries them in the order of its array, so reordering an array changes which value wins.
        /// </summary>
        private const string c_PR_SMTP_ADDRESS = "http://schemas.microsoft.com/mapi/proptag/0x39FE001E";
        private const string c_PidTagSmtpAddress = "http://schemas.microsoft.com/mapi/proptag/0x39FE001F";
        private const string c_PidTagSenderSmtpAddress = "http://schemas.microsoft.com/mapi/proptag/0x5D01001F";
        private const string c_PR_SENT_REPRESENTING_SMTP_ADDRESS = "http://schemas.microsoft.com/mapi/proptag/0x5D02001F";
        private const string c_PR_SENDER_NAME = "http://schemas.microsoft.com/mapi/proptag/0x0C1A001F";
        private const string c_PR_SENDER_EMAIL_ADDRESS = "http://schemas.microsoft.com/mapi/proptag/0x0C1F001F";
        private const string c_PidTagReceivedRepresentingSmtpAddress = "http://schemas.microsoft.com/mapi/proptag/0x5D08001F";
        private const string c_PR_MESSAGE_DELIVERY_TIME = "http://schemas.microsoft.com/mapi/proptag/0x0E060040";
        private const string c_PR_CLIENT_SUBMIT_TIME = "http://schemas.microsoft.com/mapi/proptag/0x00390040";
        private const string c_PR_SENDER_ADDRTYPE = "http://schemas.microsoft.com/mapi/proptag/0x0C1E001F";
        private const string c_PidTagReceivedBySmtpAddress = "http://schemas.microsoft.com/mapi/proptag/0x5D07001F";
        private const string c_PR_RCVD_REPRESENTING_NAME = "http://schemas.microsoft.com/mapi/proptag/0x0044001F";
        private const string c_PR_RECEIVED_BY_NAME = "http://schemas.microsoft.com/mapi/proptag/0x0040001F";
        private const string c_PR_RECEIVED_BY_ADDRTYPE = "http://schemas.microsoft.com/mapi/proptag/0x0075001F";
        private const string PR_RCVD_REPRESENTING_ADDRTYPE = "http://schemas.microsoft.com/mapi/proptag/0x0077001F";

        #endregion

        #region Public Methods

        /// <summary>
        /// Get the email address of sender.       
        /// </summary>
        /// <param name="item">Outlook object.</param>
        /// <returns>Address.</returns>
        public static string GetSmtpAddressForSender(object item)
        {
            string emailAddress = string.Empty;
            // Dispatches on the runtime type of the item; a null item, or any type not listed,
            // matches no branch and yields the empty string.
            if (item is Microsoft.Office.Interop.Outlook.MailItem)
            {
                // The as-cast gives the argument the static type MailItem, so the private MailItem
                // overload is chosen at compile time instead of this method calling itself again.
                emailAddress = GetSmtpAddressForSender(item as Microsoft.Office.Interop.Outlook.MailItem);
            }
            else if (item is Microsoft.Office.Interop.Outlook.MeetingItem)
            {
                emailAddress = GetSmtpAddressForSender(item as Microsoft.Office.Interop.Outlook.MeetingItem);
            }
            else if (item is Microsoft.Office.Interop.Outlook.AddressEntry)
            {
                emailAddress = GetSmtpAddressForSender(item as Microsoft.Office.Interop.Outlook.AddressEntry);
            }
            else if (item is Microsoft.Office.Interop.Outlook.ReportItem)
            {
                emailAddress = GetSmtpAddressForSender(item as Microsoft.Office.Interop.Outlook.ReportItem);
            }
            return emailAddress;
        }

        /// <summary>
        /// GetSmtpAddressForSender.
        /// </summary>
        /// <param name="mi">The Mail Item.</param>
        /// <returns>The SMTP Address.</returns>
        private static string GetSmtpAddressForSender(Outlook.MailItem mi)
        {
            // A null item returns the empty string before its PropertyAccessor is touched.
            if (mi == null)
                return string.Empty;

            string emailAddress = string.Empty;

            // Additionally, we want to test for the additional URLs:
            string[] urls = new string[] { 
                c_PidTagSenderSmtpAddress, 
                c_PR_SENT_REPRESENTING_SMTP_ADDRESS,
                "http://schemas.microsoft.com/mapi/proptag/0x5D09001F" //c_PR_RECEIVED_BY_SMTP_ADDRESS_W
            };

            // If the accessor is null or the read throws, props is empty, the loop never runs and
            // the empty string is returned.
            IEnumerable props = GetProperties(mi.PropertyAccessor, urls);
            foreach (var prop in props)
            {
                // The first non-empty value wins, following the order of the URLs.
                if (prop is string && !string.IsNullOrEmpty(prop as string))
                {
                    emailAddress = prop as string;
                    break;
                }
            }

            return emailAddress;
        }
        
        /// <summary>
        /// Get the email address of sender item.
        /// </summary>
        /// <param name="mi">Meeting item.</param>
        /// <returns>Email address.</returns>
        private static string GetSmtpAddressForSender(Outlook.MeetingItem mi)
        {
            if (mi == null)
                return string.Empty;

            string emailAddress = string.Empty;

            // The same three tags as for mail items, plus a named property that is tried last and
            // used only when none of the first three holds a non-empty string.
            string[] urls = new string[] {
                c_PidTagSenderSmtpAddress,
                c_PR_SENT_REPRESENTING_SMTP_ADDRESS,
                "http://schemas.microsoft.com/mapi/proptag/0x5D09001F",
                "http://schemas.microsoft.com/mapi/id/{00062008-0000-0000-C000-000000000046}/8580001F"  // PidLidReminderSenderEmailAddress
                
            };

            // Same rule as for mail items: the first non-empty value wins.
            IEnumerable props = GetProperties(mi.PropertyAccessor, urls);
            foreach (var prop in props)
            {
                if (prop is string && !string.IsNullOrEmpty(prop as string))
                {
                    emailAddress = prop as string;
                    break;
                }
            }

            return emailAddress;
        }

        /// <summary>
        /// Get the email address of the Address Entry.
        /// </summary>
        /// <param name="addressEntry">Address entry.</param>
        /// <returns>Email address.</returns>
        private static string GetSmtpAddressForSender(Outlook.AddressEntry addressEntry)
        {
            string emailAddress = string.Empty;

            if (addressEntry == null)
                return string.Empty;

            // The same two tags that GetSmtpAddressForRecipient(Recipient) tries, before it calls
            // here as its fallback.
            string[] urls = new string[] {
                c_PR_SMTP_ADDRESS,
                c_PidTagSmtpAddress
            };

            IEnumerable props = GetProperties(addressEntry.PropertyAccessor, urls);
            foreach (var prop in props)
            {
                if (prop is string && !string.IsNullOrEmpty(prop as string))
                {
                    emailAddress = prop as string;
                    break;
                }
            }

            // IsNullOrWhiteSpace is stricter than the loop's IsNullOrEmpty test. A value of " " is
            // taken by the loop and then still sends the lookup on to the Exchange user.
            if (string.IsNullOrWhiteSpace(emailAddress))
            {
                try
                {
                    var user = addressEntry.GetExchangeUser();
                    // GetExchangeUser gives null for an entry that is not an Exchange user, and
                    // the address then stays empty.
                    if (user != null)
                    {
                        emailAddress = user.PrimarySmtpAddress;
                    }
                }
                catch (Exception)
                {
                    // Any failure of the Exchange lookup, including the read of
                    // PrimarySmtpAddress, ends as the empty string rather than an exception.
                    emailAddress = string.Empty;
                }
            }

            return emailAddress;
        }

        /// <summary>
        /// Get the email address of the recipient.
        /// </summary>
        /// <param name="recipient">Recipient.</param>
        /// <returns>Email address.</returns>
        public static string GetSmtpAddressForRecipient(Outlook.Recipient recipient)
        {
            string[] urls = new string[] { 
                c_PR_SMTP_ADDRESS,
                c_PidTagSmtpAddress
            };

            // The recipient's own SMTP properties are tried first, before its address entry is
            // consulted.
            IEnumerable props = GetProperties(recipient.PropertyAccessor, urls);

            string emailAddress = string.Empty;
            foreach (var prop in props)
            {
                if (prop is string && !string.IsNullOrEmpty(prop as string))
                {
                    emailAddress = prop as string;
                    break;
                }
            }

            // Runs when neither tag gave a non-empty string. The AddressEntry overload returns
            // empty for a null entry; otherwise it tries the same tags on the entry and then its
            // Exchange user.
            if (string.IsNullOrEmpty(emailAddress))
            {
                emailAddress = GetSmtpAddressForSender(recipient.AddressEntry);
            }

            return emailAddress;
        }


        /// <summary>
        /// Gets the name of the sender.
        /// </summary>
        /// <param name="item">The item.</param>
        /// <returns>Name of the sender.</returns>
        public static string GetSenderName(Outlook.ReportItem item)
        {
            string senderName = string.Empty;

            string[] urls = new string[] 
            {
                c_PR_SENDER_NAME
            };

            // Unlike the SMTP lookups above, the report-item lookups accept the first string entry
            // even when it is empty. Entries of other types are skipped, and when there is no
            // string entry the initial empty string comes back.
            IEnumerable props = GetProperties(item.PropertyAccessor, urls);
            foreach (var prop in props)
            {
                if (prop is string)
                {
                    senderName = prop as string;
                    break;
                }
            }

            return senderName;

        }

       
        /// <summary>
        /// Get the email address of sender.       
        /// </summary>
        /// <param name="item">Outlook object.</param>
        /// <returns>Address.</returns>
        private static string GetSmtpAddressForSender(Outlook.ReportItem item)
        {
            string emailaddress = string.Empty;

            string[] urls = new string[] 
            {
                c_PR_SENT_REPRESENTING_SMTP_ADDRESS
            };
            // Only one tag is read, so the result is that property's string value or the empty
            // string.
            IEnumerable props = GetProperties(item.PropertyAccessor, urls);

            foreach (var prop in props)
            {
                if (prop is string)
                {
                    emailaddress = prop as string;
                    break;
                }
            }
            return emailaddress;
        }


        /// <summary>
        /// Get the address type of sender.       
        /// </summary>
        /// <param name="item">Outlook object.</param>
        /// <returns>Address type.</returns>
        public static string GetAddressTypeForSender(Outlook.ReportItem item)
        {
            string addressType = string.Empty;

            string[] urls = new string[] 
            {
                c_PR_SENDER_ADDRTYPE
            };

            // Returns the stored address-type text as it is, or the empty string when the entry is
            // not a string.
            IEnumerable props = GetProperties(item.PropertyAccessor, urls);
            foreach (var prop in props)
            {
                if (prop is string)
                {
                    addressType = prop as string;
                    break;
                }
            }
            return addressType;
        }


        /// <summary>
        /// Get the received name of others.       
        /// </summary>
        /// <param name="item">Outlook object.</param>
        /// <returns>Name.</returns>
        public static string GetReceiverName(Outlook.ReportItem item)
        {
            string receivedName = string.Empty;

            string[] urls = new string[] 
            {
                c_PR_RECEIVED_BY_NAME,
                c_PR_RCVD_REPRESENTING_NAME
            };

            // The received-by name is used when it reads as a string; the represented name is
            // consulted only otherwise.
            IEnumerable props = GetProperties(item.PropertyAccessor, urls);
            foreach (var prop in props)
            {
                if (prop is string)
                {
                    receivedName = prop as string;
                    break;
                }
            }
            return receivedName;
        }


        /// <summary>
        /// Get the email address of others.       
        /// </summary>
        /// <param name="item">Outlook object.</param>
        /// <returns>Address.</returns>
        public static string GetSmtpAddressForRecipient(Outlook.ReportItem item)
        {
            string emailaddress = string.Empty;

            string[] urls = new string[] 
            {
                c_PidTagReceivedBySmtpAddress,
                c_PidTagReceivedRepresentingSmtpAddress
            };

            // Same order as for names: the received-by address first, and the represented address
            // only when the first entry is not a string.
            IEnumerable props = GetProperties(item.PropertyAccessor, urls);
            foreach (var prop in props)
            {
                if (prop is string)
                {
                    emailaddress = prop as string;
                    break;
                }
            }
            return emailaddress;
        }


        /// <summary>
        /// Get the address type of others.       
        /// </summary>
        /// <param name="item">Outlook object.</param>
        /// <returns>Address type.</returns>
        public static string GetAddressTypeForRecipient(Outlook.ReportItem item)
        {
            string addressType = string.Empty;

            string[] urls = new string[] 
            {
                c_PR_RECEIVED_BY_ADDRTYPE,
                PR_RCVD_REPRESENTING_ADDRTYPE
            };

            // Same pairing for the address type: the received-by type first, the represented type
            // second.
            IEnumerable props = GetProperties(item.PropertyAccessor, urls);
            foreach (var prop in props)
            {
                if (prop is string)
                {
                    addressType = prop as string;
                    break;
                }
            }
            return addressType;
        }
        

        /// <summary>
        /// Get the received time.       
        /// </summary>
        /// <param name="item">Outlook object.</param>
        /// <returns>Received time.</returns>
        public static DateTime? GetReceivedTime(Outlook.ReportItem item)
        {
            DateTime? receivedDate = null;

            string[] urls = new string[] 
            {
                c_PR_MESSAGE_DELIVERY_TIME
            };

            IEnumerable props = GetProperties(item.PropertyAccessor, urls);
            foreach (var prop in props)
            {
                // Only a boxed DateTime counts; the as-cast then unboxes it to DateTime?, and any
                // other entry leaves the result null.
                if (prop is DateTime)
                {
                    receivedDate = prop as DateTime?;
                    break;
                }
            }

            return receivedDate;
        }

        /// <summary>
        /// Get the sent time.       
        /// </summary>
        /// <param name="item">Outlook object.</param>
        /// <returns>Sent time.</returns>
        public static DateTime? GetSentTime(Outlook.ReportItem item)
        {
            DateTime? sentTime = null;

            string[] urls = new string[] 
            {
                c_PR_CLIENT_SUBMIT_TIME
            };

            IEnumerable props = GetProperties(item.PropertyAccessor, urls);
            foreach (var prop in props)
            {
                // Same pattern as GetReceivedTime, applied to the client submit time: null unless
                // a DateTime was read.
                if (prop is DateTime)
                {
                    sentTime = prop as DateTime?;
                    break;
                }
            }

            return sentTime;
        }
        #endregion

        #region Private Methods
        
        /// <summary>
        /// Gets the properties.
        /// </summary>
        /// <param name="propertyAccessor">The property accessor.</param>
        /// <param name="propertyTags">The property tags.</param>
        /// <returns></returns>
        private static IEnumerable GetProperties(Outlook.PropertyAccessor propertyAccessor, string[] propertyTags)
        {
            // Returns an empty result both when there is no accessor and when the read fails. The failure is
            // only logged at debug level.
            if (propertyAccessor == null)
                return new object[0];
            IEnumerable props = new object[0];

            try
            {
                // PropertyAccessor returns an array that matches propertyTags index by index, and
                // the callers' first-match loops depend on that order.
                props = propertyAccessor.GetProperties(propertyTags);
            }            
            catch
            {
                // Every exception type is caught here, and a call that throws discards the whole
                // result, not just the value of the tag that failed.
                LoggingManager.Instance.Debug("[MapiPropertyInspector] - Unable to retrieve properties.");
            }
            return props;
        } 
        #endregion
    }
    #endregion
}
