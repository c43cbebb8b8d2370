/*
 * Wraps a COM object's connection-point container and exposes its outgoing notifications as .NET
 * events. Each event's add accessor lazily obtains one connection point through Init, creates a
 * DF1Events_SinkHelper that holds the given delegate, advises it on that connection point, stores
 * the returned cookie on the helper and appends the helper to one shared ArrayList. Each remove
 * accessor scans that list for the first helper whose field for that event equals the delegate,
 * removes it and unadvises its cookie. Every event shares the same connection point, the same list
 * and a lock on this instance. When the last listed helper is removed, the connection point is
 * released and both fields are cleared, so the next subscription starts over through Init. The
 * constructor only stores the container, and Dispose calls the class's Finalize method and then
 * suppresses finalization.
 */
namespace SELDEVEX
{

    using System;
    using System.Runtime.InteropServices;
    using System.Runtime.InteropServices.ComTypes;
    using System.Collections;

    internal sealed partial class DF1Events_EventProvider : IDisposable
    {

#region Helper methods

        /// <summary>
        /// Looks up the connection point for the event interface named by the fixed GUID and starts
        /// a fresh, empty helper list. The add accessors call it under the lock and only when
        /// m_ConnectionPoint is null, which happens on the first subscription and again after the
        /// last helper has been removed. Because it replaces m_aEventSinkHelpers, running it while
        /// helpers were still listed would drop them. The null test in the add accessors prevents
        /// that, because the release path clears both fields together.
        /// </summary>
        private void Init()
        {
            IConnectionPoint pTmpConnectionPoint;
            // These sixteen bytes are the interface ID passed to FindConnectionPoint. Changing any
            // byte makes the container look up a different outgoing interface.
            Guid aEventsGuid = new Guid(new byte[] {
	0x02, 0x4D, 0x6F, 0xB9, 0x8E, 0x7A, 0x55, 0x4B, 0xAE, 0x22, 0x1D, 0xAD, 0x51, 0x59, 0x91, 0xD3 });

            // Through the ComTypes interop signature, a failing HRESULT surfaces as an exception.
            // In that case m_ConnectionPoint stays null and the list is not replaced, so the next
            // add retries the lookup.
            this.m_ConnectionPointContainer.FindConnectionPoint(ref aEventsGuid, out pTmpConnectionPoint);
            this.m_ConnectionPoint = pTmpConnectionPoint;

            // A new list is made on every Init, so the helper count starts from zero each time the
            // connection point is obtained again.
            this.m_aEventSinkHelpers = new ArrayList();
        }

#endregion

#region _DF1Events Members

        /// <summary>
        /// Subscribers are not kept in a delegate chain. Each subscription gets its own sink object
        /// and its own advisory on the connection point, and the sink is recorded in the shared
        /// helper list.
        /// </summary>
        public event DF1Events_SafeODBCExecuteErrorEventHandler SafeODBCExecuteError
        {
			add
            {
            
				// This is the same lock that every add and remove accessor in the class takes.
				// Lazy initialization, list changes and the final release therefore cannot
				// interleave across events that share the connection point and list.
				lock (this)
                {
					// A null connection point means either no subscription has set one up yet or
					// the last helper was removed. In both cases Init must run before Advise can
					// be called.
					if (m_ConnectionPoint == null)
                    {
						Init();
					}

                    // One helper is made per subscription, and only this event's field is set on
                    // it. The remove accessors of other events test their own field for null
                    // first, so they skip this helper.
                    DF1Events_SinkHelper aHelper = new DF1Events_SinkHelper();

                    int nCookie;
                    // Advise hands the helper to the COM source and returns the cookie that
                    // identifies this advisory. If Advise throws, the helper is never listed, but
                    // the connection point found by Init stays in place.
                    this.m_ConnectionPoint.Advise(aHelper, out nCookie);
                    // The cookie is kept on the helper because Unadvise in the remove accessor
                    // needs exactly this value. For example, a helper advised with cookie 7 is
                    // later detached with Unadvise(7).
                    aHelper.m_dwCookie = nCookie;
					aHelper.m_SafeODBCExecuteErrorDelegate = value;

					// Adding the same delegate twice produces two helpers with two cookies, and
					// each remove call detaches just one of them.
					this.m_aEventSinkHelpers.Add(aHelper);
				}
			}
			// Nothing changes in these cases: the list is null because nothing was added or
			// everything was removed, no helper for this event holds an equal delegate, or value
			// is null, since a stored delegate must be non-null to match.
			remove
            {
				lock (this)
                {
                    if (this.m_aEventSinkHelpers != null)
                    {
						// Taken before any removal, this count includes helpers of all events, not
						// just this one.
						int nCount = this.m_aEventSinkHelpers.Count;
						for(int nIndex = 0; nIndex < nCount; nIndex++ )
                        {
							DF1Events_SinkHelper aHelper = (DF1Events_SinkHelper)this.m_aEventSinkHelpers[nIndex];
							// Delegate Equals compares target and method, so a separately created
							// delegate over the same method on the same object matches the stored
							// one.
							if (aHelper.m_SafeODBCExecuteErrorDelegate != null && aHelper.m_SafeODBCExecuteErrorDelegate.Equals(value))
                            {
								// The helper leaves the list before Unadvise runs. If Unadvise
								// throws, the helper is already gone from the list and the
								// connection point is kept.
								this.m_aEventSinkHelpers.RemoveAt(nIndex);
								this.m_ConnectionPoint.Unadvise(aHelper.m_dwCookie);

								// Because nCount is the count before RemoveAt, nCount <= 1 means
								// the list is now empty. Example: with a Click helper and a KeyUp
								// helper listed, removing the Click one sees nCount 2 and keeps
								// the connection point; removing the KeyUp one afterwards sees
								// nCount 1 and releases it.
								if (nCount <= 1)
                                {
									// ReleaseComObject drops this runtime wrapper's reference to
									// the connection point.
									Marshal.ReleaseComObject(this.m_ConnectionPoint);
									// Clearing both fields restores the state that the add
									// accessors test for. The next subscription on any event then
									// calls Init again and gets a new connection point from the
									// container and a new list.
									this.m_ConnectionPoint = null;
									this.m_aEventSinkHelpers = null;
								}

								// The loop stops at the first match because RemoveAt has shifted
								// later items down and nCount is now stale. Continuing to the old
								// end would index past the list. It also means only one of several
								// equal subscriptions is removed per call.
								break;
							}

						}
					}
				}
			}
		}


        /// <summary>
        /// The delegate is stored in m_StartRangeMoveDelegate. A delegate subscribed here and then
        /// removed through another event of this class is not found, because each remove accessor
        /// tests only its own helper field.
        /// </summary>
        public event DF1Events_StartRangeMoveEventHandler StartRangeMove
        {
			add
            {
            
				lock (this)
                {
					if (m_ConnectionPoint == null)
                    {
						Init();
					}

                    DF1Events_SinkHelper aHelper = new DF1Events_SinkHelper();

                    int nCookie;
                    // Each add call opens a new advisory. Subscribing three handlers to this event
                    // yields three cookies, three helpers and three entries in the shared list.
                    this.m_ConnectionPoint.Advise(aHelper, out nCookie);
                    aHelper.m_dwCookie = nCookie;
					aHelper.m_StartRangeMoveDelegate = value;

					this.m_aEventSinkHelpers.Add(aHelper);
				}
			}
			remove
            {
				lock (this)
                {
                    if (this.m_aEventSinkHelpers != null)
                    {
						int nCount = this.m_aEventSinkHelpers.Count;
						for(int nIndex = 0; nIndex < nCount; nIndex++ )
                        {
							DF1Events_SinkHelper aHelper = (DF1Events_SinkHelper)this.m_aEventSinkHelpers[nIndex];
							if (aHelper.m_StartRangeMoveDelegate != null && aHelper.m_StartRangeMoveDelegate.Equals(value))
                            {
								this.m_aEventSinkHelpers.RemoveAt(nIndex);
								this.m_ConnectionPoint.Unadvise(aHelper.m_dwCookie);

								// Example: if this event's helper is the only one listed, nCount
								// is 1 and removing it releases the connection point. If a single
								// MouseMove helper is also listed, nCount is 2 and nothing is
								// released.
								if (nCount <= 1)
                                {
									Marshal.ReleaseComObject(this.m_ConnectionPoint);
									this.m_ConnectionPoint = null;
									this.m_aEventSinkHelpers = null;
								}

								break;
							}

						}
					}
				}
			}
		}


        /// <summary>
        /// When other events already hold helpers, subscribing here reuses the existing connection
        /// point: Init is skipped and only a new advisory is added.
        /// </summary>
        public event DF1Events_EndRangeMoveEventHandler EndRangeMove
        {
			add
            {
            
				lock (this)
                {
					if (m_ConnectionPoint == null)
                    {
						Init();
					}

                    DF1Events_SinkHelper aHelper = new DF1Events_SinkHelper();

                    int nCookie;
                    this.m_ConnectionPoint.Advise(aHelper, out nCookie);
                    aHelper.m_dwCookie = nCookie;
					aHelper.m_EndRangeMoveDelegate = value;

					this.m_aEventSinkHelpers.Add(aHelper);
				}
			}
			remove
            {
				lock (this)
                {
                    if (this.m_aEventSinkHelpers != null)
                    {
						int nCount = this.m_aEventSinkHelpers.Count;
						for(int nIndex = 0; nIndex < nCount; nIndex++ )
                        {
							DF1Events_SinkHelper aHelper = (DF1Events_SinkHelper)this.m_aEventSinkHelpers[nIndex];
							if (aHelper.m_EndRangeMoveDelegate != null && aHelper.m_EndRangeMoveDelegate.Equals(value))
                            {
								this.m_aEventSinkHelpers.RemoveAt(nIndex);
								// Detaching uses the cookie saved when this helper was advised,
								// not the list index. List positions can shift without changing
								// which advisory is detached.
								this.m_ConnectionPoint.Unadvise(aHelper.m_dwCookie);

								if (nCount <= 1)
                                {
									Marshal.ReleaseComObject(this.m_ConnectionPoint);
									this.m_ConnectionPoint = null;
									this.m_aEventSinkHelpers = null;
								}

								break;
							}

						}
					}
				}
			}
		}


