/*
 * Wraps a List<T> so that every IList<T> member runs under a reader-writer lock, with reads taking
 * a read lock and changes taking a write lock. Each single call is therefore atomic. A sequence of
 * calls is not: for example, the list can change between reading Count and using the indexer.
 * TryGet avoids this by checking and reading under one lock. Enumeration works on a snapshot of
 * the list.
 */
using System;
using System.Collections.Generic;

namespace VideoTimeline.ThreadSafeCollections
{
    public class ThreadSafeList<T> : IList<T>
    {
        private IList<T> _List;

        /// <summary>
        /// Each list has its own lock instance, from Locks.GetLockInstance, and that lock guards
        /// every access to _List.
        /// </summary>
        private ReaderWriterLockAlt _ListLock = Locks.GetLockInstance();

        public ThreadSafeList()
        {
            _List = new List<T>();
        }

        public ThreadSafeList(int capacity)
        {
            _List = new List<T>(capacity);
        }

        public ThreadSafeList(IEnumerable<T> collection)
        {
            _List = new List<T>(collection);
        }

        /// <summary>
        /// Returns false with default(T) when index is at or past the end. A negative index is
        /// passed on to List&lt;T&gt;, which throws ArgumentOutOfRangeException.
        /// </summary>
        public bool TryGet(int index, out T value)
        {
            using (new ReadLock(_ListLock))
            {
                if (index < _List.Count) {
                    value = _List[index];
                    return true;
                }
                value = default(T);
                return false;
            }
        }

        public int IndexOf(T item)
        {
            using (new ReadLock(_ListLock))
            {
                return _List.IndexOf(item);
            }
        }

        public void Insert(int index, T item)
        {
            using (new WriteLock(_ListLock))
            {
                _List.Insert(index, item);
            }
        }

        public void RemoveAt(int index)
        {
            using (new WriteLock(_ListLock))
            {
                _List.RemoveAt(index);
            }
        }

        /// <summary>
        /// The get and the set each take the lock on their own, so reading an index and then
        /// writing it is not one atomic step.
        /// </summary>
        public T this[int index]
        {
            get
            {
                using (new ReadLock(_ListLock))
                {
                    return _List[index];
                }
            }
            set
            {
                using (new WriteLock(_ListLock))
                {
                    _List[index] = value;
                }
            }
        }

        public void Add(T item)
        {
            using (new WriteLock(_ListLock))
            {
                _List.Add(item);
            }
        }

        public void Clear()
        {
            using (new WriteLock(_ListLock))
            {
                _List.Clear();
            }
        }

        public bool Contains(T item)
        {
            using (new ReadLock(_ListLock))
            {
                return _List.Contains(item);
            }
        }

        public void CopyTo(T[] array, int arrayIndex)
        {
            using (new ReadLock(_ListLock))
            {
                _List.CopyTo(array, arrayIndex);
            }
        }

        public int Count
        {
            get
            {
                using (new ReadLock(_ListLock))
                {
                    return _List.Count;
                }
            }
        }

        /// <summary>
        /// This always returns false, so the list accepts changes.
        /// </summary>
        public bool IsReadOnly
        {
            get { return false; }
        }

        public bool Remove(T item)
        {
            using (new WriteLock(_ListLock))
            {
                return _List.Remove(item);
            }
        }

        /// <summary>
        /// The lock is released as soon as the enumerator is returned, so enumeration runs over a
        /// copy taken under the lock, and a concurrent write does not disturb it.
        /// </summary>
        public IEnumerator<T> GetEnumerator()
        {
            using (new ReadLock(_ListLock))
            {
                return new List<T>(_List).GetEnumerator();
            }
        }

        /// <summary>
        /// Non-generic enumeration goes through the same snapshot.
        /// </summary>
        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return this.GetEnumerator();
        }
    }
}
