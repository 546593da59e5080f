/*
 * Presents the naming conflicts of a sync challenge as a list of item models that a view can step
 * through and resolve one at a time. The constructor runs a private visitor over the challenge,
 * which pairs each new SyncConflictItemModel with its naming conflict; that map is built once.
 * GetItemDetails builds a detail model for an item and records which item it came from, so the
 * public resolve methods, which take detail models, need details produced by GetItemDetails or
 * NextConflictDetails. Each resolution acts on the conflict and removes its item from Items, and
 * CommitConflictResolution or CancelConflictResolution then hands the outcome back to the
 * challenge.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using ZenvoLin;
using System.Collections.ObjectModel;

namespace Engage.ViewModels
{
  public class SyncNamingConflictsViewModel : IListViewModel<SyncConflictItemModel>, INotifyPropertyChanged
  {
    private readonly IBehaviorConsultant m_behaviorConsultant;
    private readonly ISyncConflictsChallenge m_syncConflictsChallenge;
    /// <summary>
    /// Filled once from the visitor; entries stay after their item leaves Items, so
    /// GetResolvedItems and GetUnresolvedItems still cover every visited conflict.
    /// </summary>
    private readonly IDictionary<SyncConflictItemModel, ISyncNamingConflict> m_conflictsMap;
    /// <summary>
    /// Gains an entry for every detail model created and nothing removes entries, so details of
    /// already resolved items remain as keys.
    /// </summary>
    private readonly IDictionary<SyncConflictItemDetailModel, SyncConflictItemModel> m_detailsMap; 

    public ObservableCollection<SyncConflictItemModel> ListViewModels
    {
      get
      {
        return Items;
      }
    }

    public SyncNamingConflictsViewModel(IBehaviorConsultant behaviorConsultant, ISyncConflictsChallenge challenge)
    {
      m_behaviorConsultant = behaviorConsultant;
      m_syncConflictsChallenge = challenge;


      Items = new ExtendedObservableCollection<SyncConflictItemModel>();
      SelectedItems = new ExtendedObservableCollection<SyncConflictItemModel>(); 

      var conflictVisitor = new SyncNamingConflictsVisitor();
      challenge.visitConflicts(conflictVisitor);
      m_conflictsMap = conflictVisitor.GetNamingConflicts();

      m_detailsMap = new Dictionary<SyncConflictItemDetailModel, SyncConflictItemModel>();

      // Items starts with one entry per key of the conflict map, in the map's enumeration order.
      Items.AddRangeSilent(m_conflictsMap.Keys.ToList());
    }

    public ExtendedObservableCollection<SyncConflictItemModel> Items { get; private set; }

    public ExtendedObservableCollection<SyncConflictItemModel> SelectedItems { get; private set; }

    public SyncConflictItemDetailModel GetItemDetails(SyncConflictItemModel item)
    {
      // An item that is not a key of the conflict map makes the indexer throw
      // KeyNotFoundException.
      var namingConflict = m_conflictsMap[item];
      var detail = new SyncConflictItemDetailModel(m_behaviorConsultant, namingConflict.getOriginalItem(), namingConflict.getConflictingItem());
      // Each call creates a new detail object, so asking twice for the same item leaves two keys
      // that both point to that item.
      m_detailsMap[detail] = item;
      return detail;
    }

    public SyncConflictItemDetailModel NextConflictDetails(SyncConflictItemDetailModel currentConflictDetails)
    {
      // With zero or one item left there is no other conflict to move to, so null is returned.
      if (Items.Count <= 1)
        return null;

      // Null also comes back for a detail this view model never produced, or one whose item has
      // since been resolved and removed from Items.
      if (!m_detailsMap.ContainsKey(currentConflictDetails))
        return null;

      var item = m_detailsMap[currentConflictDetails];
      if (!Items.Contains(item))
        return null;

      // Wraps around at the end: with three items and the current one at index 2, the next detail
      // is built for index 0.
      var currentIndex = Items.IndexOf(item);
      if (currentIndex < Items.Count - 1)
        ++currentIndex;
      else
        currentIndex = 0;

      return GetItemDetails(Items[currentIndex]);
    }

    public void ResolveOverwriteItem(SyncConflictItemDetailModel detailItem)
    {
      var item = GetSimpleItem(detailItem);
      ResolveOverwriteItem(item);
    }

    public void ResolveRenameOriginalItem(SyncConflictItemDetailModel detailItem, string resolvedName)
    {
      var item = GetSimpleItem(detailItem);
      ResolveRenameOriginalItem(item, resolvedName);
    }

    public void ResolveRenameConflictingItem(SyncConflictItemDetailModel detailItem, string resolvedName)
    {
      var item = GetSimpleItem(detailItem);
      ResolveRenameConflictingItem(item, resolvedName);
    }

    public void CommitConflictResolution()
    {
      m_syncConflictsChallenge.resolve();
    }

    public void CancelConflictResolution()
    {
      m_syncConflictsChallenge.cancel();
    }

    public IList<IItem> GetResolvedItems()
    {
      var items = new List<IItem>();
      foreach (var conflict in m_conflictsMap.Values)
      {
        // The first member of the returned pair decides the bucket; both lists report the
        // conflicting item, not the original one.
        if (conflict.isValidResolution().first)
          items.Add(conflict.getConflictingItem());
      }
      return items;
    }

    public IList<IItem> GetUnresolvedItems()
    {
      var items = new List<IItem>();
      foreach (var conflict in m_conflictsMap.Values)
      {
        if (!conflict.isValidResolution().first)
          items.Add(conflict.getConflictingItem());
      }
      return items;
    }

    private void ResolveOverwriteItem(SyncConflictItemModel item)
    {
      var namingConflict = m_conflictsMap[item];
      namingConflict.overwriteOriginalItem();
      Items.Remove(item);
    }

    /// <summary>
    /// These one-argument overloads derive the new name by appending "-1", so a conflict item named
    /// "Report" is renamed to "Report-1".
    /// </summary>
    private void ResolveRenameOriginalItem(SyncConflictItemModel item)
    {
      var namingConflict = m_conflictsMap[item];
      var bump = 1;
      var resolvedName = String.Format("{0}-{1}", item.ConflictItemName, bump);
      namingConflict.renameOriginalItem(new SyncString(resolvedName));
      Items.Remove(item);
    }

    private void ResolveRenameConflictingItem(SyncConflictItemModel item)
    {
      var namingConflict = m_conflictsMap[item];
      var bump = 1;
      var resolvedName = String.Format("{0}-{1}", item.ConflictItemName, bump);
      namingConflict.renameConflictingItem(new SyncString(resolvedName));
      Items.Remove(item);
    }

    /// <summary>
    /// The caller's name is passed through as given, with no check here for emptiness or a further
    /// clash.
    /// </summary>
    private void ResolveRenameOriginalItem(SyncConflictItemModel item, string resolvedName)
    {
      var namingConflict = m_conflictsMap[item];
      namingConflict.renameOriginalItem(new SyncString(resolvedName));
      Items.Remove(item);
    }

    private void ResolveRenameConflictingItem(SyncConflictItemModel item, string resolvedName)
    {
      var namingConflict = m_conflictsMap[item];
      namingConflict.renameConflictingItem(new SyncString(resolvedName));
      Items.Remove(item);
    }

    private SyncConflictItemModel GetSimpleItem(SyncConflictItemDetailModel detailConflict)
    {
      // Throws KeyNotFoundException when the detail did not come from GetItemDetails, so the
      // public resolve methods fail before touching any conflict.
      return m_detailsMap[detailConflict];
    }

    #region INotifyPropertyChanged Impl

    public event PropertyChangedEventHandler PropertyChanged;

    private void FirePropertyChanged([CallerMemberName] string propertyName = null)
    {
      // Reading the event into a local first keeps a handler that unsubscribes after the null
      // check from causing a null invocation.
      var propertyChanged = PropertyChanged;
      if (propertyChanged != null)
      {
        propertyChanged(this, new PropertyChangedEventArgs(propertyName));
      }
    }

    #endregion


    /// <summary>
    /// Collects the challenge's naming conflicts during visitConflicts; GetNamingConflicts returns
    /// the visitor's own dictionary, which the view model then keeps.
    /// </summary>
    private class SyncNamingConflictsVisitor : ISyncConflictVisitor
    {
      private readonly IDictionary<SyncConflictItemModel, ISyncNamingConflict> m_conflictsMap;

      public SyncNamingConflictsVisitor()
      {
        m_conflictsMap = new Dictionary<SyncConflictItemModel, ISyncNamingConflict>();
      }

      public IDictionary<SyncConflictItemModel, ISyncNamingConflict> GetNamingConflicts()
      {
        return m_conflictsMap;
      }

      public override void visitNamingConflict(ISyncNamingConflict conflict)
      {
        var originalItem = conflict.getOriginalItem();
        var conflictingItem = conflict.getConflictingItem();
        // A fresh model is built for every visited conflict and becomes that conflict's key.
        var item = new SyncConflictItemModel(originalItem, conflictingItem);
        m_conflictsMap[item] = conflict;
      }
    }

  }
}
