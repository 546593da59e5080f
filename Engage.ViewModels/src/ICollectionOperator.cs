/*
 * Untyped collection operations: replace, contains, add, remove, difference test and sort, with
 * Silent variants and ResetNotify.
 */
using System.Collections;

namespace Engage.ViewModels
{
    public interface ICollectionOperator
    {
        void Set(IEnumerable items);
        void SetSilent(IEnumerable items);
        bool Contains(object item);
        void Add(object item);
        void Remove(object item);
        bool Differ(IEnumerable items);
        void Sort();
        void SortSilent();
        void ResetNotify();
    }
}