        /// <summary>
        /// The add and remove accessors here follow the same lifecycle as the other events: add may
        /// trigger Init and remove may trigger the final release, depending on what the shared list
        /// holds.
        /// </summary>
        public event DF1Events_StartFillRangeEventHandler StartFillRange
        {
			add
            {
            
				lock (this)
                {
					if (m_ConnectionPoint == null)
                    {
						Init();
					}

                    DF1Events_SinkHelper aHelper = new DF1Events_SinkHelper();

                    int nCookie;
                    this.m_ConnectionPoint.Advise(aHelper, out nCookie);
                    aHelper.m_dwCookie = nCookie;
					aHelper.m_StartFillRangeDelegate = value;

					// The list keeps helpers in subscription order across all events. Because the
					// remove accessor scans from index 0, the earliest matching subscription is
					// the one removed.
					this.m_aEventSinkHelpers.Add(aHelper);
				}
			}
			remove
            {
				lock (this)
                {
                    if (this.m_aEventSinkHelpers != null)
                    {
						int nCount = this.m_aEventSinkHelpers.Count;
						for(int nIndex = 0; nIndex < nCount; nIndex++ )
                        {
							DF1Events_SinkHelper aHelper = (DF1Events_SinkHelper)this.m_aEventSinkHelpers[nIndex];
							// Example: with the list [StartFillRange d, Click d, StartFillRange
							// d], removing d here matches index 0 and removes it. The later
							// StartFillRange helper stays advised until a second remove call.
							if (aHelper.m_StartFillRangeDelegate != null && aHelper.m_StartFillRangeDelegate.Equals(value))
                            {
								this.m_aEventSinkHelpers.RemoveAt(nIndex);
								this.m_ConnectionPoint.Unadvise(aHelper.m_dwCookie);

								if (nCount <= 1)
                                {
									Marshal.ReleaseComObject(this.m_ConnectionPoint);
									this.m_ConnectionPoint = null;
									this.m_aEventSinkHelpers = null;
								}

								break;
							}

						}
					}
				}
			}
		}


        /// <summary>
        /// Removal time grows with the total number of helpers for all events, since the scan walks
        /// the shared list from the start.
        /// </summary>
        public event DF1Events_EndFillRangeEventHandler EndFillRange
        {
			add
            {
            
				lock (this)
                {
					if (m_ConnectionPoint == null)
                    {
						Init();
					}

                    DF1Events_SinkHelper aHelper = new DF1Events_SinkHelper();

                    int nCookie;
                    this.m_ConnectionPoint.Advise(aHelper, out nCookie);
                    aHelper.m_dwCookie = nCookie;
					// This field is the one this event's remove accessor later compares against
					// the delegate being removed.
					aHelper.m_EndFillRangeDelegate = value;

					this.m_aEventSinkHelpers.Add(aHelper);
				}
			}
			remove
            {
				lock (this)
                {
                    if (this.m_aEventSinkHelpers != null)
                    {
						int nCount = this.m_aEventSinkHelpers.Count;
						for(int nIndex = 0; nIndex < nCount; nIndex++ )
                        {
							DF1Events_SinkHelper aHelper = (DF1Events_SinkHelper)this.m_aEventSinkHelpers[nIndex];
							if (aHelper.m_EndFillRangeDelegate != null && aHelper.m_EndFillRangeDelegate.Equals(value))
                            {
								this.m_aEventSinkHelpers.RemoveAt(nIndex);
								// At this point the helper is already out of the list, so the
								// count the list would now report is nCount minus one.
								this.m_ConnectionPoint.Unadvise(aHelper.m_dwCookie);

								if (nCount <= 1)
                                {
									Marshal.ReleaseComObject(this.m_ConnectionPoint);
									this.m_ConnectionPoint = null;
									this.m_aEventSinkHelpers = null;
								}

								break;
							}

						}
					}
				}
			}
		}


        /// <summary>
        /// After all helpers have been removed and the connection point released, subscribing here
        /// starts over. Init calls FindConnectionPoint again on the same container, which must
        /// still be usable.
        /// </summary>
        public event DF1Events_SheetTabDblClickEventHandler SheetTabDblClick
        {
			add
            {
            
				lock (this)
                {
					if (m_ConnectionPoint == null)
                    {
						Init();
					}

                    DF1Events_SinkHelper aHelper = new DF1Events_SinkHelper();

                    int nCookie;
                    this.m_ConnectionPoint.Advise(aHelper, out nCookie);
                    aHelper.m_dwCookie = nCookie;
					// Only this field is assigned; the helper's fields for every other event are
					// left as the helper's constructor set them.
					aHelper.m_SheetTabDblClickDelegate = value;

					this.m_aEventSinkHelpers.Add(aHelper);
				}
			}
			remove
            {
				lock (this)
                {
                    if (this.m_aEventSinkHelpers != null)
                    {
						int nCount = this.m_aEventSinkHelpers.Count;
						for(int nIndex = 0; nIndex < nCount; nIndex++ )
                        {
							DF1Events_SinkHelper aHelper = (DF1Events_SinkHelper)this.m_aEventSinkHelpers[nIndex];
							if (aHelper.m_SheetTabDblClickDelegate != null && aHelper.m_SheetTabDblClickDelegate.Equals(value))
                            {
								this.m_aEventSinkHelpers.RemoveAt(nIndex);
								this.m_ConnectionPoint.Unadvise(aHelper.m_dwCookie);

								if (nCount <= 1)
                                {
									// The release happens inside the lock, so no add on another
									// event can pick up the connection point between its release
									// and the clearing of the fields.
									Marshal.ReleaseComObject(this.m_ConnectionPoint);
									this.m_ConnectionPoint = null;
									this.m_aEventSinkHelpers = null;
								}

								break;
							}

						}
					}
				}
			}
		}


        /// <summary>
        /// Handlers for this event live only in helpers whose m_ClickDelegate is set; there is no
        /// separate collection per event.
        /// </summary>
        public event DF1Events_ClickEventHandler Click
        {
			add
            {
            
				lock (this)
                {
					if (m_ConnectionPoint == null)
                    {
						Init();
					}

                    DF1Events_SinkHelper aHelper = new DF1Events_SinkHelper();

                    int nCookie;
                    this.m_ConnectionPoint.Advise(aHelper, out nCookie);
                    aHelper.m_dwCookie = nCookie;
					// A null value is not rejected. A helper is still advised and listed with a
					// null field, and remove(null) cannot find it because a match needs a non-null
					// stored delegate.
					aHelper.m_ClickDelegate = value;

					this.m_aEventSinkHelpers.Add(aHelper);
				}
			}
			remove
            {
				lock (this)
                {
                    if (this.m_aEventSinkHelpers != null)
                    {
						int nCount = this.m_aEventSinkHelpers.Count;
						for(int nIndex = 0; nIndex < nCount; nIndex++ )
                        {
							DF1Events_SinkHelper aHelper = (DF1Events_SinkHelper)this.m_aEventSinkHelpers[nIndex];
							if (aHelper.m_ClickDelegate != null && aHelper.m_ClickDelegate.Equals(value))
                            {
								this.m_aEventSinkHelpers.RemoveAt(nIndex);
								this.m_ConnectionPoint.Unadvise(aHelper.m_dwCookie);

								// A match has been found, so nCount is at least 1 here and this
								// condition holds exactly when nCount is 1.
								if (nCount <= 1)
                                {
									Marshal.ReleaseComObject(this.m_ConnectionPoint);
									this.m_ConnectionPoint = null;
									this.m_aEventSinkHelpers = null;
								}

								break;
							}

						}
					}
				}
			}
		}


        /// <summary>
        /// Subscribing the same method here and to Click creates two helpers. Each is detached only
        /// through its own event's remove accessor.
        /// </summary>
        public event DF1Events_DblClickEventHandler DblClick
        {
			add
            {
            
				lock (this)
                {
					// The add accessors test the connection point and the remove accessors test
					// the list. Init sets both and the release clears both, so the two tests look
					// at the same state.
					if (m_ConnectionPoint == null)
                    {
						Init();
					}

                    DF1Events_SinkHelper aHelper = new DF1Events_SinkHelper();

                    int nCookie;
                    this.m_ConnectionPoint.Advise(aHelper, out nCookie);
                    aHelper.m_dwCookie = nCookie;
					aHelper.m_DblClickDelegate = value;

					this.m_aEventSinkHelpers.Add(aHelper);
				}
			}
			remove
            {
				lock (this)
                {
                    if (this.m_aEventSinkHelpers != null)
                    {
						int nCount = this.m_aEventSinkHelpers.Count;
						for(int nIndex = 0; nIndex < nCount; nIndex++ )
                        {
							DF1Events_SinkHelper aHelper = (DF1Events_SinkHelper)this.m_aEventSinkHelpers[nIndex];
							// The stored field is tested for null first, so helpers made for other
							// events, whose m_DblClickDelegate is null, are skipped without
							// calling Equals on null.
							if (aHelper.m_DblClickDelegate != null && aHelper.m_DblClickDelegate.Equals(value))
                            {
								this.m_aEventSinkHelpers.RemoveAt(nIndex);
								this.m_ConnectionPoint.Unadvise(aHelper.m_dwCookie);

								if (nCount <= 1)
                                {
									Marshal.ReleaseComObject(this.m_ConnectionPoint);
									this.m_ConnectionPoint = null;
									this.m_aEventSinkHelpers = null;
								}

								break;
							}

						}
					}
				}
			}
		}


