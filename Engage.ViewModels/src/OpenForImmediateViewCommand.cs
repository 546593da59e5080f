/*
 * ItemOpen simply pairs an item with a file path. ItemOpenCommand asks the consultant for the
 * item's open capability once, at construction, and caches the support flag and the behavior.
 * CanExecute and Execute both use those cached values, and Execute calls open on the behavior. The
 * command is also an observable of ItemOpen values: OnNext, OnError and OnCompleted forward to a
 * Reactive Extensions Subject, which relays them to whoever subscribed.
 */
using System;
using System.Windows.Input;
using ZenvoLin;

namespace Engage.ViewModels
{

    public class ItemOpen : IItemOpen
    {
        public IItem Item { get; set; }
        public string FilePath { get; set; }

        public ItemOpen(IItem item, string filePath)
        {
            Item = item;
            FilePath = filePath;
        }
    }

    public class ItemOpenCommand : ICommand, IObservable<IItemOpen>
    {
        public bool Supported { get; private set; }
        public bool Available { get; private set; }

        public ItemOpenCommand(IBehaviorConsultant consultant, IItem item)
        {
            m_item = item;

            var open = consultant.supportsCanOpen(m_item);
            Supported = open.first;
            m_behavior = open.second;
            // Both flags are fixed after construction; bound controls re-query CanExecute only
            // when RaiseCanExecuteChanged is called.
            Available = (m_behavior != null);

            m_subject = new System.Reactive.Subjects.Subject<IItemOpen>();
        }

        public event EventHandler CanExecuteChanged;

        public void RaiseCanExecuteChanged()
        {
            var handler = CanExecuteChanged;
            if (handler != null)
            {
                handler(this, new EventArgs());
            }
        }

        public bool CanExecute(object parameter)
        {
            return (Supported && Available);
        }

        public void Execute(object parameter)
        {
            if (Supported && Available)
            {
                m_behavior.open();
            }
        }

        #region IObservable<IItemOpen>

        public IDisposable Subscribe(IObserver<IItemOpen> observer)
        {
            return m_subject.Subscribe(observer);
        }

        public void OnCompleted()
        {
            m_subject.OnCompleted();
        }

        public void OnError(Exception error)
        {
            m_subject.OnError(error);
        }

        public void OnNext(IItemOpen value)
        {
            m_subject.OnNext(value);
        }

        #endregion

        private IItem m_item;
        private ICanOpen m_behavior;
        private System.Reactive.Subjects.Subject<IItemOpen> m_subject;
    }
}
