/*
 * Diagnostics window that shows the content manager's items as a root tree and as a flat, sortable
 * list, and also shows local settings, the CEC configuration and a direct SharePoint site scan. On
 * load it subscribes to ContentManager collection changes and builds the tree in three passes.
 * AddItem fills the ID lookup and the flat list, RelinkTree attaches children to parents by
 * ParentID, and BuildVisibleTree picks the roots and the children that pass the filter. The
 * Refresh button picks what to rebuild from the selected tab's header text. Closing only hides the
 * window, so the same instance and its collections are reused when it is shown again.
 */
using System;
using System.Windows;
using Galsarel.General.Interfaces;
using Microsoft.Win32;
using Galsarel.General;
using Galsarel.AddIn.Diagnostics;
using System.Collections.ObjectModel;
using System.Collections.Generic;
using System.Linq;
using Galsarel.General.Interfaces.Enums;
using System.Collections;
using System.Collections.Specialized;
using Galsarel.Metadata;
using System.Windows.Controls;
using Galsarel.General.Configuration;
using Galsarel.General.Controls;
using Galsarel.Hermes;
using Galsarel.Hermes.Interfaces;
using URI= System.Uri; 
using System.Windows.Media; 
using System.ComponentModel; 
using System.Windows.Documents; 
using System.Windows.Markup; 

namespace Galsarel.AddIn
{
	/// <summary>
	/// Interaction logic for SEDiagnostics.xaml
	/// </summary>
	public partial class SEDiagnostics : Window, INotifyPropertyChanged
	{
		#region Member Variables

		//Private Members ===================================================================
		private TreeViewItem m_selected; // The last tree item that was selected	
		/// <summary>
		/// Bound through Choices; Window_Loaded and resetChoice_Click fill it with fixed ChoiceNode
		/// entries.
		/// </summary>
		private ChoiceNodeList m_Choices = new ChoiceNodeList();
		private ChoiceNodeList m_Selection = new ChoiceNodeList();


		/// <summary>
		/// Every added node keyed by its content item ID; RelinkTree and ListView_SelectionChanged
		/// use it to find a node's parent from ParentID.
		/// </summary>
		private Dictionary<Guid, SETreeData> m_Tree = new Dictionary<Guid, SETreeData>();
		/// <summary>
		/// Flat list exposed as Items. It holds every node unless ListView_SelectionChanged has cut
		/// it down to one ancestor chain, and column sorting reorders it in place.
		/// </summary>
		private ObservableCollection<SETreeData> m_FullTree = new ObservableCollection<SETreeData>();
		/// <summary>
		/// Exposed as Tree; holds only nodes with an empty ParentID that are filtered or selected.
		/// </summary>
		private ObservableCollection<SETreeData> m_VisibleTree = new ObservableCollection<SETreeData>();
		private object m_lock = new object();
		/// <summary>
		/// Data context of the direct-load panel; LoadSite and ScanSite write its Folders and
		/// Status.
		/// </summary>
		private SharepointEcho m_site = new SharepointEcho();
		/// <summary>
		/// True while the flat list shows only a selected chain; AddItem then skips the flat list,
		/// and CellMouseDown resets it.
		/// </summary>
		private bool m_listClipped = false;
		#endregion

		#region Ctor

		public SEDiagnostics()
		{
			InitializeComponent();
		}

		#endregion

		#region Event Handlers

