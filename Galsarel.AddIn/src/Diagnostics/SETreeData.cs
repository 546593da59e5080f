/*
 * Wraps one content item as a node of a diagnostic tree view and turns its storage parts and
 * attributes into short text codes, row brushes and an icon for display. Setters of the editable
 * properties raise PropertyChanged only when the value really changes, so bindings refresh without
 * echo updates. The Attr, Has and Icon getters are computed on every read from ContentItem and
 * raise no change events, so they need ContentItem to be set before a binding reads them. Children
 * and VisibleChildren are two separate collections that this class creates but never fills.
 */
using System.ComponentModel;
using System.Windows.Media;
using System.Collections.ObjectModel;
using Galsarel.General.Interfaces;
using Galsarel.General.Interfaces.Enums;
using Galsarel.Outlook.Interfaces;
using Galsarel.Hermes.Interfaces;
using Galsarel.General.Utilities;
using Galsarel.General.Resources;

namespace Galsarel.AddIn.Diagnostics
{
	public class SETreeData : INotifyPropertyChanged
	{
		 public event PropertyChangedEventHandler PropertyChanged;
		 /// <summary>
		 /// A subset of Children meant for display; it is a separate collection, so adding to
		 /// Children does not make a node appear here.
		 /// </summary>
		 public ObservableCollection<SETreeData> VisibleChildren { get { return m_VisibleChildren; } }
		 public ObservableCollection<SETreeData> Children { get { return m_Children; } }

		 public IContentItem ContentItem  
		 { 
			 get { return this.m_ContentItem; } 
			 set 
			  { 
				 if(m_ContentItem != value) 
				 { 
					 m_ContentItem = value; 
					 OnPropertyChanged("ContentItem"); 
				 } 
			 } 
		 }
		 
		  public bool IsFiltered 
		  { 
			  get { return m_IsFiltered; } 
			  set 
			  { 
				  if(m_IsFiltered != value) 
				  { 
					  m_IsFiltered = value; 
					  OnPropertyChanged("IsFiltered"); 
				  } 
			 } 
		 }
			 
			  public bool IsSelected 
			  { 
				  get { return m_IsSelected; } 
				  set 
				  { 
					  if(m_IsSelected != value) 
					  { 
						  m_IsSelected = value; 
						  OnPropertyChanged("IsSelected"); 
				  } 
			 } 
		 }

			  public Brush Foreground 
			  { 
				  get { return m_Foreground; } 
				  set 
				  { 
					  if(m_Foreground != value) 
					  { 
						  m_Foreground = value; 
						  OnPropertyChanged("Foreground"); 
				  } 
			 } 
		 }

			  public Brush Background 
			  { 
				  get { return m_Background; } 
				  set 
				  { 
					  if(m_Background != value) 
					  { 
						  m_Background = value; 
						  OnPropertyChanged("Background"); 
				  } 
			 } 
		 }

			  public bool Expand 
			  { 
				  get { return m_Expand; } 
				  set 
				  { 
					  if(m_Expand != value) 
					  { 
						  m_Expand = value; 
						  OnPropertyChanged("Expand"); 
				  } 
			 } 
		 }

		 /// <summary>
		 /// Joins one letter per flag in a fixed order: A account, R root, S special folder, K key,
		 /// L local, P private; an item that is a root with the Local attribute gives "RL", and one
		 /// with no flags gives "".
		 /// </summary>
		 public string AttrContentItem 
		 {
		 	get
		 	{
				 string val = "";
				 
				 if(ContentItem.IsAccount)
					 val += "A";
				
				 if( ContentItem.IsRoot)
					 val += "R";
				
				 if(ContentItem.IsSpecialFolder)
					 val += "S";
				
				 if(ContentItem.Attributes.ContainsType(AttributeTypes.Key))
					 val += "K";
				
				 if(ContentItem.Attributes.ContainsType(AttributeTypes.Local))
					 val += "L";
				
				 if(ContentItem.Attributes.ContainsType(AttributeTypes.Private))
					 val += "P";
				 
				 return val.Trim();
			}
		}

		/// <summary>
		/// Empty when the item has no Document part; otherwise V virtual, A attachment path set, R
		/// released, in that order.
		/// </summary>
		public string AttrPSTDoc 
		{
			get
			{
			    string val = "";
			 
				 if(ContentItem.Contains(StorageTypes.Document))
				 {
					IPSTDocument doc = ContentItem[StorageTypes.Document] as IPSTDocument;
				    if(doc.IsVirtual)
				 	   val += "V";
				
					if(doc.AttachmentPath != null)
					   val += "A";

					 if(doc.IsReleased)
				 	    val += "R";
				}
				 
				 return val.Trim();
			}
		}

		/// <summary>
		/// Empty when the item has no Folder part; otherwise V virtual, T trimmed, R released, so a
		/// released virtual folder shows "VR".
		/// </summary>
		public string AttrPSTFld 
		{
			get
			{
			    string val = "";
			 
				if(ContentItem.Contains(StorageTypes.Folder))
				{
					IPSTFolder fld = ContentItem[StorageTypes.Folder] as IPSTFolder; 
				    if(fld.IsVirtual)
				 	   val += "V";
				
				   if(fld.IsTrimmed)
				      val += "T";

				   if(fld.IsReleased)
				 	  val += "R";
				}				 
				return val.Trim();
			}
		}

