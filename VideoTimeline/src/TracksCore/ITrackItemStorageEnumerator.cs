/*
 * Enumerator over stored track items that must be disposed and can begin, commit or roll back a
 * transaction.
 */
using System;
using System.Collections.Generic;
using System.Collections;


namespace VideoTimeline.TracksCore 
{
    public interface ITrackItemStorageEnumerator : IEnumerator, IDisposable
    {
        void BeginTransaction();
        void RollbackTransaction(); 
        void CommitTransaction();
    }
}
