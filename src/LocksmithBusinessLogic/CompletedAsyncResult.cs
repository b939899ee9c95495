/*
 * Wraps a value that is already available, plus caller state, as an IAsyncResult that always
 * reports itself as complete and completed synchronously.
 */
using System;
using System.Threading;
using System.Diagnostics.CodeAnalysis;

namespace LocksmithBusinessLogic
{
    /// 
    /// This implements a completed Async result
    /// 
    [ExcludeFromCodeCoverage]
    internal class CompletedAsyncResult<T> : IAsyncResult
    {
        T data;
        object state;
        public CompletedAsyncResult(T data, object stateIn) { this.data = data; state = stateIn; }
        /// <summary>
        /// Builds a new instance from another one's Data and AsyncState.
        /// </summary>
        public CompletedAsyncResult(CompletedAsyncResult<T> o)
        {
            data = o.Data;
            state = o.AsyncState;
        }
        public T Data { get { return data; } }
        public object AsyncState { get { return state; } }
        /// <summary>
        /// Reading this property always throws, so callers should check IsCompleted or read Data
        /// instead of waiting on a handle.
        /// </summary>
        public WaitHandle AsyncWaitHandle { get { throw new Exception("The method or operation is not implemented."); } }
        public bool CompletedSynchronously { get { return true; } }
        public bool IsCompleted { get { return true; } }
    }
}