		/// <summary>
		/// Empty when the item has no SyncEngineItem part; otherwise V virtual, R released, A
		/// account.
		/// </summary>
		public string AttrSyncEng
		{
			get
			{
			    string val = "";
				if(ContentItem.Contains(StorageTypes.SyncEngineItem))
				{
					ISyncEngineItem sei = ContentItem[StorageTypes.SyncEngineItem] as ISyncEngineItem;
				 	if(sei.IsVirtual)
				 	   val += "V";
				
				   if(sei.IsReleased)
				 	  val += "R";
				
				   if(sei.IsAccount)
				 	  val += "A";
				}
				 
				return val.Trim();
			}
		}

		/// <summary>
		/// Shows the sync engine part's store ID as its integer value, or an empty string when that
		/// part is absent.
		/// </summary>
		public string AttrSyncID 
		{
			get
			{
				string val = "";
				if(ContentItem.Contains(StorageTypes.SyncEngineItem))
				{
				    IStorageItem si = ContentItem[StorageTypes.SyncEngineItem];
					val += ((int)si.StoreItemID).ToString();
				}
				return val.Trim();
			}
		}

		/// <summary>
		/// Three states: "-" means no Folder part, "" means a folder with the home page hidden, and
		/// "x" means a folder with the home page shown.
		/// </summary>
		public string AttrShowHomePage 
		{
			get
			{
				 if( ContentItem.Contains(StorageTypes.Folder))
				 {
			     	IPSTFolder fld = ContentItem[StorageTypes.Folder] as IPSTFolder;
				 	if(fld.ShowHomePage == false)
			 		   return "";
				 	return "x";
				}
				return "-";
			}
		}

		/// <summary>
		/// Returns the folder's HomePage as it is, which may itself be null; an item with no Folder
		/// part gives "".
		/// </summary>
		public string AttrURL 
		{
			get
			{
				 if( ContentItem.Contains(StorageTypes.Folder))
				 {
			     	IPSTFolder fld = ContentItem[StorageTypes.Folder] as IPSTFolder;
			 		return fld.HomePage;
				}
				return "";
			}
		}




		/// <summary>
		/// Nodes start gray until a caller assigns another foreground.
		/// </summary>
		Brush m_Foreground = Brushes.Gray;
		
		/// <summary>
		/// Each test overwrites the previous result, so the last match wins: ParentStandin beats
		/// Special, then SPSite, then Document, then Folder. An item with a Folder part and the
		/// Special attribute gets the special icon, and an item matching none gives null.
		/// </summary>
		public ImageSource Icon 
		{
		 	get
			{
			    ImageSource retVal = null;
				if( ContentItem.Contains(StorageTypes.Folder) )
				{
					retVal = ImageResources.Resource("Graphics/png/diag-folder-16.png");
				}
				if( ContentItem.Contains(StorageTypes.Document) )
				{
					retVal = ImageResources.Resource("Graphics/png/diag-file-16.png");
				}
				if( ContentItem.Attributes.ContainsType(AttributeTypes.SPSite) )
				{
					retVal = ImageResources.Resource("Graphics/png/diag-site-16.png");
				}
				if( ContentItem.Attributes.ContainsType(AttributeTypes.Special) )
				{
					retVal = ImageResources.Resource("Graphics/png/diag-special-16.png");
				}
				if( ContentItem.Attributes.ContainsType(AttributeTypes.ParentStandin) )
				{
					retVal = ImageResources.Resource("Graphics/png/diag-root-16.png");
				}
				return retVal;
			} 
		}

		/// <summary>
		/// Light green when the Document part exists and null otherwise, so the bound cell is only
		/// tinted for items that have the part.
		/// </summary>
		public Brush HasPSTDocument
		{
            get 
			{
				if( ContentItem.Contains(StorageTypes.Document) == false)
					 return null;
				return Brushes.LightGreen;
			}
		}
		
		public Brush HasPSTFolder
		{
		 	get 
			{
				if( ContentItem.Contains(StorageTypes.Folder) == false)
					 return null;
				return Brushes.LightGreen;
			}
		}

		public Brush HasSyncEngine
		{
          	get 
			{
				if( ContentItem.Contains(StorageTypes.SyncEngineItem) == false)
					 return null;
				return Brushes.LightGreen;
			}
		}
		
		/// <summary>
		/// Builds a pack URI into this assembly's Assets/png path by appending the name directly
		/// and loads the bitmap frame from it.
		/// </summary>
		ImageSource Resource(string psResourceName)
		{
			var resourceUri = new System.Uri("pack://application:,,,/Galsarel.Addin;component/Assets/png" + psResourceName, System.UriKind.RelativeOrAbsolute);  
            return System.Windows.Media.Imaging.BitmapFrame.Create(resourceUri);  
		}



		ObservableCollection<SETreeData> m_VisibleChildren = new ObservableCollection<SETreeData>();
		ObservableCollection<SETreeData> m_Children = new ObservableCollection< SETreeData >();
		IContentItem m_ContentItem;
		bool m_IsFiltered;
		bool m_IsSelected;
		Brush m_Background;
		bool m_Expand;

		/// <summary>
		/// Copies nothing and checks for subscribers first, so raising with no listeners does
		/// nothing.
		/// </summary>
		void OnPropertyChanged(string property)
		{
			if(PropertyChanged!=null)
			PropertyChanged(this,new PropertyChangedEventArgs(property));
		}


	}
}