        /// <summary>
        /// A handler removed here leaves the advisories of every other event untouched, because
        /// only the one matching helper is unadvised.
        /// </summary>
        public event DF1Events_CancelEditEventHandler CancelEdit
        {
			add
            {
            
				lock (this)
                {
					if (m_ConnectionPoint == null)
                    {
						Init();
					}

                    DF1Events_SinkHelper aHelper = new DF1Events_SinkHelper();

                    int nCookie;
                    // A cookie from a failed Advise never reaches the helper, since the out value
                    // is read only after Advise returns normally.
                    this.m_ConnectionPoint.Advise(aHelper, out nCookie);
                    aHelper.m_dwCookie = nCookie;
					aHelper.m_CancelEditDelegate = value;

					this.m_aEventSinkHelpers.Add(aHelper);
				}
			}
			remove
            {
				lock (this)
                {
                    if (this.m_aEventSinkHelpers != null)
                    {
						int nCount = this.m_aEventSinkHelpers.Count;
						for(int nIndex = 0; nIndex < nCount; nIndex++ )
                        {
							DF1Events_SinkHelper aHelper = (DF1Events_SinkHelper)this.m_aEventSinkHelpers[nIndex];
							if (aHelper.m_CancelEditDelegate != null && aHelper.m_CancelEditDelegate.Equals(value))
                            {
								this.m_aEventSinkHelpers.RemoveAt(nIndex);
								// Unadvise runs while the lock is held, so a subscription on
								// another event waits until this detach and any release have
								// finished.
								this.m_ConnectionPoint.Unadvise(aHelper.m_dwCookie);

								if (nCount <= 1)
                                {
									Marshal.ReleaseComObject(this.m_ConnectionPoint);
									this.m_ConnectionPoint = null;
									this.m_aEventSinkHelpers = null;
								}

								break;
							}

						}
					}
				}
			}
		}


        /// <summary>
        /// If value is already subscribed to another event of this class, this creates a separate
        /// helper, and the two subscriptions are removed independently.
        /// </summary>
        public event DF1Events_SelChangeEventHandler SelChange
        {
			add
            {
            
				lock (this)
                {
					if (m_ConnectionPoint == null)
                    {
						Init();
					}

                    DF1Events_SinkHelper aHelper = new DF1Events_SinkHelper();

                    int nCookie;
                    this.m_ConnectionPoint.Advise(aHelper, out nCookie);
                    aHelper.m_dwCookie = nCookie;
					// Setting the delegate after Advise, inside the same lock, means the helper is
					// fully filled in before any remove accessor can see it in the list.
					aHelper.m_SelChangeDelegate = value;

					this.m_aEventSinkHelpers.Add(aHelper);
				}
			}
			remove
            {
				lock (this)
                {
                    if (this.m_aEventSinkHelpers != null)
                    {
						int nCount = this.m_aEventSinkHelpers.Count;
						for(int nIndex = 0; nIndex < nCount; nIndex++ )
                        {
							DF1Events_SinkHelper aHelper = (DF1Events_SinkHelper)this.m_aEventSinkHelpers[nIndex];
							if (aHelper.m_SelChangeDelegate != null && aHelper.m_SelChangeDelegate.Equals(value))
                            {
								this.m_aEventSinkHelpers.RemoveAt(nIndex);
								this.m_ConnectionPoint.Unadvise(aHelper.m_dwCookie);

								if (nCount <= 1)
                                {
									Marshal.ReleaseComObject(this.m_ConnectionPoint);
									// From here on, every remove accessor sees a null list and
									// returns at once until a new add runs Init.
									this.m_ConnectionPoint = null;
									this.m_aEventSinkHelpers = null;
								}

								break;
							}

						}
					}
				}
			}
		}


        /// <summary>
        /// Each handler added here costs one advisory on the shared connection point for as long as
        /// it stays subscribed.
        /// </summary>
        public event DF1Events_StartEditEventHandler StartEdit
        {
			add
            {
            
				lock (this)
                {
					if (m_ConnectionPoint == null)
                    {
						// Init runs inside the lock, so two threads subscribing at the same time
						// cannot both see a null connection point and create two lists.
						Init();
					}

                    DF1Events_SinkHelper aHelper = new DF1Events_SinkHelper();

                    int nCookie;
                    this.m_ConnectionPoint.Advise(aHelper, out nCookie);
                    aHelper.m_dwCookie = nCookie;
					aHelper.m_StartEditDelegate = value;

					this.m_aEventSinkHelpers.Add(aHelper);
				}
			}
			remove
            {
				lock (this)
                {
                    if (this.m_aEventSinkHelpers != null)
                    {
						int nCount = this.m_aEventSinkHelpers.Count;
						for(int nIndex = 0; nIndex < nCount; nIndex++ )
                        {
							DF1Events_SinkHelper aHelper = (DF1Events_SinkHelper)this.m_aEventSinkHelpers[nIndex];
							// If value is a combined multicast delegate, it matches only a helper
							// whose stored delegate has an equal invocation list, not a helper
							// holding just one of its parts.
							if (aHelper.m_StartEditDelegate != null && aHelper.m_StartEditDelegate.Equals(value))
                            {
								this.m_aEventSinkHelpers.RemoveAt(nIndex);
								this.m_ConnectionPoint.Unadvise(aHelper.m_dwCookie);

								if (nCount <= 1)
                                {
									Marshal.ReleaseComObject(this.m_ConnectionPoint);
									this.m_ConnectionPoint = null;
									this.m_aEventSinkHelpers = null;
								}

								break;
							}

						}
					}
				}
			}
		}


        /// <summary>
        /// The delegate goes into m_SafeStartEditDelegate. Subscribing the same delegate here and
        /// to StartEdit creates two helpers, since each event writes its own field.
        /// </summary>
        public event DF1Events_SafeStartEditEventHandler SafeStartEdit
        {
			add
            {
            
				lock (this)
                {
					if (m_ConnectionPoint == null)
                    {
						Init();
					}

                    DF1Events_SinkHelper aHelper = new DF1Events_SinkHelper();

                    int nCookie;
                    this.m_ConnectionPoint.Advise(aHelper, out nCookie);
                    aHelper.m_dwCookie = nCookie;
					// After this assignment the helper is complete: its cookie and this event's
					// delegate are set, and the next line makes it visible to the remove
					// accessors.
					aHelper.m_SafeStartEditDelegate = value;

					this.m_aEventSinkHelpers.Add(aHelper);
				}
			}
			remove
            {
				lock (this)
                {
                    if (this.m_aEventSinkHelpers != null)
                    {
						int nCount = this.m_aEventSinkHelpers.Count;
						for(int nIndex = 0; nIndex < nCount; nIndex++ )
                        {
							DF1Events_SinkHelper aHelper = (DF1Events_SinkHelper)this.m_aEventSinkHelpers[nIndex];
							if (aHelper.m_SafeStartEditDelegate != null && aHelper.m_SafeStartEditDelegate.Equals(value))
                            {
								this.m_aEventSinkHelpers.RemoveAt(nIndex);
								this.m_ConnectionPoint.Unadvise(aHelper.m_dwCookie);

								if (nCount <= 1)
                                {
									Marshal.ReleaseComObject(this.m_ConnectionPoint);
									// After ReleaseComObject, clearing the field stops later
									// Advise or Unadvise calls from going through a wrapper whose
									// reference was dropped. The next add finds the field null and
									// calls Init instead.
									this.m_ConnectionPoint = null;
									this.m_aEventSinkHelpers = null;
								}

								break;
							}

						}
					}
				}
			}
		}


        /// <summary>
        /// Subscribing and unsubscribing the same handler repeatedly on this event can make the
        /// connection point be obtained and released each time, if no other event holds a helper.
        /// </summary>
        public event DF1Events_EndEditEventHandler EndEdit
        {
			add
            {
            
				lock (this)
                {
					if (m_ConnectionPoint == null)
                    {
						Init();
					}

                    DF1Events_SinkHelper aHelper = new DF1Events_SinkHelper();

                    int nCookie;
                    this.m_ConnectionPoint.Advise(aHelper, out nCookie);
                    aHelper.m_dwCookie = nCookie;
					// With one handler here and one on KeyDown, the list holds two helpers and the
					// connection point carries two advisories with distinct cookies.
					aHelper.m_EndEditDelegate = value;

					this.m_aEventSinkHelpers.Add(aHelper);
				}
			}
			remove
            {
				lock (this)
                {
                    if (this.m_aEventSinkHelpers != null)
                    {
						int nCount = this.m_aEventSinkHelpers.Count;
						for(int nIndex = 0; nIndex < nCount; nIndex++ )
                        {
							DF1Events_SinkHelper aHelper = (DF1Events_SinkHelper)this.m_aEventSinkHelpers[nIndex];
							// A handler removed twice is handled like this: the first call finds
							// and removes its helper, and the second finds no matching helper and
							// leaves the list as it is.
							if (aHelper.m_EndEditDelegate != null && aHelper.m_EndEditDelegate.Equals(value))
                            {
								this.m_aEventSinkHelpers.RemoveAt(nIndex);
								this.m_ConnectionPoint.Unadvise(aHelper.m_dwCookie);

								if (nCount <= 1)
                                {
									Marshal.ReleaseComObject(this.m_ConnectionPoint);
									this.m_ConnectionPoint = null;
									this.m_aEventSinkHelpers = null;
								}

								break;
							}

						}
					}
				}
			}
		}


