using System;
using System.Collections.Generic;

namespace Telbezo.Palplus.PalPlusApi.Task
{
    /// <summary>
    /// Propagates notification that operations should be canceled.
    /// </summary>
    public struct CancellationToken
    {
        private readonly CancellationTokenSource source;

        /// <summary>
        /// Initializes a new instance of the <see cref="CancellationToken"/> class.
        /// </summary>
        /// <param name="source"></param>
        internal CancellationToken(CancellationTokenSource source)
        {
            this.source = source;
        }

        /// <summary>
        /// Gets the source CancellationTokenSource
        /// </summary>
        public CancellationTokenSource Source
        {
            get { return source; }
        }

        /// <summary>Gets an empty <see cref="CancellationToken"/> that can never be canceled.</summary>
        public static CancellationToken None
        {
            // The default struct has no source, so this token can never be cancelled.
            get { return new CancellationToken(); }
        }

        /// <summary>
        /// Gets whether cancellation has been requested for this token.
        /// </summary>
        public bool IsCancellationRequested
        {
            // A token without a source always reports false here.
            get { return source != null && source.IsCancellationRequested; }
        }

        /// <summary>
        /// Gets whether this token is capable of being in the canceled state.
        /// </summary>
        /// <remarks>
        /// If CanBeCanceled returns false, it is guaranteed that the token will never transition
        /// into a canceled state, meaning that IsCancellationRequested will never return true.
        /// </remarks>
        public bool CanBeCanceled
        {
            get { return source != null; }
        }
    }

    /// <summary>
    /// Signals to a <see cref="CancellationToken"/> that it should be canceled.
    /// </summary>
    public class CancellationTokenSource
    {
        #region private fields

        /// <summary>
        /// Flag indicates that cancel has been requested.
        /// </summary>
        private bool cancelRequested;

        /// <summary>
        /// Sources to be canceled together with this one, held weakly so that they can be collected.
        /// </summary>
        private readonly List<WeakReference> linkedSources = new List<WeakReference>();

        #endregion

        #region constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="CancellationTokenSource"/> class.
        /// </summary>
        public CancellationTokenSource()
        {
        }

        #endregion

        #region static methods

        /// <summary>
        /// Creates a <see cref="CancellationTokenSource"/> that will be in canceled state
        /// when any of the source tokens are in canceled state.
        /// </summary>
        /// <param name="tokens">The <see cref="CancellationToken"/> instances to observe.</param>
        /// <returns>A <see cref="CancellationTokenSource"/> that is linked
        /// to the source tokens.</returns>
        public static CancellationTokenSource CreateLinkedTokenSource(params CancellationToken[] tokens)
        {
            CancellationTokenSource retVal = new CancellationTokenSource();
            foreach (CancellationToken t in tokens)
            {
                // The new source is registered with each parent, so cancelling a parent cancels
                // it; cancelling the new source does not affect the parents. Tokens without a
                // source are skipped.
                if (t.CanBeCanceled && t.Source != null)
                {
                    if (t.Source.IsCancellationRequested)
                        retVal.Cancel();
                    t.Source.linkedSources.RemoveAll(w => !w.IsAlive);
                    t.Source.linkedSources.Add(new WeakReference(retVal));
                }
            }
            return retVal;
        }

        #endregion

        #region public methods

        /// <summary>
        /// Gets whether cancellation has been requested.
        /// </summary>
        public bool IsCancellationRequested
        {
            get { return cancelRequested; }
        }

        /// <summary>
        /// Communicates a request for cancellation.
        /// </summary>
        public void Cancel()
        {
            // The flag is set before the linked sources, and the cascade is recursive; linked sources
            // are held weakly and pruned when a new one is linked, so the parent does not keep them.
            cancelRequested = true;
            foreach (var w in linkedSources) { var s = (CancellationTokenSource)w.Target; if (s != null) s.Cancel(); }
        }

        /// <summary>
        /// Gets the <see cref="CancellationToken"/> associated with this <see
        /// cref="CancellationTokenSource"/>.
        /// </summary>
        public CancellationToken Token
        {
            get { return new CancellationToken(this); }
        }

        #endregion

    }
}
