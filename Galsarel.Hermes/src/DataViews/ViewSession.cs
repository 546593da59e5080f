/*
 * Tracks paging for one item and view pair. A session remembers the cursor to the next page,
 * whether to keep reading pages until the end, and which item and view it belongs to. Callers
 * store a cursor with SetNextPageCursor, test IsThereANextPage, and then take the cursor with
 * GetAndClearPageCursor. Taking it empties the slot, so each stored cursor is handed out once.
 */
using ZenvoLin;

namespace Galsarel.Hermes.DataViews
{
    public class ViewSession
    {
        bool _isContinuousDocumentPageMode = false;
        IPageCursor _cursor = null;
        int _itemId = -1;
        int _viewId = -1;

        public ViewSession(bool isContinuousDocumentPageMode, int itemId, int viewId)
        {
            _isContinuousDocumentPageMode = isContinuousDocumentPageMode;
            _itemId = itemId;
            _viewId = viewId;
            _cursor = null;
        }

        ~ViewSession()
        {
            _isContinuousDocumentPageMode = false;
            _cursor = null;
        }

        public void SetNextPageCursor(IPageCursor cursor)
        {
            _cursor = cursor;
        }

        /// <summary>
        /// Continuous mode can only be switched on here; no public member turns it off.
        /// </summary>
        public void ActivateContinuousDocumentPageMode()
        {
            _isContinuousDocumentPageMode = true;
        }

        public bool ReadUntilEnd
        {
            get
            {
                return _isContinuousDocumentPageMode;
            }
        }

        public bool IsThereANextPage
        {
            get
            {
                return (null != _cursor);
            }
        }

        public IPageCursor GetAndClearPageCursor()
        {
            var cursor = _cursor;
            _cursor = null;
            return cursor;
        }

        public bool IsSessionForContext(int itemId, int viewId)
        {
            var isSessionForContext = false;

            // -1 marks an unset id, so a session built with -1 matches no context, not even a
            // query for -1 and -1.
            if(itemId == _itemId && viewId == _viewId && itemId != -1 && viewId != -1)
            {
                isSessionForContext = true;
            }

            return isSessionForContext;
        }
    }
}