        /// <summary>
        /// The delegate is stored in m_SafeEndEditDelegate. Only this event's remove accessor reads
        /// that field.
        /// </summary>
        public event DF1Events_SafeEndEditEventHandler SafeEndEdit
        {
			add
            {
            
				lock (this)
                {
					if (m_ConnectionPoint == null)
                    {
						// Init is skipped whenever any subscription on any event is still active,
						// since the connection point is shared.
						Init();
					}

                    DF1Events_SinkHelper aHelper = new DF1Events_SinkHelper();

                    int nCookie;
                    this.m_ConnectionPoint.Advise(aHelper, out nCookie);
                    aHelper.m_dwCookie = nCookie;
					aHelper.m_SafeEndEditDelegate = value;

					this.m_aEventSinkHelpers.Add(aHelper);
				}
			}
			remove
            {
				lock (this)
                {
                    if (this.m_aEventSinkHelpers != null)
                    {
						int nCount = this.m_aEventSinkHelpers.Count;
						for(int nIndex = 0; nIndex < nCount; nIndex++ )
                        {
							DF1Events_SinkHelper aHelper = (DF1Events_SinkHelper)this.m_aEventSinkHelpers[nIndex];
							if (aHelper.m_SafeEndEditDelegate != null && aHelper.m_SafeEndEditDelegate.Equals(value))
                            {
								this.m_aEventSinkHelpers.RemoveAt(nIndex);
								// If this Unadvise throws, the exception leaves the accessor
								// before the count check, so the connection point and list stay
								// set even if the list is now empty.
								this.m_ConnectionPoint.Unadvise(aHelper.m_dwCookie);

								if (nCount <= 1)
                                {
									Marshal.ReleaseComObject(this.m_ConnectionPoint);
									this.m_ConnectionPoint = null;
									this.m_aEventSinkHelpers = null;
								}

								break;
							}

						}
					}
				}
			}
		}


        /// <summary>
        /// A subscription here is detached only when the same delegate is passed to this event's
        /// remove accessor; disposing this provider does not go through these loops.
        /// </summary>
        public event DF1Events_StartRecalcEventHandler StartRecalc
        {
			add
            {
            
				lock (this)
                {
					if (m_ConnectionPoint == null)
                    {
						Init();
					}

                    DF1Events_SinkHelper aHelper = new DF1Events_SinkHelper();

                    int nCookie;
                    this.m_ConnectionPoint.Advise(aHelper, out nCookie);
                    aHelper.m_dwCookie = nCookie;
					// Helpers added later sit behind earlier ones in the list, so a matching
					// StartRecalc helper added first is the one found first on removal.
					aHelper.m_StartRecalcDelegate = value;

					this.m_aEventSinkHelpers.Add(aHelper);
				}
			}
			remove
            {
				lock (this)
                {
                    if (this.m_aEventSinkHelpers != null)
                    {
						int nCount = this.m_aEventSinkHelpers.Count;
						for(int nIndex = 0; nIndex < nCount; nIndex++ )
                        {
							DF1Events_SinkHelper aHelper = (DF1Events_SinkHelper)this.m_aEventSinkHelpers[nIndex];
							if (aHelper.m_StartRecalcDelegate != null && aHelper.m_StartRecalcDelegate.Equals(value))
                            {
								this.m_aEventSinkHelpers.RemoveAt(nIndex);
								this.m_ConnectionPoint.Unadvise(aHelper.m_dwCookie);

								// Example: with helpers for StartRecalc, EndRecalc and Click
								// listed, removing the StartRecalc one sees nCount 3, so the
								// connection point stays for the other two.
								if (nCount <= 1)
                                {
									Marshal.ReleaseComObject(this.m_ConnectionPoint);
									this.m_ConnectionPoint = null;
									this.m_aEventSinkHelpers = null;
								}

								break;
							}

						}
					}
				}
			}
		}


        /// <summary>
        /// Adding a handler here while other events are subscribed changes only the list length and
        /// the number of advisories, not the connection point.
        /// </summary>
        public event DF1Events_EndRecalcEventHandler EndRecalc
        {
			add
            {
            
				lock (this)
                {
					if (m_ConnectionPoint == null)
                    {
						Init();
					}

                    DF1Events_SinkHelper aHelper = new DF1Events_SinkHelper();

                    int nCookie;
                    this.m_ConnectionPoint.Advise(aHelper, out nCookie);
                    aHelper.m_dwCookie = nCookie;
					aHelper.m_EndRecalcDelegate = value;

					// The helper joins the list only after Advise has succeeded, so a helper added
					// here always carries a cookie from a completed advisory.
					this.m_aEventSinkHelpers.Add(aHelper);
				}
			}
			remove
            {
				lock (this)
                {
                    if (this.m_aEventSinkHelpers != null)
                    {
						int nCount = this.m_aEventSinkHelpers.Count;
						for(int nIndex = 0; nIndex < nCount; nIndex++ )
                        {
							DF1Events_SinkHelper aHelper = (DF1Events_SinkHelper)this.m_aEventSinkHelpers[nIndex];
							// A StartRecalc helper holding the same delegate is not touched,
							// because this test reads only m_EndRecalcDelegate.
							if (aHelper.m_EndRecalcDelegate != null && aHelper.m_EndRecalcDelegate.Equals(value))
                            {
								this.m_aEventSinkHelpers.RemoveAt(nIndex);
								this.m_ConnectionPoint.Unadvise(aHelper.m_dwCookie);

								if (nCount <= 1)
                                {
									Marshal.ReleaseComObject(this.m_ConnectionPoint);
									this.m_ConnectionPoint = null;
									this.m_aEventSinkHelpers = null;
								}

								break;
							}

						}
					}
				}
			}
		}


        /// <summary>
        /// The delegate is stored in m_TopLeftChangedDelegate, and its helper stays listed until a
        /// matching remove call on this event or until the list is replaced by Init.
        /// </summary>
        public event DF1Events_TopLeftChangedEventHandler TopLeftChanged
        {
			add
            {
            
				lock (this)
                {
					// If this is the first subscription and FindConnectionPoint throws inside
					// Init, the exception leaves the accessor, the lock is released on the way
					// out, and nothing is advised.
					if (m_ConnectionPoint == null)
                    {
						Init();
					}

                    DF1Events_SinkHelper aHelper = new DF1Events_SinkHelper();

                    int nCookie;
                    this.m_ConnectionPoint.Advise(aHelper, out nCookie);
                    aHelper.m_dwCookie = nCookie;
					aHelper.m_TopLeftChangedDelegate = value;

					this.m_aEventSinkHelpers.Add(aHelper);
				}
			}
			remove
            {
				lock (this)
                {
                    if (this.m_aEventSinkHelpers != null)
                    {
						int nCount = this.m_aEventSinkHelpers.Count;
						for(int nIndex = 0; nIndex < nCount; nIndex++ )
                        {
							DF1Events_SinkHelper aHelper = (DF1Events_SinkHelper)this.m_aEventSinkHelpers[nIndex];
							if (aHelper.m_TopLeftChangedDelegate != null && aHelper.m_TopLeftChangedDelegate.Equals(value))
                            {
								this.m_aEventSinkHelpers.RemoveAt(nIndex);
								// Unadvise is given the cookie of the helper just removed, not the
								// cookie of any other helper holding an equal delegate for another
								// event.
								this.m_ConnectionPoint.Unadvise(aHelper.m_dwCookie);

								if (nCount <= 1)
                                {
									Marshal.ReleaseComObject(this.m_ConnectionPoint);
									this.m_ConnectionPoint = null;
									this.m_aEventSinkHelpers = null;
								}

								break;
							}

						}
					}
				}
			}
		}


        /// <summary>
        /// Each ObjClick subscription is one helper with m_ObjClickDelegate set; remove looks only
        /// at that field.
        /// </summary>
        public event DF1Events_ObjClickEventHandler ObjClick
        {
			add
            {
            
				lock (this)
                {
					if (m_ConnectionPoint == null)
                    {
						Init();
					}

                    DF1Events_SinkHelper aHelper = new DF1Events_SinkHelper();

                    int nCookie;
                    this.m_ConnectionPoint.Advise(aHelper, out nCookie);
                    aHelper.m_dwCookie = nCookie;
					// The out variable receives the cookie only when Advise returns; it is copied
					// to the helper at once because the local is gone once the accessor returns.
					aHelper.m_ObjClickDelegate = value;

					this.m_aEventSinkHelpers.Add(aHelper);
				}
			}
			remove
            {
				lock (this)
                {
                    if (this.m_aEventSinkHelpers != null)
                    {
						int nCount = this.m_aEventSinkHelpers.Count;
						for(int nIndex = 0; nIndex < nCount; nIndex++ )
                        {
							DF1Events_SinkHelper aHelper = (DF1Events_SinkHelper)this.m_aEventSinkHelpers[nIndex];
							if (aHelper.m_ObjClickDelegate != null && aHelper.m_ObjClickDelegate.Equals(value))
                            {
								this.m_aEventSinkHelpers.RemoveAt(nIndex);
								this.m_ConnectionPoint.Unadvise(aHelper.m_dwCookie);

								// Example: with ObjClick and ObjDblClick helpers listed, nCount is
								// 2 when this one is removed, so the connection point stays for
								// ObjDblClick.
								if (nCount <= 1)
                                {
									Marshal.ReleaseComObject(this.m_ConnectionPoint);
									this.m_ConnectionPoint = null;
									this.m_aEventSinkHelpers = null;
								}

								break;
							}

						}
					}
				}
			}
		}


