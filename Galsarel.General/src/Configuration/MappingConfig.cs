/*
 * Loads a list of From/To property renames from an XML file rooted at GalsarelMappingConfig and
 * applies them to property dictionaries. Read deserializes the file into MappingConfig, whose
 * Mappings array holds MappingConfigEntry pairs. AddMappedProperties then builds a new dictionary
 * through AddProperty and leaves the source dictionary unchanged.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;

namespace Galsarel.General.Configuration
{
	using System.Xml.Serialization;
	
	[System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
	[System.Xml.Serialization.XmlRootAttribute(Namespace="", IsNullable=false, ElementName="GalsarelMappingConfig")]
	public class MappingConfig {
		
		private MappingConfigEntry[] _mappingsField;
		
		[System.Xml.Serialization.XmlArrayItemAttribute("Mapping", IsNullable=false)]
		public MappingConfigEntry[] Mappings {
			get {
				return this._mappingsField;
			}
			set {
				this._mappingsField = value;
			}
		}

        /// <summary>
        /// A missing file or a failed deserialization yields an empty config whose Mappings is
        /// null; the exception is only written to the console.
        /// </summary>
        public static MappingConfig Read(string path)
        {
            var config = new MappingConfig();

            if (File.Exists(path))
            {
                var serializer = new System.Xml.Serialization.XmlSerializer(typeof(MappingConfig));
                
                try
                {
                    using (var stream = new FileStream(path, FileMode.Open, FileAccess.Read))
                    {
                        config = (MappingConfig)serializer.Deserialize(stream);
                    }
                }
                catch (Exception ex) { Console.WriteLine(ex); }
            }

            return config;
        }

        /// <summary>
        /// Mapped keys are written first with overwrite, so a later mapping to the same To wins;
        /// then source entries fill only keys still free. Example: {a:1} with a→b gives {b:1, a:1},
        /// while b→a over {a:1, b:2} gives {a:2, b:2}.
        /// </summary>
        public Dictionary<string, object> AddMappedProperties (Dictionary<string, object> srcProperties)
        {
            var properties = new Dictionary<string, object>();

            if (this.Mappings != null)
            {
                foreach (var mapping in this.Mappings)
                {
                    if (srcProperties.ContainsKey(mapping.From))
                    {
                        AddProperty(properties, mapping.To, srcProperties[mapping.From], true);
                    }
                }
            }

            foreach (var prop in srcProperties)
            {
                if (!properties.ContainsKey(prop.Key))
                {
                    properties.Add(prop.Key, prop.Value);
                }
            }

            return properties;
        }

        /// <summary>
        /// Blank keys and null values are dropped; an existing key is kept unless overwrite is set,
        /// in which case it is removed and re-added.
        /// </summary>
        public static void AddProperty (Dictionary<string, object> properties, string key, object value, bool overwrite=false)
        {
            if (string.IsNullOrWhiteSpace(key) || value == null) return;

            if (properties.ContainsKey(key))
            {
                if (!overwrite) return;
                properties.Remove(key);
            }

            properties.Add(key, value);
        }
    }
	
	/// <summary>
	/// Each entry is read from the From and To attributes of one Mapping element.
	/// </summary>
	[System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
	public class MappingConfigEntry {
		
		private string _fromField;
		
		private string _toField;
		
		[System.Xml.Serialization.XmlAttributeAttribute()]
		public string From {
			get {
				return this._fromField;
			}
			set {
				this._fromField = value;
			}
		}
		
		[System.Xml.Serialization.XmlAttributeAttribute()]
		public string To {
			get {
				return this._toField;
			}
			set {
				this._toField = value;
			}
		}
	}
}