		private void Window_Loaded(object sender, RoutedEventArgs e)
		{
			// Lets the XAML bindings resolve Tree, Items, Choices, Selection and Site on this
			// window.
			DataContext = this;
			PART_CMEvents.DataContext = ContentManager.Instance;
			PART_Events.DataContext = Outlook.OutlookEventHandlersMgr.Instance;

			// Restores the placement that Window_Closing saves each time the window is hidden.
			DialogUtils.LoadWindowState(this);

			// The LogFlags resource is initialized only when it exists and is an SELogFlags.
			if (this.Resources["LogFlags"] is SELogFlags lflags)
			{
				lflags.Initialize();
			}

			// Subscribing before the first build means items added later reach the tree through
			// ItemCollection_CollectionChanged.
			ContentManager.Instance.CollectionChanged += ItemCollection_CollectionChanged;
			UpdateTree();
			UpdateSettings();


			spLoadPage.DataContext = m_site;

			//... test code for choice child binding
			var nodes = new ChoiceNode[]
			{
				new ChoiceNode("a 1"),
				new ChoiceNode("bb 2"),
				new ChoiceNode("ccc 3"),
				new ChoiceNode("ccca 4"),
				new ChoiceNode("cccbb 5"),
				new ChoiceNode("cccccc 6"),
				new ChoiceNode("d 1"),
				new ChoiceNode("da 1"),
				new ChoiceNode("dbb 2"),
				new ChoiceNode("dccc 3"),
				new ChoiceNode("dccca 4"),
				new ChoiceNode("dcccbb 5"),
				new ChoiceNode("dcccccc 6"),
				new ChoiceNode("ea 1"),
				new ChoiceNode("ebb 2"),
				new ChoiceNode("eccc 3"),
				new ChoiceNode("eccca 4"),
				new ChoiceNode("ecccbb 5"),
				new ChoiceNode("ecccccc 6"),
				new ChoiceNode("ed 1"),
				new ChoiceNode("eda 1"),
				new ChoiceNode("edbb 2"),
				new ChoiceNode("edccc 3"),
				new ChoiceNode("edccca 4"),
				new ChoiceNode("edcccbb 5"),
				new ChoiceNode("edcccccc 6") };
			// "ccca 4", "cccbb 5" and "cccccc 6" become children of "ccc 3"; every other node
			// keeps no parent.
			nodes[3].Parent = nodes[2];
			nodes[4].Parent = nodes[2];
			nodes[5].Parent = nodes[2];
			Choices.Add(nodes);
			Selection.Add(nodes[3], true); //This selects 'ccca 4'


			//Collapse CEC config tab when a SharePoint administrator URL is configured.
			tiCecConfiguration.Visibility = String.IsNullOrEmpty(AppSettings.SharePointAdministratorUrl) ? Visibility.Visible : Visibility.Collapsed;
			UpdateCECConfig();
		}

		/// <summary>
		/// Updates the CEC config information in the CEC Configuration tab
		/// </summary>
		private void UpdateCECConfig()
		{
			// Without auth cookies the CEC tree is left as it was.
			if (Direct.CEC.CECDirect.Instance.AuthCookies != null)
			{
				// Any exception while reading the configuration or adding nodes is swallowed, and
				// nodes added before the failure stay in the tree.
				try
				{
					Direct.CEC.CECConfig config = Direct.CEC.CECDirect.Instance.Configuration;
					// Cleared first so that a refresh does not add a second Policies node.
					tvwCECConfig.Items.Clear();
					TreeViewItem parent = new TreeViewItem() { Header = "Policies" };
					tvwCECConfig.Items.Add(parent);

					if (config.policies != null)
					{
						// Each policy adds its fields as "key : value" strings straight under the
						// one Policies node, then its own Products and Values nodes. Two policies
						// therefore appear one after the other under the same parent; for example,
						// a policy with id 7 gives "id : 7".
						foreach (var policy in config.policies)
						{
							parent.Items.Add(String.Format("{0} : {1}", "id", policy.id));
							parent.Items.Add(String.Format("{0} : {1}", "name", policy.name));
							parent.Items.Add(String.Format("{0} : {1}", "policyDefinitionId", policy.policyDefinitionId));
							//Products***
							var policyproducts = new TreeViewItem() { Header = "Products" };
							parent.Items.Add(policyproducts);
							if (policy.products != null)
							{
								foreach (var product in policy.products)
								{
									policyproducts.Items.Add(String.Format("{0} : {1}", "id", product.id));
									policyproducts.Items.Add(String.Format("{0} : {1}", "name", product.name));
									policyproducts.Items.Add(String.Format("{0} : {1}", "description", product.description));
									policyproducts.Items.Add(String.Format("{0} : {1}", "internalName", product.internalName));
									policyproducts.Items.Add(String.Format("{0} : {1}", "device", product.device));
									policyproducts.Items.Add(String.Format("{0} : {1}", "url", product.url));
								}

							}
							//values***
							var policyvalues = new TreeViewItem() { Header = "Values" };
							parent.Items.Add(policyvalues);
							if (policy.values != null)
							{
								foreach (var value in policy.values)
								{
									policyvalues.Items.Add(String.Format("{0} : {1}", "id", value.id));
									policyvalues.Items.Add(String.Format("{0} : {1}", "displayName", value.displayName));
									policyvalues.Items.Add(String.Format("{0} : {1}", "dataType", value.dataType));
									policyvalues.Items.Add(String.Format("{0} : {1}", "value", value.value));
								}

							}

						}

					}
				}
				catch (Exception)
				{
					//Unable to update configuration CEC window.
				}
			}
		}



