/*
 * Rx extension that delivers notifications on a UI SynchronizationContext kept in one static
 * field. SetUIContext must run before ObserveOnUIThread is used.
 */
using System;
using System.Reactive.Concurrency;
using System.Reactive.Linq;
using System.Threading;

namespace System.Reactive.Linq
{
    public static class DispatcherObservable
    {
        private static SynchronizationContext m_uiContext;

        public static IObservable<TSource> ObserveOnUIThread<TSource>(this IObservable<TSource> source)
        {
            if (source == null)
            {
                throw new ArgumentNullException("source");
            }
            // The context is read at call time, so a later SetUIContext leaves existing pipelines
            // unchanged; if none was set, ObserveOn receives null and throws
            // ArgumentNullException.
            return Synchronization.ObserveOn(source, m_uiContext);
        }

        public static void SetUIContext(SynchronizationContext context)
        {
            m_uiContext = context;
        }

        public static SynchronizationContext GetUIContext()
        {
            return m_uiContext;
        }
    }
}