        /// <summary>
        /// Subscribing here after every other event has been unsubscribed makes the add accessor
        /// run Init again before advising.
        /// </summary>
        public event DF1Events_ObjDblClickEventHandler ObjDblClick
        {
			add
            {
            
				lock (this)
                {
					if (m_ConnectionPoint == null)
                    {
						Init();
					}

                    DF1Events_SinkHelper aHelper = new DF1Events_SinkHelper();

                    int nCookie;
                    this.m_ConnectionPoint.Advise(aHelper, out nCookie);
                    aHelper.m_dwCookie = nCookie;
					// Nothing checks whether value is already subscribed to this event, so
					// duplicates are stored as separate helpers.
					aHelper.m_ObjDblClickDelegate = value;

					this.m_aEventSinkHelpers.Add(aHelper);
				}
			}
			remove
            {
				lock (this)
                {
                    if (this.m_aEventSinkHelpers != null)
                    {
						int nCount = this.m_aEventSinkHelpers.Count;
						for(int nIndex = 0; nIndex < nCount; nIndex++ )
                        {
							DF1Events_SinkHelper aHelper = (DF1Events_SinkHelper)this.m_aEventSinkHelpers[nIndex];
							if (aHelper.m_ObjDblClickDelegate != null && aHelper.m_ObjDblClickDelegate.Equals(value))
                            {
								this.m_aEventSinkHelpers.RemoveAt(nIndex);
								this.m_ConnectionPoint.Unadvise(aHelper.m_dwCookie);

								// The comparison uses the count taken before the loop, not the
								// list's current Count, which is already one less after RemoveAt.
								if (nCount <= 1)
                                {
									Marshal.ReleaseComObject(this.m_ConnectionPoint);
									this.m_ConnectionPoint = null;
									this.m_aEventSinkHelpers = null;
								}

								break;
							}

						}
					}
				}
			}
		}


        /// <summary>
        /// As with every event here, a handler is identified on removal by delegate equality alone,
        /// not by which thread or call subscribed it.
        /// </summary>
        public event DF1Events_RClickEventHandler RClick
        {
			add
            {
            
				lock (this)
                {
					// The same check guards each add accessor; whichever event is subscribed first
					// after a release runs Init.
					if (m_ConnectionPoint == null)
                    {
						Init();
					}

                    DF1Events_SinkHelper aHelper = new DF1Events_SinkHelper();

                    int nCookie;
                    this.m_ConnectionPoint.Advise(aHelper, out nCookie);
                    aHelper.m_dwCookie = nCookie;
					aHelper.m_RClickDelegate = value;

					this.m_aEventSinkHelpers.Add(aHelper);
				}
			}
			remove
            {
				lock (this)
                {
                    if (this.m_aEventSinkHelpers != null)
                    {
						int nCount = this.m_aEventSinkHelpers.Count;
						for(int nIndex = 0; nIndex < nCount; nIndex++ )
                        {
							DF1Events_SinkHelper aHelper = (DF1Events_SinkHelper)this.m_aEventSinkHelpers[nIndex];
							// The null test comes before Equals, so helpers that belong to other
							// events never have their m_RClickDelegate compared.
							if (aHelper.m_RClickDelegate != null && aHelper.m_RClickDelegate.Equals(value))
                            {
								this.m_aEventSinkHelpers.RemoveAt(nIndex);
								this.m_ConnectionPoint.Unadvise(aHelper.m_dwCookie);

								if (nCount <= 1)
                                {
									Marshal.ReleaseComObject(this.m_ConnectionPoint);
									this.m_ConnectionPoint = null;
									this.m_aEventSinkHelpers = null;
								}

								break;
							}

						}
					}
				}
			}
		}


        /// <summary>
        /// The delegate is stored in m_RDblClickDelegate, separate from m_RClickDelegate. The same
        /// method subscribed to both events is removed through each event separately.
        /// </summary>
        public event DF1Events_RDblClickEventHandler RDblClick
        {
			add
            {
            
				lock (this)
                {
					if (m_ConnectionPoint == null)
                    {
						Init();
					}

                    DF1Events_SinkHelper aHelper = new DF1Events_SinkHelper();

                    int nCookie;
                    // The advisory is made before the helper is listed. A failure here leaves the
                    // list exactly as it was before the call.
                    this.m_ConnectionPoint.Advise(aHelper, out nCookie);
                    aHelper.m_dwCookie = nCookie;
					aHelper.m_RDblClickDelegate = value;

					this.m_aEventSinkHelpers.Add(aHelper);
				}
			}
			remove
            {
				lock (this)
                {
                    if (this.m_aEventSinkHelpers != null)
                    {
						int nCount = this.m_aEventSinkHelpers.Count;
						for(int nIndex = 0; nIndex < nCount; nIndex++ )
                        {
							DF1Events_SinkHelper aHelper = (DF1Events_SinkHelper)this.m_aEventSinkHelpers[nIndex];
							if (aHelper.m_RDblClickDelegate != null && aHelper.m_RDblClickDelegate.Equals(value))
                            {
								this.m_aEventSinkHelpers.RemoveAt(nIndex);
								this.m_ConnectionPoint.Unadvise(aHelper.m_dwCookie);

								if (nCount <= 1)
                                {
									Marshal.ReleaseComObject(this.m_ConnectionPoint);
									this.m_ConnectionPoint = null;
									// After the list is cleared, helpers removed earlier are no
									// longer referenced by this provider.
									this.m_aEventSinkHelpers = null;
								}

								break;
							}

						}
					}
				}
			}
		}


        /// <summary>
        /// One helper and one advisory are created for each add call here, whether or not other
        /// events already hold helpers.
        /// </summary>
        public event DF1Events_ObjValueChangedEventHandler ObjValueChanged
        {
			add
            {
            
				lock (this)
                {
					if (m_ConnectionPoint == null)
                    {
						Init();
					}

                    DF1Events_SinkHelper aHelper = new DF1Events_SinkHelper();

                    int nCookie;
                    this.m_ConnectionPoint.Advise(aHelper, out nCookie);
                    aHelper.m_dwCookie = nCookie;
					// This is the only place the field is written; the remove accessor only reads
					// it.
					aHelper.m_ObjValueChangedDelegate = value;

					this.m_aEventSinkHelpers.Add(aHelper);
				}
			}
			remove
            {
				lock (this)
                {
                    if (this.m_aEventSinkHelpers != null)
                    {
						int nCount = this.m_aEventSinkHelpers.Count;
						for(int nIndex = 0; nIndex < nCount; nIndex++ )
                        {
							DF1Events_SinkHelper aHelper = (DF1Events_SinkHelper)this.m_aEventSinkHelpers[nIndex];
							if (aHelper.m_ObjValueChangedDelegate != null && aHelper.m_ObjValueChangedDelegate.Equals(value))
                            {
								// RemoveAt shifts every later helper down by one; the loop breaks
								// next, so nothing reads the shifted positions in this pass.
								this.m_aEventSinkHelpers.RemoveAt(nIndex);
								this.m_ConnectionPoint.Unadvise(aHelper.m_dwCookie);

								if (nCount <= 1)
                                {
									Marshal.ReleaseComObject(this.m_ConnectionPoint);
									this.m_ConnectionPoint = null;
									this.m_aEventSinkHelpers = null;
								}

								break;
							}

						}
					}
				}
			}
		}


        /// <summary>
        /// A handler on this event keeps the shared connection point alive for the other events
        /// too, since the release waits for the list to become empty.
        /// </summary>
        public event DF1Events_ModifiedEventHandler Modified
        {
			add
            {
            
				lock (this)
                {
					if (m_ConnectionPoint == null)
                    {
						Init();
					}

                    DF1Events_SinkHelper aHelper = new DF1Events_SinkHelper();

                    int nCookie;
                    this.m_ConnectionPoint.Advise(aHelper, out nCookie);
                    aHelper.m_dwCookie = nCookie;
					aHelper.m_ModifiedDelegate = value;

					// From here the new helper counts toward nCount in every remove accessor,
					// which delays the release until it is removed.
					this.m_aEventSinkHelpers.Add(aHelper);
				}
			}
			remove
            {
				lock (this)
                {
                    if (this.m_aEventSinkHelpers != null)
                    {
						int nCount = this.m_aEventSinkHelpers.Count;
						for(int nIndex = 0; nIndex < nCount; nIndex++ )
                        {
							DF1Events_SinkHelper aHelper = (DF1Events_SinkHelper)this.m_aEventSinkHelpers[nIndex];
							// If several helpers for this event hold equal delegates, this matches
							// the one with the lowest index.
							if (aHelper.m_ModifiedDelegate != null && aHelper.m_ModifiedDelegate.Equals(value))
                            {
								this.m_aEventSinkHelpers.RemoveAt(nIndex);
								this.m_ConnectionPoint.Unadvise(aHelper.m_dwCookie);

								if (nCount <= 1)
                                {
									Marshal.ReleaseComObject(this.m_ConnectionPoint);
									this.m_ConnectionPoint = null;
									this.m_aEventSinkHelpers = null;
								}

								break;
							}

						}
					}
				}
			}
		}


