using System;
using System.Threading;

namespace VideoTimeline.ThreadSafeCollections
{
    /// <summary>
    /// A reader/writer lock that the same thread may enter again, so a locked call can call
    /// another locked member of the same collection.
    /// </summary>
    public class ReaderWriterLockAlt
    {
        private readonly ReaderWriterLockSlim _Lock = new ReaderWriterLockSlim(LockRecursionPolicy.SupportsRecursion);

        public void EnterReadLock() { _Lock.EnterReadLock(); }
        public void ExitReadLock() { _Lock.ExitReadLock(); }
        public void EnterWriteLock() { _Lock.EnterWriteLock(); }
        public void ExitWriteLock() { _Lock.ExitWriteLock(); }
    }

    public static class Locks
    {
        /// <summary>
        /// A new lock for each collection, so collections never block one another.
        /// </summary>
        public static ReaderWriterLockAlt GetLockInstance()
        {
            return new ReaderWriterLockAlt();
        }
    }

    /// <summary>
    /// Holds the read lock from construction until Dispose (the end of a using block).
    /// </summary>
    public class ReadLock : IDisposable
    {
        private readonly ReaderWriterLockAlt _Lock;

        public ReadLock(ReaderWriterLockAlt readerWriterLock)
        {
            _Lock = readerWriterLock;
            _Lock.EnterReadLock();
        }

        public void Dispose()
        {
            _Lock.ExitReadLock();
        }
    }

    /// <summary>
    /// Holds the write lock from construction until Dispose (the end of a using block).
    /// </summary>
    public class WriteLock : IDisposable
    {
        private readonly ReaderWriterLockAlt _Lock;

        public WriteLock(ReaderWriterLockAlt readerWriterLock)
        {
            _Lock = readerWriterLock;
            _Lock.EnterWriteLock();
        }

        public void Dispose()
        {
            _Lock.ExitWriteLock();
        }
    }
}