		public ChoiceNodeList Choices
		{
			get { return m_Choices; }
		}

		public ChoiceNodeList Selection
		{
			get { return m_Selection; }
		}

		#endregion

		#region Public Methods

		private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{
			// Cancelling and hiding keeps the instance alive for reuse, and the window state is
			// saved on every hide.
			e.Cancel = true;
			Hide();
			DialogUtils.SaveWindowState(this);
		}

		private void btnRefresh_Click(object sender, RoutedEventArgs e)
		{
			if (tabMain.SelectedItem != null)
			{
				TabItem ti = tabMain.SelectedItem as TabItem;
				string strHead;
				// The header text must match a case exactly; headers that are not strings are
				// ignored, and "Items" does nothing.
				if ((strHead = ti.Header as string) != null)
				{
					switch (strHead)
					{
						case "Tree":
							UpdateTree();
							break;
						case "Items":
							break;
						case "Settings":
							UpdateSettings();
							break;
						case "CEC Configuration":
							UpdateCECConfig();
							break;
						case "Direct Load":
							LoadSite();
							break;
						default:
							break;
					}
				}
			}
		}

		#endregion

		#region Public Members

		public ObservableCollection<SETreeData> Tree
		{
			get { return m_VisibleTree; }
		}

		public ObservableCollection<SETreeData> Items
		{
			get { return m_FullTree; }
		}

		#endregion

		#region Private Methods

		/// <summary>
		/// Full rebuild. New SETreeData objects are created for every item, so the old child links
		/// are dropped. While the list is clipped, the flat list stays empty after this until
		/// CellMouseDown refills it.
		/// </summary>
		public void BuildTree()
		{
			m_Tree.Clear();
			m_FullTree.Clear();

			foreach (IContentItem item in ContentManager.Instance.Items)
			{
				AddItem(item);
			}

			RelinkTree();
			BuildVisibleTree();
		}

		private void AddItem(IContentItem citem)
		{
			// Null items are ignored. When an ID is already present the first node is kept, and
			// new nodes start with IsFiltered true, so they pass the visibility test.
			if (citem != null)
			{
				SETreeData treeItem = new SETreeData { ContentItem = citem, IsFiltered = true, IsSelected = false };

				if (!m_Tree.ContainsKey(citem.ID))
				{
					m_Tree.Add(citem.ID, treeItem);
					if (!m_listClipped)
					{
						m_FullTree.Add(treeItem);
					}
				}
			}
		}

		/// <summary>
		/// All we know about each node is its parent, so to fill in the tree we need
		/// to make a pass of the linear list to find all the children
		/// </summary>