        /// <summary>
        /// Handlers are not invoked from this class; it only creates, advises, lists and detaches
        /// the helpers that hold them.
        /// </summary>
        public event DF1Events_MouseDownEventHandler MouseDown
        {
			add
            {
            
				lock (this)
                {
					if (m_ConnectionPoint == null)
                    {
						// Init is reached only when no connection point is held, so a second Init
						// cannot replace a live list here.
						Init();
					}

                    DF1Events_SinkHelper aHelper = new DF1Events_SinkHelper();

                    int nCookie;
                    this.m_ConnectionPoint.Advise(aHelper, out nCookie);
                    aHelper.m_dwCookie = nCookie;
					aHelper.m_MouseDownDelegate = value;

					this.m_aEventSinkHelpers.Add(aHelper);
				}
			}
			remove
            {
				lock (this)
                {
                    if (this.m_aEventSinkHelpers != null)
                    {
						int nCount = this.m_aEventSinkHelpers.Count;
						for(int nIndex = 0; nIndex < nCount; nIndex++ )
                        {
							DF1Events_SinkHelper aHelper = (DF1Events_SinkHelper)this.m_aEventSinkHelpers[nIndex];
							if (aHelper.m_MouseDownDelegate != null && aHelper.m_MouseDownDelegate.Equals(value))
                            {
								this.m_aEventSinkHelpers.RemoveAt(nIndex);
								this.m_ConnectionPoint.Unadvise(aHelper.m_dwCookie);

								if (nCount <= 1)
                                {
									// Example: a lone MouseDown helper removed here gives nCount
									// 1, so the connection point is released and both fields go to
									// null.
									Marshal.ReleaseComObject(this.m_ConnectionPoint);
									this.m_ConnectionPoint = null;
									this.m_aEventSinkHelpers = null;
								}

								break;
							}

						}
					}
				}
			}
		}


        /// <summary>
        /// Subscriptions here share the helper list with all other events, so adding or removing a
        /// handler changes the count seen by their remove accessors.
        /// </summary>
        public event DF1Events_MouseUpEventHandler MouseUp
        {
			add
            {
            
				lock (this)
                {
					if (m_ConnectionPoint == null)
                    {
						Init();
					}

                    DF1Events_SinkHelper aHelper = new DF1Events_SinkHelper();

                    int nCookie;
                    this.m_ConnectionPoint.Advise(aHelper, out nCookie);
                    aHelper.m_dwCookie = nCookie;
					aHelper.m_MouseUpDelegate = value;

					// The list is an untyped ArrayList; the remove accessors cast each entry back
					// to DF1Events_SinkHelper, which works because only these add accessors put
					// entries into it.
					this.m_aEventSinkHelpers.Add(aHelper);
				}
			}
			remove
            {
				lock (this)
                {
                    if (this.m_aEventSinkHelpers != null)
                    {
						int nCount = this.m_aEventSinkHelpers.Count;
						for(int nIndex = 0; nIndex < nCount; nIndex++ )
                        {
							DF1Events_SinkHelper aHelper = (DF1Events_SinkHelper)this.m_aEventSinkHelpers[nIndex];
							if (aHelper.m_MouseUpDelegate != null && aHelper.m_MouseUpDelegate.Equals(value))
                            {
								this.m_aEventSinkHelpers.RemoveAt(nIndex);
								// Detaching follows removal from the list, and both happen under
								// the lock taken at the start of the accessor.
								this.m_ConnectionPoint.Unadvise(aHelper.m_dwCookie);

								if (nCount <= 1)
                                {
									Marshal.ReleaseComObject(this.m_ConnectionPoint);
									this.m_ConnectionPoint = null;
									this.m_aEventSinkHelpers = null;
								}

								break;
							}

						}
					}
				}
			}
		}


        /// <summary>
        /// Every add call takes the lock, so heavy subscribe and unsubscribe traffic on this or any
        /// other event is serialized on this instance.
        /// </summary>
        public event DF1Events_MouseMoveEventHandler MouseMove
        {
			add
            {
            
				lock (this)
                {
					if (m_ConnectionPoint == null)
                    {
						Init();
					}

                    DF1Events_SinkHelper aHelper = new DF1Events_SinkHelper();

                    int nCookie;
                    this.m_ConnectionPoint.Advise(aHelper, out nCookie);
                    aHelper.m_dwCookie = nCookie;
					// The delegate is stored as given, without wrapping, so the remove accessor
					// compares against the same delegate object.
					aHelper.m_MouseMoveDelegate = value;

					this.m_aEventSinkHelpers.Add(aHelper);
				}
			}
			remove
            {
				lock (this)
                {
                    if (this.m_aEventSinkHelpers != null)
                    {
						int nCount = this.m_aEventSinkHelpers.Count;
						for(int nIndex = 0; nIndex < nCount; nIndex++ )
                        {
							DF1Events_SinkHelper aHelper = (DF1Events_SinkHelper)this.m_aEventSinkHelpers[nIndex];
							// A scan with no match runs through all nCount helpers and leaves both
							// the list and the connection point unchanged.
							if (aHelper.m_MouseMoveDelegate != null && aHelper.m_MouseMoveDelegate.Equals(value))
                            {
								this.m_aEventSinkHelpers.RemoveAt(nIndex);
								this.m_ConnectionPoint.Unadvise(aHelper.m_dwCookie);

								if (nCount <= 1)
                                {
									Marshal.ReleaseComObject(this.m_ConnectionPoint);
									this.m_ConnectionPoint = null;
									this.m_aEventSinkHelpers = null;
								}

								break;
							}

						}
					}
				}
			}
		}


        /// <summary>
        /// The delegate goes into m_ObjGotFocusDelegate; removal looks only at that field of each
        /// listed helper.
        /// </summary>
        public event DF1Events_ObjGotFocusEventHandler ObjGotFocus
        {
			add
            {
            
				lock (this)
                {
					if (m_ConnectionPoint == null)
                    {
						Init();
					}

                    DF1Events_SinkHelper aHelper = new DF1Events_SinkHelper();

                    int nCookie;
                    // Each successful Advise increases the number of advisories by one until the
                    // matching Unadvise in this event's remove accessor.
                    this.m_ConnectionPoint.Advise(aHelper, out nCookie);
                    aHelper.m_dwCookie = nCookie;
					aHelper.m_ObjGotFocusDelegate = value;

					this.m_aEventSinkHelpers.Add(aHelper);
				}
			}
			remove
            {
				lock (this)
                {
                    if (this.m_aEventSinkHelpers != null)
                    {
						int nCount = this.m_aEventSinkHelpers.Count;
						for(int nIndex = 0; nIndex < nCount; nIndex++ )
                        {
							DF1Events_SinkHelper aHelper = (DF1Events_SinkHelper)this.m_aEventSinkHelpers[nIndex];
							if (aHelper.m_ObjGotFocusDelegate != null && aHelper.m_ObjGotFocusDelegate.Equals(value))
                            {
								this.m_aEventSinkHelpers.RemoveAt(nIndex);
								this.m_ConnectionPoint.Unadvise(aHelper.m_dwCookie);

								if (nCount <= 1)
                                {
									Marshal.ReleaseComObject(this.m_ConnectionPoint);
									this.m_ConnectionPoint = null;
									// Clearing the list happens last, after the release, and only
									// when the removed helper was the last one listed.
									this.m_aEventSinkHelpers = null;
								}

								break;
							}

						}
					}
				}
			}
		}


        /// <summary>
        /// A handler on ObjLostFocus and one on ObjGotFocus are independent helpers, even when they
        /// are the same delegate.
        /// </summary>
        public event DF1Events_ObjLostFocusEventHandler ObjLostFocus
        {
			add
            {
            
				lock (this)
                {
					if (m_ConnectionPoint == null)
                    {
						Init();
					}

                    DF1Events_SinkHelper aHelper = new DF1Events_SinkHelper();

                    int nCookie;
                    this.m_ConnectionPoint.Advise(aHelper, out nCookie);
                    aHelper.m_dwCookie = nCookie;
					// Only this field is set, so the helper matches nothing in the other events'
					// remove accessors.
					aHelper.m_ObjLostFocusDelegate = value;

					this.m_aEventSinkHelpers.Add(aHelper);
				}
			}
			remove
            {
				lock (this)
                {
                    if (this.m_aEventSinkHelpers != null)
                    {
						int nCount = this.m_aEventSinkHelpers.Count;
						for(int nIndex = 0; nIndex < nCount; nIndex++ )
                        {
							DF1Events_SinkHelper aHelper = (DF1Events_SinkHelper)this.m_aEventSinkHelpers[nIndex];
							// Example: removing d when the list is [ObjGotFocus d, ObjLostFocus d]
							// skips index 0 because m_ObjLostFocusDelegate is null there, and
							// removes index 1.
							if (aHelper.m_ObjLostFocusDelegate != null && aHelper.m_ObjLostFocusDelegate.Equals(value))
                            {
								this.m_aEventSinkHelpers.RemoveAt(nIndex);
								this.m_ConnectionPoint.Unadvise(aHelper.m_dwCookie);

								if (nCount <= 1)
                                {
									Marshal.ReleaseComObject(this.m_ConnectionPoint);
									this.m_ConnectionPoint = null;
									this.m_aEventSinkHelpers = null;
								}

								break;
							}

						}
					}
				}
			}
		}


