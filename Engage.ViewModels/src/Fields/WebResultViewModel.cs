/*
 * Exposes a web result's URL, status code, response headers and cookies as plain .NET values.
 * Getters always read the read-only IWebResult. Setters write only through the writable
 * IWebRWResult obtained from it, and do nothing when that is absent. The static helpers convert
 * between SyncStringMap and Dictionary<string, string> for the header and cookie properties.
 */
using ZenvoLin;
using System.Collections.Generic;

namespace Engage.ViewModels.Fields
{
    public class WebResultViewModel
    {
        private IWebResult m_webResult;
        private IWebRWResult m_webRWResult;
        public bool IsReadOnly { get; private set; }

        public WebResultViewModel(IWebResult webResult)
        {
            m_webResult = webResult;
            m_webRWResult = webResult.getWebRWResult();
            // A missing writable view marks the whole result read-only, and every setter below
            // then silently discards its value.
            IsReadOnly = m_webRWResult == null;
        }

        public string Url
        {
            get
            {
                return m_webResult.getRequestUrl().std_str();
            }
            set
            {
                if (m_webRWResult != null)
                {
                    // Null is normalized to an empty string before it is wrapped in a SyncString.
                    value = string.IsNullOrEmpty(value) ? "" : value;
                    m_webRWResult.setRequestUrl(new SyncString(value));
                }
            }
        }

        public int StatusCode
        {
            get
            {
                return m_webResult.getStatusCode();
            }
            set
            {
                if (m_webRWResult != null)
                {
                    m_webRWResult.setStatusCode(value);
                }
            }
        }

        public Dictionary<string, string> Headers
        {
            get
            {
                // Builds a new dictionary on each read, so editing the returned dictionary changes
                // nothing; assign a dictionary to write back.
                return fromSyncStringMap(m_webResult.getResponseHeaders());
            }
            set
            {
                if (m_webRWResult != null)
                {
                    m_webRWResult.setResponseHeaders(toSyncStringMap(value));
                }
            }
        }

        public Dictionary<string, string> Cookies
        {
            get
            {
                return fromSyncStringMap(m_webResult.getCookies());
            }
            set
            {
                if (m_webRWResult != null)
                {
                    m_webRWResult.setCookies(toSyncStringMap(value));
                }
            }
        }

        public static Dictionary<string, string> fromSyncStringMap(SyncStringMap syncStringMap)
        {
            Dictionary<string, string> dict = new Dictionary<string, string>();
            foreach (var pair in syncStringMap)
            {
                // Uses the indexer, so if a key repeats, the last pair wins.
                dict[pair.Key.std_str()] = pair.Value.std_str();
            }
            return dict;
        }

        public static SyncStringMap toSyncStringMap(Dictionary<string, string> dict)
        {
            SyncStringMap syncStringMap = new SyncStringMap();
            // A null dictionary throws NullReferenceException here.
            foreach (var pair in dict)
            {
                syncStringMap.Add(new KeyValuePair<SyncString, SyncString>(new SyncString(pair.Key), new SyncString(pair.Value)));
            }
            return syncStringMap;
        }
    }
}