		private void RelinkTree()
		{
			// The work runs on a local reference, and the field stays null until it is put back at
			// the end of the method.
			Dictionary<Guid, SETreeData> binManagerTree = m_Tree;
			m_Tree = null;
			List<SETreeData> list = binManagerTree.Values.ToList();
			foreach (SETreeData litem in list)
			{
				// A node is linked only when its parent's ID is in the lookup; for example, B with
				// ParentID equal to A's ID goes into A.Children. Nodes whose parent is not loaded
				// stay unlinked.
				if (binManagerTree.ContainsKey(litem.ContentItem.ParentID) && litem.ContentItem.ID != Guid.Empty)
				{
					SETreeData tnode;
					tnode = binManagerTree[litem.ContentItem.ParentID];
					// The Contains checks let AddItems call this after each batch without adding
					// the same children twice.
					if (!tnode.Children.Contains(litem))
					{
						tnode.Children.Add(litem);
					}
					if (!tnode.VisibleChildren.Contains(litem))
					{
						// Runs synchronously on the application dispatcher, because WPF expects
						// collections bound to controls to change on the UI thread. Unlike
						// BuildVisibleTree, it adds the child without checking the filter.
						Application.Current.Dispatcher.Invoke(() =>
						{
							tnode.VisibleChildren.Add(litem);
						});
					}
				}
			}
			this.m_Tree = binManagerTree;
		}

		private void BuildVisibleTree()
		{
			// The whole pass runs in one dispatcher call, so the bound collections change only on
			// the UI thread.
			Application.Current.Dispatcher.Invoke(() =>
			{
				m_VisibleTree.Clear();

				foreach (SETreeData node in m_Tree.Values)
				{
					// A node with a non-empty ParentID whose parent is missing from the lookup
					// appears neither as a root nor as a child.
					if (node.ContentItem.ParentID == Guid.Empty)
					{
						if (node.IsFiltered || node.IsSelected)
						{
							m_VisibleTree.Add(node);
						}
					}
					node.VisibleChildren.Clear();
					foreach (SETreeData child in node.Children)
					{
						if (child.IsFiltered || child.IsSelected)
						{
							node.VisibleChildren.Add(child);
						}
					}
				}
			});
		}

		/// <summary>
		/// One of the bin memebers has changed so we need to kick off a rebuild of the tree
		/// </summary>
		private void UpdateTree()
		{
			BuildTree();
		}


		/// <summary>
		/// Relinks but does not rebuild the roots, so a new item with an empty ParentID does not
		/// reach Tree until the next refresh. New children do appear through VisibleChildren.
		/// </summary>
		private void AddItems(IList items)
		{
			foreach (IContentItem item in items)
			{
				AddItem(item);
			}

			RelinkTree();
		}

		#endregion

		#region Event Handlers

		private void ShowMetadata_Click(object sender, RoutedEventArgs e)
		{
		}

		private void TreeItem_SelectionChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
		{
			m_selected = e.NewValue as TreeViewItem;
		}

		private void ItemCollection_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
		{
			// Each change is handled on the window's dispatcher thread, so the bound collections
			// are changed there.
			this.Dispatcher.Invoke(() =>
			{
				switch (e.Action)
				{
					case NotifyCollectionChangedAction.Add:
						AddItems(e.NewItems);
						break;
					case NotifyCollectionChangedAction.Replace:
						ReplaceItems(e.OldItems, e.NewItems);
						break;
					case NotifyCollectionChangedAction.Remove:
						RemoveItems(e.OldItems);
						break;
					case NotifyCollectionChangedAction.Move:
					// Move and Reset clear only the visible roots; the lookup and the flat list
					// keep their nodes.
					case NotifyCollectionChangedAction.Reset:
						ClearItems();
						break;
				}
			});
		}

		private void ClearItems()
		{
			m_VisibleTree.Clear();
		}

		private void RemoveItems(IList list)
		{
		}

		private void ReplaceItems(IList oldItems, IList newItems)
		{
		}

		#endregion

