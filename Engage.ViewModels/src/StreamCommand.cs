/*
 * Base for commands that place items into a named item stream. CanExecute is true only when the
 * behavior consultant reports that the parent item can act as a location. GetNamedStream fetches
 * all streams through the context's Hermes service and returns the first one with the requested
 * display name. When no stream matches, it adds a new stream and makes the shared stream
 * observable report that name. RaiseOnComplete invokes the OnComplete callback if one is set.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

using ZenvoLin;
using ZenvoLin.Client;

using Engage.Contracts;
using static Engage.Contracts.Definitions;

namespace Engage.ViewModels
{
public abstract class StreamCommand
{
    protected IAppContext m_context;
    protected IItem m_parentItem;
    protected Func<IEnumerable<IItem>> m_getSelectedItems;
    protected IItemStreamObservable m_streamObservable = null;

	public Action OnComplete { private get; set; }

	public StreamCommand(IAppContext context, IItem parentItem, Func<IEnumerable<IItem>> getSelectedItems)
	{
        m_context = context;
        m_streamObservable = context.ItemStreamsObserver;
        m_parentItem = parentItem;
        m_getSelectedItems = getSelectedItems;
	}

	public event EventHandler CanExecuteChanged;

	public void RaiseCanExecuteChanged()
	{
		if (CanExecuteChanged != null)
			CanExecuteChanged(this, new EventArgs());
    }

    public bool CanExecute(object parameter)
    {
        ICanBeLocation iItemParentAsCanBeLocation = null;
        // The result depends only on whether the consultant leaves the ref argument non-null.
        m_context.BehaviorConsultant.supportsCanBeLocation(m_parentItem, ref iItemParentAsCanBeLocation);
        return iItemParentAsCanBeLocation != null;
    }

    protected async Task<IItemStream> GetNamedStream (string streamName, bool localOnly = true)
    {
        IEnumerable<IItemStream> streams = await m_context.Hermes.getAllItemStreams(m_streamObservable);
        // Where is lazy, so the filter runs again for both Count and First below.
        IEnumerable<IItemStream> namedStreams = streams.Where(stream =>
            {
                SupportsHaveOrigin haveOrigin = m_context.BehaviorConsultant.supportsHaveOrigin(stream);
                var name = stream.getDisplayName().std_str();

                // With localOnly, a stream is skipped even when its name matches if its origin
                // account's lowercased display name equals Servers.EngageServer.
                if (localOnly && haveOrigin.first && haveOrigin.second != null && 
                    haveOrigin.second.getOrigin().getAccount().getDisplayName().std_str().ToLower().Equals(Servers.EngageServer)) {
                    return false;
                }
               
                // String CompareTo is culture-sensitive and case-sensitive; zero means the names
                // match.
                return name.CompareTo(streamName) == 0;

            });
        
        // If the stream doesn't exist, create it.
        IItemStream namedStream;
        if (namedStreams.Count() == 0)
        {

            IItemStream oStream = await m_context.Hermes.addItemStream((m_streamObservable));

            SupportsCanRename rename = m_context.BehaviorConsultant.supportsCanRename(oStream);
            if(rename.first && rename.second != null)
            {
                rename.second.setName();
            }
                            
            // Replaces the shared observable's display-name callback so it returns the requested
            // name; every holder of this observable sees the change.
            m_streamObservable.GetDisplayName = () =>
            {
                return streamName;
            };

            namedStream = oStream;
        }
        else
        {
            namedStream = namedStreams.First();
        }
        return namedStream;
    }

	#region OnComplete

	protected void RaiseOnComplete()
	{
		if (OnComplete != null)
			OnComplete();
	}

	#endregion
    
}
}
