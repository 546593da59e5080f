/*
 * Holds sync metadata value types: a name-keyed set of content types that remembers the last one
 * added, a settable date-time, a link with URL and display name, and a provider record. TMetaLink
 * and TProvider connect the ZenvoLin interface types to plain .NET strings by converting
 * SyncString results with std_str. TProvider reads through to a wrapped IProvider when one is set
 * and otherwise falls back to its own stored values. TMetaLink copies values out of an IMetaLink
 * once, at construction.
 */
using ZenvoLin;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;


namespace Galsarel.Hermes
{
    /// <summary>
    /// Content types keyed by Name, with Current naming the one most recently added.
    /// </summary>
    public class MetadataSet : Dictionary<string, TContentType>
    {
        public string Current { get; set; }

        /// <summary>
        /// Replaces any entry with the same name instead of throwing, so adding type A twice keeps
        /// one entry and leaves Current as A.
        /// </summary>
        public void AddContentType(TContentType ctype)
        {
            Current = ctype.Name;
            if (this.ContainsKey(Current))
                this.Remove(Current);

            Add(Current, ctype);
        }

        /// <summary>
        /// This uses Dictionary.Add, so a name already present, or repeated within ctypes, throws
        /// ArgumentException. The entries added before it stay and Current is unchanged. An empty
        /// sequence also leaves Current as it was.
        /// </summary>
        public void AddContentTypeRange(IEnumerable<TContentType> ctypes)
        {
            foreach (var c in ctypes)
                Add(c.Name, c);
            if(ctypes.Any())
                Current = ctypes.Last().Name;
        }
    }
    public class TIDateTime : IDateTime
    {
        public TIDateTime()
            : base()
        {
            // Starts at the local clock time of construction; Value can be replaced afterwards.
            this.Value = DateTime.Now;
        }
        public DateTime Value { get; set; }
        public override int getDay()
        {
            //return int32_t type
            return this.Value.Day;
        }
        public override int getHour()
        {
            //return int32_t type
            return this.Value.Hour;
        }
        public override int getMinute()
        {
            //return int32_t type
            return this.Value.Minute;
        }
        /// <summary>
        /// Casts DateTime.Month's 1–12 number straight to the enum, so March (3) becomes whichever
        /// IDateTime.Month member has the value 3.
        /// </summary>
        public override IDateTime.Month getMonth()
        {
            return (IDateTime.Month)this.Value.Month;
        }
        public override int getSecond()
        {
            //return int32_t type
            return this.Value.Second;
        }
        public override int getYear()
        {
            //return int32_t type
            return this.Value.Year;
        }
    }

    public class TMetaLink : IMetaLink
    {
        private string m_Url;
        private string m_DisplayName;

        public TMetaLink()
        {

        }

        /// <summary>
        /// Copies the interface's values once, so later changes to iml are not seen; a null iml
        /// leaves both properties null.
        /// </summary>
        public TMetaLink(IMetaLink iml)
        {
            if (iml != null)
            {
                this.Url = iml.getUrl().std_str();
                this.DisplayName = iml.getDisplayName().std_str();
            }
        }

        public string Url
        {
            get { return this.m_Url; }
            set
            {
                this.m_Url = value;
            }
        }

        public string DisplayName
        {
            get { return this.m_DisplayName; }
            set
            {
                if (this.m_DisplayName != value)
                {
                    this.m_DisplayName = value;
                }
            }
        }


        public void TryParse(string p)
        {
            this.Url = p;
        }

        /// <summary>
        /// Links are equal only when they have the same runtime type and ordinally equal Url text;
        /// DisplayName is ignored, and a link with a null Url equals only itself.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (obj == null || GetType() != obj.GetType())
                return false;
            var other = (TMetaLink)obj;
            return Url == null ? ReferenceEquals(this, other) : Url.Equals(other.Url);
        }

        public override int GetHashCode()
        {
            if (Url == null)
                return base.GetHashCode();
            else
                return Url.GetHashCode();
        }

        public void setUrl(string url)
        {
            this.Url = url;
        }

        public void setDisplayName(string displayName)
        {
            this.DisplayName = displayName;
        }

        public override SyncString getUrl()
        {
            return new SyncString(this.m_Url);
        }

        /// <summary>
        /// A null display name comes back as an empty string, whereas getUrl passes m_Url through
        /// as it is.
        /// </summary>
        public override SyncString getDisplayName()
        {
            return new SyncString(this.m_DisplayName == null?"":this.m_DisplayName);
        }
    }

    /// <summary>
    /// Each property reads from the wrapped IProvider while Field is non-null and from its own
    /// backing field otherwise, so setters have no visible effect while Field is set.
    /// </summary>
    public class TProvider
    {
        string _description, _name, _type;
        TMetaLink _image, _url;

        /// <summary>
        /// Null converts to null in both directions, so a null IProvider never yields an empty
        /// TProvider.
        /// </summary>
        public static implicit operator TProvider(IProvider v)
        {
            if (v != null)
                return new TProvider() { Field = v };
            return null;
        }
        public static implicit operator IProvider(TProvider v)
        {
            if (v != null)
                return v.Field;
            return null;
        }

        public IProvider Field
        {
            get;set;
        }

        public string Description
        {
            get
            {
                if (this.Field != null)
                    return Field.getDescription().std_str();
                else
                    return this._description;
            }
            set
            {
                this._description = value;
            }
        }
        public string Name
        {
            get
            {
                if (this.Field != null)
                    return Field.getDisplayName().std_str();
                else
                    return this._name;
            }
            set
            {
                this._name = value;
            }
        }

        /// <summary>
        /// With Field set, every read builds a new TMetaLink, so edits to the returned object are
        /// lost on the next read.
        /// </summary>
        public TMetaLink Image
        {
            get
            {
                if (this.Field != null)
                    return new TMetaLink(Field.getImage());
                else return this._image;
            }
            set
            {
                this._image = value;
            }
        }

        public string Type
        {
            get
            {
                if (this.Field != null)
                    return Field.getType().std_str();
                else
                    return this._type;
            }
            set
            {
                this._type = value;
            }
        }

        public TMetaLink Url
        {
            get
            {
                if (Field != null)
                    return new TMetaLink(Field.getUrl());
                else
                    return this._url;
            }
            set
            {
                this._url = value;
            }
        }
    }
}