		/// <summary>
		/// Ends clipping and refills the flat list from the lookup in dictionary order, which drops
		/// any earlier sort.
		/// </summary>
		public void CellMouseDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
		{
			m_listClipped = false;
			this.m_FullTree.Clear();
			foreach (SETreeData node in m_Tree.Values)
			{
				this.m_FullTree.Add(node);
			}
		}

		private void ListView_SelectionChanged(object sender, SelectionChangedEventArgs e)
		{
			// Selection events that add nothing, such as a cleared selection, leave the list as it
			// is.
			if (e.AddedItems != null && e.AddedItems.Count > 0)
			{
				m_listClipped = true;
				this.m_FullTree.Clear();
				SETreeData item = e.AddedItems[0] as SETreeData;
				while (true)
				{
					if (item != null)
					{
						// Each ancestor is inserted at index 0, so the chain reads root first.
						// Selecting C, whose parent is B, whose parent is the root A, gives A, B,
						// C.
						this.m_FullTree.Insert(0, item);
					}
					if (item == null || item.ContentItem == null)
					{
						break;
					}
					// The walk stops at a node with an empty ParentID or with a parent that is not
					// in the lookup.
					if (!(item.ContentItem.ParentID != Guid.Empty && this.m_Tree.ContainsKey(item.ContentItem.ParentID)))
					{
						break;
					}
					item = this.m_Tree[item.ContentItem.ParentID];
				}
			}
		}

		/// <summary>
		/// Sorts the flat list ascending by the clicked column; clicking the same header again
		/// sorts ascending again.
		/// </summary>
		private void ColumnHeader_Click(object sender, RoutedEventArgs e)
		{
			GridViewColumnHeader clickedHeader;
			if ((clickedHeader = e.OriginalSource as GridViewColumnHeader) != null)
			{
				string headerClicked;
				if ((headerClicked = (clickedHeader.Content as string)) != null)
				{
					IEnumerable<SETreeData> items = null;
					string text = headerClicked;
					if (text != null)
					{
						switch (text)
						{
							case "Name":
								items = from key in this.m_FullTree
										orderby key.ContentItem.Name
										select key;
								break;
							case "PST Doc":
								items = from key in this.m_FullTree
										orderby key.AttrPSTDoc
										select key;
								break;
							case "PST Fld":
								items = from key in this.m_FullTree
										orderby key.AttrPSTFld
										select key;
								break;
							case "SyncEng":
								items = from key in this.m_FullTree
										orderby key.AttrSyncEng
										select key;
								break;
							case "Sync ID":
								// Items without SyncEngineEverywhere storage sort under the boxed
								// value 0.
								items = from key in this.m_FullTree
										orderby key.ContentItem.Contains(StorageTypes.SyncEngineEverywhere) ? (object)key.ContentItem[StorageTypes.SyncEngineEverywhere].StoreItemID : 0
										select key;
								break;
							case "ID":
								items = from key in this.m_FullTree
										orderby key.ContentItem.ID
										select key;
								break;
							case "Parent ID":
								items = from key in this.m_FullTree
										orderby key.ContentItem.ParentID
										select key;
								break;
						}
					}
					if (items != null)
					{
						// The query is lazy over m_FullTree, so it must be materialized first;
						// clearing before ToList would give an empty result.
						List<SETreeData> array = items.ToList<SETreeData>();
						this.m_FullTree.Clear();
						foreach (SETreeData item in array)
						{
							this.m_FullTree.Add(item);
						}
					}
				}
			}
		}

		private void UpdateSettings()
		{
			lstSettings.Children.Clear();
			var group = "";
			// OrderBy is stable, so rows within a group keep their original order.
			var settings = LocalSettings.Instance.Settings.LocalSetting.ToArray().OrderBy(row => row.Group);
			foreach (var item in settings)
			{
				// A header band is added whenever the group changes. Groups "A", "A", "B" give:
				// header A, two rows, header B, one row. Rows with an empty group come before the
				// first header, because group starts as "".
				if (item.Group != group)
				{
					group = item.Group;

					var grid = new System.Windows.Controls.Grid { Background = System.Windows.Media.Brushes.SteelBlue };
					var textBlock = new System.Windows.Controls.TextBlock { Text = group, Foreground = System.Windows.Media.Brushes.White, VerticalAlignment = System.Windows.VerticalAlignment.Center, Margin = new System.Windows.Thickness(3) };
					grid.Children.Add(textBlock);
					lstSettings.Children.Add(grid);
				}

				var o = new LocalSettingItem() { Row = item };
				lstSettings.Children.Add(o);

			}


		}

