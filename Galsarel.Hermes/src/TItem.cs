/*
 * Represents a tree item that either wraps an IItem held in Field or stands alone with its own id,
 * display name, icon and children. While Field is set, the Id, DisplayName and Icon getters read
 * through to it and ignore the m_ fields. The setters only write the m_ fields, so a value set on
 * a wrapped item does not show until Field is cleared. For a wrapped item, HermesManager's
 * BehaviorConsultant decides whether children are allowed; otherwise it depends on whether
 * Children is non-null.
 */
using System;
using System.Collections.Generic;
using Galsarel.Hermes.Interfaces;
using ZenvoLin;
using Galsarel.Diagnostics;
using System.IO;

namespace Galsarel.Hermes
{
    public class TItem : ITItem, IDisposable
    {
        
        public int m_Id;
        public TMetaLink m_Icon;
        public string m_DisplayName = "";

        public TItem()
        {
            
        }

        ~TItem()
        {
            Dispose();
        }
        /// <summary>
        /// Clearing Field makes the getters fall back to the m_ fields, which stay at 0, empty
        /// string and null unless set.
        /// </summary>
        public void Dispose()
        {
            if (this.Field != null)
            {
                this.Field = null;
            }
        }

        public static implicit operator TItem(IItem v)
        {
            return new TItem() { Field = v };
        }
        public static explicit operator IItem(TItem v)
        {
            return v.Field;
        }
        public ZenvoLin.IItem Field { get; set; }

        public int Id
        {
            get
            {
                return getId();
            }

            set
            {
                m_Id = value; 
            }
        }

        public string DisplayName
        {
            get
            {
                return getDisplayName();
            }

            set
            {
                m_DisplayName = value;
            }
        }

        public TMetaLink Icon
        {
            get
            {
                return getIcon();
            }

            set
            {
                m_Icon = value;
            }
        }

        public List<ITItem> Children
        {
            get;
            set;
        }

        public virtual int getId()
        {
            if (Field != null)
                return Field.getId();
            return m_Id;
        }

        public virtual string getDisplayName()
        {
            if (Field != null)
                return Field.getDisplayName().std_str();
            return m_DisplayName;
        }

        public virtual TMetaLink getIcon()
        {
            // A new TMetaLink is made on each call, so two reads of Icon give different objects.
            if (Field != null)
                return Field.getIcon() == null ? null : new TMetaLink(Field.getIcon());
            return m_Icon;
        }

        public ICanHaveChildren CanHaveChildrenToken 
        { 
            get
            {
                if (Field == null)
                    return null;
                ICanHaveChildren token = null;
                var supportsCanHaveChildrenResult = HermesManager.Instance.BehaviorConsultant.supportsCanHaveChildren(this.Field); 
                // Reports the token only when the consultant both answers yes and supplies one;
                // otherwise null.
                if (supportsCanHaveChildrenResult.first == true && supportsCanHaveChildrenResult.second != null)
                {
                    token = supportsCanHaveChildrenResult.second;
                }
                return token;
            } 
        }

        public bool CanHaveChildren
        {
            get
            {
                if (Field == null)
                {
                    // A standalone item can have children exactly when a Children list has been
                    // assigned.
                    return Children != null;
                }
                var supportsCanHaveChildrenResult = HermesManager.Instance.BehaviorConsultant.supportsCanHaveChildren(this.Field); 
                return supportsCanHaveChildrenResult.first == true && supportsCanHaveChildrenResult.second != null;
            }
        }

        public static ITItem CreateFromPath(string p)
        {
            // Strips the last extension from the file name. For "docs/report.final.txt", Name is
            // "report.final.txt" and Extension is ".txt", so the display name is "report.final". A
            // name without an extension is kept whole.
            FileInfo file = new FileInfo(p);
            string name = file.Name;
            if (!string.IsNullOrEmpty(file.Extension))
            {
                name = name.Substring(0, name.Length - file.Extension.Length);
            }
            return new TItem() { DisplayName = name };
        }
    }
}
