/*
 * Builds a display tree of one SharePoint site by querying its lists, folders and files through
 * the client object model. GetSite creates a blue root node, keeps only visible document
 * libraries, and hands each library's root folder to GetFolders, which recurses depth-first and
 * calls GetFiles to attach gray file leaves. Every step runs ExecuteQuery on m_clientContext,
 * which must hold a connected ClientContext before GetSite is called. A failure while loading one
 * list or folder is logged and skips only that branch.
 */
using System;
using System.ComponentModel;
using System.Windows.Media;
using Microsoft.SharePoint.Client;

namespace Galsarel.AddIn
{
	public class SharepointEcho : INotifyPropertyChanged
	{
		/// <summary>
		/// Each GetSite call appends its root here, so repeated calls collect several site roots.
		/// </summary>
		public      SPFolderList	Folders { get; private set; }
		ClientContext				m_clientContext;
		string						m_Status;
		string						m_SitePath;

public SharepointEcho()
		       {
		           Folders = new SPFolderList();
               }



		 public string Status 
		 { 
			 get{ return m_Status; }
			 set 
			 { 
				 if(m_Status != value) 
				 { 
					 m_Status = value; 
					 OnPropertyChanged("Status"); 
				 }
			 } 
		 }
		
		 public string SitePath 
		 { 
			 get{ return m_SitePath; }
			 set 
			 { 
				 if (m_SitePath != value)
				 { 
					 m_SitePath = value; 
					 OnPropertyChanged("SitePath"); 
				 }
			 } 
		 }

		public   SPItem GetSite( string name, ListCollection lists  )
		{
    		SPFolder root = new SPFolder(Guid.Empty) {Name = name, Color=Brushes.Blue};
			Folders.Add(root);
			
			// Each list is loaded with its own round trip before Hidden and BaseType can be read.
			foreach (List list in lists)
			{
                m_clientContext.Load(list);
                m_clientContext.ExecuteQuery();
        
			    if (list.Hidden == false  &&  list.BaseType == BaseType.DocumentLibrary)
			    {
			        try
			        {
			               // Root folder, its files and subfolders are loaded in one batch, so the
			               // file count and the recursion below have data.
			               m_clientContext.Load(list.RootFolder);
			               m_clientContext.Load(list.RootFolder.Files);
			               m_clientContext.Load(list.RootFolder.Folders);
			               m_clientContext.ExecuteQuery();
			               // The label carries the file count only when non-zero, for example
			               // "Documents [3]", while an empty library shows just "Documents".
			               string fileCount =  list.RootFolder.Files.Count > 0 ? string.Format("{0} [{1}]",list.Title, list.RootFolder.Files.Count) : string.Format("{0}",list.Title); 
			               SPFolder subnode = new SPFolder(Guid.Empty) {Name = fileCount , Folder=list.RootFolder, Color=Brushes.Black};
			               root.Children.Add(subnode);
                	       GetFolders(subnode, list.RootFolder.Folders);
                           GetFiles(subnode, list.RootFolder.Files);
			        }
			        catch (Exception ex)
			        {
			             // The error is swallowed after logging, so the remaining lists are still
			             // processed.
			             Galsarel.Diagnostics.Client.LoggingManager.Instance.Debug(ex, "Fail on loading Sharepoint list {0}" , new object[] {list.Title});
			        }
			       
			    }
			}
            return root;
		}

		/// <summary>
		/// Adds one node per subfolder under node, passing node.ID as the child's constructor
		/// argument, then recurses into that subfolder before listing its files, giving a
		/// depth-first walk.
		/// </summary>
		public void GetFolders(SPFolder node, FolderCollection folders)
		{
            foreach (Folder folder in folders)
		    {
		        // Folders named "Forms" are skipped together with everything beneath them.
		        if (folder.Name != "Forms")
			    {
			       try
			       { 
			           // Three separate round trips per folder: the folder itself, then its
			           // subfolders, then its files.
			           m_clientContext.Load(folder);
                       m_clientContext.ExecuteQuery();
			           m_clientContext.Load(folder.Folders);
                       m_clientContext.ExecuteQuery();
        
                       m_clientContext.Load(folder.Files);
                       m_clientContext.ExecuteQuery();
        
        			   string fileCount =  folder.Files.Count > 0 ? string.Format("{0} [{1}]",folder.Name, folder.Files.Count) : string.Format("{0}",folder.Name); 
			           SPFolder subnode = new SPFolder(node.ID) {Name = fileCount , Folder=folder, Color=Brushes.Black};
			           // The node is added only after all loads succeed; a failure deeper down is
			           // caught by the nested call, so this node stays with whatever children it
			           // got.
			           node.Children.Add(subnode);
                	   GetFolders(subnode, folder.Folders);
                       GetFiles(subnode, folder.Files);
                    }
                    catch (Exception ex)
                    {
                          Galsarel.Diagnostics.Client.LoggingManager.Instance.Debug(ex, "Fail on loading Sharepoint folder");
                    }
			    }
			}
		}
		
		/// <summary>
		/// Does no querying; it relies on the caller having already loaded fileCollection and adds
		/// one gray SPFile leaf per file, keyed with the parent's ID.
		/// </summary>
		private      void GetFiles(SPFolder subnode, FileCollection fileCollection)
		{
			 foreach (File file in fileCollection)
			 {
				SPFile subnodeFile = new SPFile(subnode.ID) { Name = file.Name, File=file, Color=Brushes.Gray};
				subnode.Children.Add(subnodeFile);
			 }
        }

		 public event PropertyChangedEventHandler PropertyChanged;

		 void OnPropertyChanged(string property)
		{
			if(PropertyChanged!=null)
			PropertyChanged(this,new PropertyChangedEventArgs(property));
		}
	}
}