		public SharepointEcho Site
		{
			get { return m_site; }
		}

		/// <summary>
		/// The method contains no await, so it runs synchronously on the caller's thread despite
		/// being async.
		/// </summary>
		private async void LoadSite()
		{
			m_site.Folders.Clear();

			var start = System.DateTime.Now;
			if (!string.IsNullOrEmpty(m_site.SitePath))
			{
				// A SitePath the user filled in takes priority over scanning the root items'
				// folder pages.
				ScanSite(m_site.SitePath);
			}
			else
            {

				foreach (IContentItem item in ContentManager.Instance.Items.FindAll(x => x.IsRoot))
				{
					var siem = item[StorageTypes.SyncEngineEverywhere] as ISyncEngineItem;
					if (siem == null)
						continue;
					var i = (TItem)siem.StoreItem;
					if( i != null)
					{
						var url = HermesManager.Instance.GetFolderWebPageUrl(i.Field);
						if (!string.IsNullOrEmpty(url))
							ScanSite(url);
					}
					// Release is reached for each root item that had a sync engine item, whether
					// or not a URL was found.
					siem.Release(false);
				}
			}
			var stop = System.DateTime.Now;
			// Overwrites the per-site status from ScanSite; for example, 1.5 seconds reads
			// "00:00:01.50".
			m_site.Status = $"Total time taken = {(stop - start).ToString("hh\\:mm\\:ss\\.ff")}";
		}

		/// <summary>
		/// Times OpenSite and adds the duration to the returned folder's name, for example "Docs
		/// [00:00:02.13]"; a null result sets only the failure status.
		/// </summary>
		private void ScanSite(string url) {
			var site = System.DateTime.Now;
            var f = Site.OpenSite(url);
			var sitestop = System.DateTime.Now;

			if(f != null)
            {
				f.Name = $"{f.Name} [{(sitestop - site).ToString("hh\\:mm\\:ss\\.ff")}]";
				Site.Status = $"Done.";
				return;
			}
			Site.Status = $"Could not load site.";

		}

		public event PropertyChangedEventHandler PropertyChanged;
		/// <summary>
		/// Raises PropertyChanged for the given name and does nothing when nothing is subscribed.
		/// </summary>
		private void OnPropertyChanged( string property)
        {
			if (PropertyChanged != null)
				PropertyChanged(this, new PropertyChangedEventArgs(property));
        }

		private void btnLogs_Click(object sender, RoutedEventArgs e)
		{
			// Process.Start with a folder path opens that folder in the shell's default handler.
			System.Diagnostics.Process.Start($"{LocalLogger.Instance.LogFolder}");



		}

		private void resetChoice_Click(object sender, RoutedEventArgs e)
		{
			var nodes = new ChoiceNode[]
				{
				new ChoiceNode("a 1"),
				new ChoiceNode("bb 2"),
				new ChoiceNode("ccc 3"),
				new ChoiceNode("ccca 4"),
				new ChoiceNode("cccbb 5"),
				new ChoiceNode("cccccc 6") };

			nodes[3].Parent = nodes[2];
			nodes[4].Parent = nodes[2];
			nodes[5].Parent = nodes[2];
			// Selection is cleared as well, so the selection made in Window_Loaded does not carry
			// over to the replaced nodes.
			Choices.Clear();
			Choices.Add(nodes);

			Selection.Clear();
			Selection.Add(Choices[4], true);
		}
	}
}