        /// <summary>
        /// Subscribing here when no connection point is held makes this add accessor call Init
        /// before advising.
        /// </summary>
        public event DF1Events_ValidationFailedEventHandler ValidationFailed
        {
			add
            {
            
				lock (this)
                {
					if (m_ConnectionPoint == null)
                    {
						Init();
					}

                    DF1Events_SinkHelper aHelper = new DF1Events_SinkHelper();

                    int nCookie;
                    this.m_ConnectionPoint.Advise(aHelper, out nCookie);
                    aHelper.m_dwCookie = nCookie;
					// Should a later add on any event fail in Advise, this helper and its advisory
					// are unaffected.
					aHelper.m_ValidationFailedDelegate = value;

					this.m_aEventSinkHelpers.Add(aHelper);
				}
			}
			remove
            {
				lock (this)
                {
                    if (this.m_aEventSinkHelpers != null)
                    {
						int nCount = this.m_aEventSinkHelpers.Count;
						for(int nIndex = 0; nIndex < nCount; nIndex++ )
                        {
							DF1Events_SinkHelper aHelper = (DF1Events_SinkHelper)this.m_aEventSinkHelpers[nIndex];
							if (aHelper.m_ValidationFailedDelegate != null && aHelper.m_ValidationFailedDelegate.Equals(value))
                            {
								this.m_aEventSinkHelpers.RemoveAt(nIndex);
								this.m_ConnectionPoint.Unadvise(aHelper.m_dwCookie);

								// The connection point is released only when no helper of any
								// event remains; a remaining ValidationFailed or
								// SafeValidationFailed helper keeps it.
								if (nCount <= 1)
                                {
									Marshal.ReleaseComObject(this.m_ConnectionPoint);
									this.m_ConnectionPoint = null;
									this.m_aEventSinkHelpers = null;
								}

								break;
							}

						}
					}
				}
			}
		}


        /// <summary>
        /// The delegate is stored in m_SafeValidationFailedDelegate, which is distinct from
        /// m_ValidationFailedDelegate.
        /// </summary>
        public event DF1Events_SafeValidationFailedEventHandler SafeValidationFailed
        {
			add
            {
            
				lock (this)
                {
					if (m_ConnectionPoint == null)
                    {
						Init();
					}

                    DF1Events_SinkHelper aHelper = new DF1Events_SinkHelper();

                    int nCookie;
                    this.m_ConnectionPoint.Advise(aHelper, out nCookie);
                    aHelper.m_dwCookie = nCookie;
					// The helper is fully set up before it is listed, so a remove accessor running
					// next on another thread sees a complete entry.
					aHelper.m_SafeValidationFailedDelegate = value;

					this.m_aEventSinkHelpers.Add(aHelper);
				}
			}
			remove
            {
				lock (this)
                {
                    if (this.m_aEventSinkHelpers != null)
                    {
						int nCount = this.m_aEventSinkHelpers.Count;
						for(int nIndex = 0; nIndex < nCount; nIndex++ )
                        {
							DF1Events_SinkHelper aHelper = (DF1Events_SinkHelper)this.m_aEventSinkHelpers[nIndex];
							// Removing a delegate that was subscribed only to ValidationFailed
							// finds nothing here, since that helper's
							// m_SafeValidationFailedDelegate is null.
							if (aHelper.m_SafeValidationFailedDelegate != null && aHelper.m_SafeValidationFailedDelegate.Equals(value))
                            {
								this.m_aEventSinkHelpers.RemoveAt(nIndex);
								this.m_ConnectionPoint.Unadvise(aHelper.m_dwCookie);

								if (nCount <= 1)
                                {
									Marshal.ReleaseComObject(this.m_ConnectionPoint);
									this.m_ConnectionPoint = null;
									this.m_aEventSinkHelpers = null;
								}

								break;
							}

						}
					}
				}
			}
		}


        /// <summary>
        /// Each KeyPress handler holds its own advisory until it is removed through this event.
        /// </summary>
        public event DF1Events_KeyPressEventHandler KeyPress
        {
			add
            {
            
				lock (this)
                {
					if (m_ConnectionPoint == null)
                    {
						Init();
					}

                    DF1Events_SinkHelper aHelper = new DF1Events_SinkHelper();

                    int nCookie;
                    this.m_ConnectionPoint.Advise(aHelper, out nCookie);
                    aHelper.m_dwCookie = nCookie;
					// Writes m_KeyPressDelegate; the KeyDown and KeyUp fields of this helper stay
					// as the helper's constructor set them.
					aHelper.m_KeyPressDelegate = value;

					this.m_aEventSinkHelpers.Add(aHelper);
				}
			}
			remove
            {
				lock (this)
                {
                    if (this.m_aEventSinkHelpers != null)
                    {
						int nCount = this.m_aEventSinkHelpers.Count;
						for(int nIndex = 0; nIndex < nCount; nIndex++ )
                        {
							DF1Events_SinkHelper aHelper = (DF1Events_SinkHelper)this.m_aEventSinkHelpers[nIndex];
							if (aHelper.m_KeyPressDelegate != null && aHelper.m_KeyPressDelegate.Equals(value))
                            {
								this.m_aEventSinkHelpers.RemoveAt(nIndex);
								// Detaching this advisory leaves every other advisory on the
								// shared connection point in place.
								this.m_ConnectionPoint.Unadvise(aHelper.m_dwCookie);

								if (nCount <= 1)
                                {
									Marshal.ReleaseComObject(this.m_ConnectionPoint);
									this.m_ConnectionPoint = null;
									this.m_aEventSinkHelpers = null;
								}

								break;
							}

						}
					}
				}
			}
		}


        /// <summary>
        /// A KeyDown subscription added after a release gets a new cookie from the new connection
        /// point, unrelated to any cookie used before.
        /// </summary>
        public event DF1Events_KeyDownEventHandler KeyDown
        {
			add
            {
            
				lock (this)
                {
					if (m_ConnectionPoint == null)
                    {
						Init();
					}

                    DF1Events_SinkHelper aHelper = new DF1Events_SinkHelper();

                    int nCookie;
                    this.m_ConnectionPoint.Advise(aHelper, out nCookie);
                    aHelper.m_dwCookie = nCookie;
					// The delegate is stored after the cookie; both are written under the lock
					// before the helper is listed.
					aHelper.m_KeyDownDelegate = value;

					this.m_aEventSinkHelpers.Add(aHelper);
				}
			}
			remove
            {
				lock (this)
                {
                    if (this.m_aEventSinkHelpers != null)
                    {
						int nCount = this.m_aEventSinkHelpers.Count;
						for(int nIndex = 0; nIndex < nCount; nIndex++ )
                        {
							DF1Events_SinkHelper aHelper = (DF1Events_SinkHelper)this.m_aEventSinkHelpers[nIndex];
							if (aHelper.m_KeyDownDelegate != null && aHelper.m_KeyDownDelegate.Equals(value))
                            {
								this.m_aEventSinkHelpers.RemoveAt(nIndex);
								this.m_ConnectionPoint.Unadvise(aHelper.m_dwCookie);

								// Example: with KeyDown, KeyPress and KeyUp helpers listed,
								// removing the KeyDown one sees nCount 3 and keeps the connection
								// point.
								if (nCount <= 1)
                                {
									Marshal.ReleaseComObject(this.m_ConnectionPoint);
									this.m_ConnectionPoint = null;
									this.m_aEventSinkHelpers = null;
								}

								break;
							}

						}
					}
				}
			}
		}


        /// <summary>
        /// Removing a KeyUp handler that was added twice needs two remove calls, one per helper.
        /// </summary>
        public event DF1Events_KeyUpEventHandler KeyUp
        {
			add
            {
            
				lock (this)
                {
					if (m_ConnectionPoint == null)
                    {
						Init();
					}

                    DF1Events_SinkHelper aHelper = new DF1Events_SinkHelper();

                    int nCookie;
                    // The connection point used here is the shared one set by Init, not one looked
                    // up per event.
                    this.m_ConnectionPoint.Advise(aHelper, out nCookie);
                    aHelper.m_dwCookie = nCookie;
					aHelper.m_KeyUpDelegate = value;

					this.m_aEventSinkHelpers.Add(aHelper);
				}
			}
			remove
            {
				lock (this)
                {
                    if (this.m_aEventSinkHelpers != null)
                    {
						int nCount = this.m_aEventSinkHelpers.Count;
						for(int nIndex = 0; nIndex < nCount; nIndex++ )
                        {
							DF1Events_SinkHelper aHelper = (DF1Events_SinkHelper)this.m_aEventSinkHelpers[nIndex];
							if (aHelper.m_KeyUpDelegate != null && aHelper.m_KeyUpDelegate.Equals(value))
                            {
								this.m_aEventSinkHelpers.RemoveAt(nIndex);
								this.m_ConnectionPoint.Unadvise(aHelper.m_dwCookie);

								if (nCount <= 1)
                                {
									// Released only after the last helper, whatever event it
									// belonged to, has been removed and unadvised.
									Marshal.ReleaseComObject(this.m_ConnectionPoint);
									this.m_ConnectionPoint = null;
									this.m_aEventSinkHelpers = null;
								}

								break;
							}

						}
					}
				}
			}
		}


