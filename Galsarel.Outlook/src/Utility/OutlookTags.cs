using System.Collections.Generic;
using Microsoft.Office.Interop.Outlook;
using Galsarel.Outlook.Interfaces;

namespace Galsarel.Outlook.Utility
{
    #region OutlookTags

    /// <summary>
    /// OutlookTags Class.
    /// </summary>
    public class OutlookTags
    {
        #region OutlookTags

        /// <summary>
        /// DocItem cannot be null.
        /// </summary>
        private readonly DocumentItem m_docItem;
        /// <summary>
        /// PropertyAccessor.
        /// </summary>
        private readonly PropertyAccessor m_propAcc;
        /// <summary>
        /// Tags.
        /// </summary>
        private readonly List<string> m_tags = new List<string>();
        /// <summary>
        /// Values.
        /// </summary>
        private readonly List<object> m_values = new List<object>();
        /// <summary>
        /// ResetQueue.
        /// </summary>
        private bool m_resetQueue = true;

        #endregion

        #region Public Properties

        /// <summary>
        /// Tags.
        /// </summary>
        public List<string> Tags
        {
            get
            {
                return m_tags;
            }
        }

        /// <summary>
        /// Values.
        /// </summary>
        public List<object> Values
        {
            get
            {
                return m_values;
            }
        }

        #endregion

        #region Constructors

        /// <summary>
        /// OutlookTags.
        /// </summary>
        /// <param name="docItem">The document item.</param>
        /// <exception cref="System.ArgumentException"></exception>
        public OutlookTags(DocumentItem docItem)
        {
            if (docItem == null)
                throw new System.ArgumentException("DocumentItem cannot be null");

            m_docItem = docItem;

            // The accessor is fetched once, so every read and write goes through the same
            // PropertyAccessor of this item.
            m_propAcc = m_docItem.PropertyAccessor;
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Clear.
        /// </summary>
        public void Clear()
        {
            m_tags.Clear();
            m_values.Clear();
            // After an explicit Clear, further SetTag calls append to the queue until the next
            // Execute.
            m_resetQueue = false;
        }

        /// <summary>
        /// GetTag.
        /// </summary>
        /// <param name="tag">The tag.</param>
        /// <returns></returns>
        public object GetTag(ulong tag)
        {
            return m_propAcc.GetProperty(MAPIPropertyTags.PropertyTag(tag));
        }

        /// <summary>
        /// GetTags.
        /// </summary>
        /// <param name="tags">The tags.</param>
        /// <returns></returns>
        public object GetTags(params ulong[] tags)
        {
            return m_propAcc.GetProperties(System.Array.ConvertAll(tags, t => MAPIPropertyTags.PropertyTag(t)));
        }

        /// <summary>
        /// GetTags.
        /// </summary>
        /// <returns></returns>
        public object GetTags()
        {
            // Reads the queued tags, which are still present after Execute until the next SetTag
            // starts a new queue.
            return m_propAcc.GetProperties(m_tags.ToArray());
        }

        /// <summary>
        /// SetTagImmediate.
        /// </summary>
        /// <param name="tag">The tag.</param>
        /// <param name="value">The value.</param>
        public void SetTagImmediate(ulong tag, object value)
        {
            m_propAcc.SetProperty(MAPIPropertyTags.PropertyTag(tag), value);
        }

        /// <summary>
        /// SetTag.
        /// </summary>
        /// <param name="tag">The tag.</param>
        /// <param name="value">The value</param>
        public void SetTag(ulong tag, object value)
        {
            // The first SetTag after an Execute without noReset starts a fresh queue. With
            // noReset, new tags are appended. Example: two queued, Execute(true), then SetTag
            // gives three.
            if (m_resetQueue)
            {
                Clear();
            }

            // Tags are converted when they are queued. Entry i of m_tags pairs with entry i of
            // m_values.
            m_tags.Add(MAPIPropertyTags.PropertyTag(tag));
            m_values.Add(value);
        }

        /// <summary>
        /// Execute.
        /// </summary>
        /// <param name="noReset">if set to <c>true</c> [no reset].</param>
        /// <returns></returns>
        /// <exception cref="System.Exception">"Count of tags and values do not match"</exception>
        public object Execute(bool noReset = false)
        {
            // Tags and Values are exposed as mutable lists, so they can fall out of step. A
            // mismatch throws before anything is written.
            if (m_tags.Count != m_values.Count)
                throw new System.Exception("Count of tags and values do not match");

            // The queue is not emptied here. The reset is deferred to the next SetTag, so the
            // written tags stay readable until then.
            m_resetQueue = ! noReset;
            
            // All queued values are written in a single call, and its result is passed back to the
            // caller.
            return m_propAcc.SetProperties(m_tags.ToArray(), m_values.ToArray());
        }

        /// <summary>
        /// ExecuteImmediate.
        /// </summary>
        /// <param name="noReset">if set to <c>true</c> [no reset].</param>
        /// <exception cref="System.Exception">"Count of tags and values do not match"</exception>
        public void ExecuteImmediate(bool noReset = false)
        {
            if (m_tags.Count != m_values.Count)
                throw new System.Exception("Count of tags and values do not match");

            m_resetQueue = ! noReset;

            var count = m_tags.Count;
            for (int i = 0; i < count; i++)
            {
                // Writes one property per call, in queue order.
                m_propAcc.SetProperty(m_tags[i], m_values[i]);
            }
        }

        #endregion
    }
    #endregion
}