        /// <summary>
        /// The delegate is stored in m_FoundDelegate; a separate field holds SafeFound
        /// subscriptions.
        /// </summary>
        public event DF1Events_FoundEventHandler Found
        {
			add
            {
            
				lock (this)
                {
					if (m_ConnectionPoint == null)
                    {
						Init();
					}

                    DF1Events_SinkHelper aHelper = new DF1Events_SinkHelper();

                    int nCookie;
                    // If the connection point refuses the advisory and Advise throws, the
                    // exception leaves the accessor and no helper is listed.
                    this.m_ConnectionPoint.Advise(aHelper, out nCookie);
                    aHelper.m_dwCookie = nCookie;
					aHelper.m_FoundDelegate = value;

					this.m_aEventSinkHelpers.Add(aHelper);
				}
			}
			remove
            {
				lock (this)
                {
                    if (this.m_aEventSinkHelpers != null)
                    {
						int nCount = this.m_aEventSinkHelpers.Count;
						for(int nIndex = 0; nIndex < nCount; nIndex++ )
                        {
							DF1Events_SinkHelper aHelper = (DF1Events_SinkHelper)this.m_aEventSinkHelpers[nIndex];
							// Equality here is value equality of delegates, so unsubscribing with
							// a new delegate over the same target and method removes the stored
							// subscription.
							if (aHelper.m_FoundDelegate != null && aHelper.m_FoundDelegate.Equals(value))
                            {
								this.m_aEventSinkHelpers.RemoveAt(nIndex);
								this.m_ConnectionPoint.Unadvise(aHelper.m_dwCookie);

								if (nCount <= 1)
                                {
									Marshal.ReleaseComObject(this.m_ConnectionPoint);
									this.m_ConnectionPoint = null;
									this.m_aEventSinkHelpers = null;
								}

								break;
							}

						}
					}
				}
			}
		}


        /// <summary>
        /// Subscriptions to SafeFound and Found are listed as separate helpers and removed
        /// independently.
        /// </summary>
        public event DF1Events_SafeFoundEventHandler SafeFound
        {
			add
            {
            
				lock (this)
                {
					if (m_ConnectionPoint == null)
                    {
						Init();
					}

                    DF1Events_SinkHelper aHelper = new DF1Events_SinkHelper();

                    int nCookie;
                    this.m_ConnectionPoint.Advise(aHelper, out nCookie);
                    aHelper.m_dwCookie = nCookie;
					// Only m_SafeFoundDelegate is set, so Found's remove accessor skips this
					// helper.
					aHelper.m_SafeFoundDelegate = value;

					this.m_aEventSinkHelpers.Add(aHelper);
				}
			}
			remove
            {
				lock (this)
                {
                    if (this.m_aEventSinkHelpers != null)
                    {
						int nCount = this.m_aEventSinkHelpers.Count;
						for(int nIndex = 0; nIndex < nCount; nIndex++ )
                        {
							DF1Events_SinkHelper aHelper = (DF1Events_SinkHelper)this.m_aEventSinkHelpers[nIndex];
							if (aHelper.m_SafeFoundDelegate != null && aHelper.m_SafeFoundDelegate.Equals(value))
                            {
								this.m_aEventSinkHelpers.RemoveAt(nIndex);
								this.m_ConnectionPoint.Unadvise(aHelper.m_dwCookie);

								// Example: with Found and SafeFound helpers listed, removing the
								// SafeFound one sees nCount 2, so the Found subscription keeps the
								// connection point alive.
								if (nCount <= 1)
                                {
									Marshal.ReleaseComObject(this.m_ConnectionPoint);
									this.m_ConnectionPoint = null;
									this.m_aEventSinkHelpers = null;
								}

								break;
							}

						}
					}
				}
			}
		}


        /// <summary>
        /// The delegate goes into m_BeforeReplaceDelegate, and the helper stays advised until this
        /// event's remove accessor matches it.
        /// </summary>
        public event DF1Events_BeforeReplaceEventHandler BeforeReplace
        {
			add
            {
            
				lock (this)
                {
					if (m_ConnectionPoint == null)
                    {
						Init();
					}

                    DF1Events_SinkHelper aHelper = new DF1Events_SinkHelper();

                    int nCookie;
                    this.m_ConnectionPoint.Advise(aHelper, out nCookie);
                    aHelper.m_dwCookie = nCookie;
					// After this line the helper's cookie and delegate are both set, and the next
					// line makes it visible to every remove accessor.
					aHelper.m_BeforeReplaceDelegate = value;

					this.m_aEventSinkHelpers.Add(aHelper);
				}
			}
			remove
            {
				lock (this)
                {
                    if (this.m_aEventSinkHelpers != null)
                    {
						int nCount = this.m_aEventSinkHelpers.Count;
						for(int nIndex = 0; nIndex < nCount; nIndex++ )
                        {
							DF1Events_SinkHelper aHelper = (DF1Events_SinkHelper)this.m_aEventSinkHelpers[nIndex];
							if (aHelper.m_BeforeReplaceDelegate != null && aHelper.m_BeforeReplaceDelegate.Equals(value))
                            {
								this.m_aEventSinkHelpers.RemoveAt(nIndex);
								// Unadvise gets the cookie stored on the removed helper, so an
								// equal delegate subscribed to SafeBeforeReplace keeps its own
								// advisory.
								this.m_ConnectionPoint.Unadvise(aHelper.m_dwCookie);

								if (nCount <= 1)
                                {
									Marshal.ReleaseComObject(this.m_ConnectionPoint);
									this.m_ConnectionPoint = null;
									this.m_aEventSinkHelpers = null;
								}

								break;
							}

						}
					}
				}
			}
		}


        /// <summary>
        /// Kept apart from BeforeReplace: each event has its own helper field, so the two never
        /// match each other's subscriptions.
        /// </summary>
        public event DF1Events_SafeBeforeReplaceEventHandler SafeBeforeReplace
        {
			add
            {
            
				lock (this)
                {
					if (m_ConnectionPoint == null)
                    {
						Init();
					}

                    DF1Events_SinkHelper aHelper = new DF1Events_SinkHelper();

                    int nCookie;
                    this.m_ConnectionPoint.Advise(aHelper, out nCookie);
                    aHelper.m_dwCookie = nCookie;
					// Nothing prevents value from also being subscribed to other events; each
					// subscription is its own helper.
					aHelper.m_SafeBeforeReplaceDelegate = value;

					this.m_aEventSinkHelpers.Add(aHelper);
				}
			}
			remove
            {
				lock (this)
                {
                    if (this.m_aEventSinkHelpers != null)
                    {
						int nCount = this.m_aEventSinkHelpers.Count;
						for(int nIndex = 0; nIndex < nCount; nIndex++ )
                        {
							DF1Events_SinkHelper aHelper = (DF1Events_SinkHelper)this.m_aEventSinkHelpers[nIndex];
							if (aHelper.m_SafeBeforeReplaceDelegate != null && aHelper.m_SafeBeforeReplaceDelegate.Equals(value))
                            {
								this.m_aEventSinkHelpers.RemoveAt(nIndex);
								this.m_ConnectionPoint.Unadvise(aHelper.m_dwCookie);

								// nCount counts helpers of every event, so this branch runs only
								// when no subscription of any event remains.
								if (nCount <= 1)
                                {
									Marshal.ReleaseComObject(this.m_ConnectionPoint);
									this.m_ConnectionPoint = null;
									this.m_aEventSinkHelpers = null;
								}

								break;
							}

						}
					}
				}
			}
		}


        /// <summary>
        /// The delegate is stored in m_ODBCExecuteErrorDelegate, separate from the field used by
        /// SafeODBCExecuteError.
        /// </summary>
        public event DF1Events_ODBCExecuteErrorEventHandler ODBCExecuteError
        {
			add
            {
            
				lock (this)
                {
					if (m_ConnectionPoint == null)
                    {
						Init();
					}

                    DF1Events_SinkHelper aHelper = new DF1Events_SinkHelper();

                    int nCookie;
                    this.m_ConnectionPoint.Advise(aHelper, out nCookie);
                    aHelper.m_dwCookie = nCookie;
					// As with every add accessor here, this helper adds one to the count that
					// delays the release of the connection point.
					aHelper.m_ODBCExecuteErrorDelegate = value;

					this.m_aEventSinkHelpers.Add(aHelper);
				}
			}
			remove
            {
				lock (this)
                {
                    if (this.m_aEventSinkHelpers != null)
                    {
						int nCount = this.m_aEventSinkHelpers.Count;
						for(int nIndex = 0; nIndex < nCount; nIndex++ )
                        {
							DF1Events_SinkHelper aHelper = (DF1Events_SinkHelper)this.m_aEventSinkHelpers[nIndex];
							if (aHelper.m_ODBCExecuteErrorDelegate != null && aHelper.m_ODBCExecuteErrorDelegate.Equals(value))
                            {
								this.m_aEventSinkHelpers.RemoveAt(nIndex);
								this.m_ConnectionPoint.Unadvise(aHelper.m_dwCookie);

								// Example: if the ODBCExecuteError helper is the only one listed,
								// nCount is 1, so the connection point is released and the next
								// add on any event runs Init again.
								if (nCount <= 1)
                                {
									Marshal.ReleaseComObject(this.m_ConnectionPoint);
									this.m_ConnectionPoint = null;
									this.m_aEventSinkHelpers = null;
								}

								break;
							}

						}
					}
				}
			}
		}
#endregion


        /// <summary>
        /// Only stores the wrapped object; no connection point is requested until the first add
        /// accessor runs Init. The cast throws InvalidCastException if objToWrap does not expose
        /// IConnectionPointContainer. A null argument passes the cast, so the failure only appears
        /// when the first subscription calls FindConnectionPoint.
        /// </summary>
        public DF1Events_EventProvider(object objToWrap)
        {
			this.m_ConnectionPointContainer = (IConnectionPointContainer) objToWrap;
		}

        /// <summary>
        /// Calls the Finalize method directly and then tells the garbage collector not to finalize
        /// this instance.
        /// </summary>
        public void Dispose()
        {
            this.Finalize();
            // Comes after Finalize so the garbage collector skips this instance's finalizer later
            // and the cleanup is not repeated from the finalizer thread.
            GC.SuppressFinalize(this);
        }
    }
}
