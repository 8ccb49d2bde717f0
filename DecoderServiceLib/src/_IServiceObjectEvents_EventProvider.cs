/*
 * Connects .NET event subscriptions to a COM connection point. Each add_ method registers one new
 * sink helper with the source through Advise, then stores the helper in a shared list together
 * with its cookie and the caller's delegate. Each remove_ method finds the first helper that
 * matches, calls Unadvise with its cookie and drops it. Init looks up the connection point lazily
 * on the first add. When the last helper is removed, the connection point is released and both it
 * and the list become null, so a later add starts again. All fourteen events share the one list
 * and connection point, and every add or remove runs under a lock on this instance.
 */
using System;
using System.Collections;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;
using System.Threading;

namespace DecoderServiceLib
{
	internal sealed partial class _IServiceObjectEvents_EventProvider : _IServiceObjectEvents_Event, IDisposable
	{
		/// <summary>
		/// Source object passed to the constructor; kept so Init can look up a connection point
		/// again after the previous one has been released.
		/// </summary>
		private IConnectionPointContainer m_ConnectionPointContainer;

		/// <summary>
		/// Sink helpers for every event type in one list, each holding one delegate and the cookie
		/// from its Advise call; null before the first add and again after the last helper is
		/// removed.
		/// </summary>
		private ArrayList m_aEventSinkHelpers;

		/// <summary>
		/// Connection point for the _IServiceObjectEvents interface; a null value is what makes the
		/// next add_ call run Init before Advise.
		/// </summary>
		private IConnectionPoint m_ConnectionPoint;

		/// <summary>
		/// Called only from add_ methods, inside their lock, when the connection point is null; on
		/// the first add and after the last removal the list is already null, so replacing it loses
		/// nothing.
		/// </summary>
		private void Init()
		{
			IConnectionPoint connectionPoint = null;
			// FindConnectionPoint returns the connection point for the event source's interface ID.
			Guid guid = typeof(_IServiceObjectEvents).GUID;
			this.m_ConnectionPointContainer.FindConnectionPoint(ref guid, out connectionPoint);
			this.m_ConnectionPoint = connectionPoint;
			// A fresh list goes with the fresh connection point, so every cookie stored from here
			// on came from this connection point's Advise.
			this.m_aEventSinkHelpers = new ArrayList();
		}

		/// <summary>
		/// Subscribes handler by giving it its own sink helper and its own Advise call, so adding
		/// the same handler twice creates two separate subscriptions that each need a remove.
		/// </summary>
		public void add_OnProgramExit(_IServiceObjectEvents_OnProgramExitEventHandler handler)
		{
			// The lock serializes all adds and removes for every event, since they share the list
			// and the connection point; the finally block releases it even if Init or Advise
			// throws.
			Monitor.Enter(this);
			try
			{
				if (this.m_ConnectionPoint == null)
				{
					this.Init();
				}
				// One helper per subscription; helpers are never reused between handlers.
				_IServiceObjectEvents_SinkHelper sinkHelper = new _IServiceObjectEvents_SinkHelper();
				int dwCookie = 0;
				// Advise hands back the cookie that Unadvise needs later; if Advise throws, the
				// helper never reaches the list, so no unadvised entry is left behind.
				this.m_ConnectionPoint.Advise(sinkHelper, out dwCookie);
				sinkHelper.m_dwCookie = dwCookie;
				sinkHelper.m_OnProgramExitDelegate = handler;
				// The helper joins the list only after its cookie and delegate are both set.
				this.m_aEventSinkHelpers.Add(sinkHelper);
			}
			finally
			{
				Monitor.Exit(this);
			}
		}

		/// <summary>
		/// Cancels one subscription by scanning the shared list from the front and removing only
		/// the first helper whose program-exit delegate equals handler; a handler that was never
		/// added, or a call before any add, changes nothing.
		/// </summary>
		public void remove_OnProgramExit(_IServiceObjectEvents_OnProgramExitEventHandler handler)
		{
			Monitor.Enter(this);
			try
			{
				// Null when nothing has been added yet, or after the last helper was removed and
				// the connection point released.
				if (this.m_aEventSinkHelpers != null)
				{
					// count is read before RemoveAt, so count == 1 further down means the list has
					// just become empty.
					int count = this.m_aEventSinkHelpers.Count;
					int index = 0;
					if (0 < count)
					{
						while (true)
						{
							_IServiceObjectEvents_SinkHelper sinkHelper = (_IServiceObjectEvents_SinkHelper)this.m_aEventSinkHelpers[index];
							// Helpers created by other add_ methods leave this delegate null and
							// are skipped, which is how one list serves all event types.
							if (sinkHelper.m_OnProgramExitDelegate != null)
							{
								// Delegate Equals compares target and method, so a separately
								// created delegate for the same method and object still matches.
								if (sinkHelper.m_OnProgramExitDelegate.Equals(handler))
								{
									this.m_aEventSinkHelpers.RemoveAt(index);
									// The cookie stored at add time identifies exactly this
									// helper's connection to the source.
									this.m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
									// Example: with two helpers, count is 2, so this break keeps
									// the connection; removing the remaining helper later sees
									// count 1 and falls through to the release.
									if (count > 1)
									{
										break;
									}
									// Releasing the runtime wrapper and nulling both fields lets
									// the next add_ call run Init again and get a fresh connection
									// point.
									Marshal.ReleaseComObject(this.m_ConnectionPoint);
									this.m_ConnectionPoint = null;
									this.m_aEventSinkHelpers = null;
									break;
								}
							}
							index++;
							// Reaching count without a match ends the loop with the list and the
							// connection unchanged.
							if (index >= count)
							{
								break;
							}
						}
					}
				}
			}
			finally
			{
				Monitor.Exit(this);
			}
		}

		/// <summary>
		/// Same pattern for engine package info: lazy Init, one Advise per handler, cookie
		/// recorded, helper appended.
		/// </summary>
		public void add_OnEnginePackageInfo(_IServiceObjectEvents_OnEnginePackageInfoEventHandler handler)
		{
			Monitor.Enter(this);
			try
			{
				// Runs Init on the first subscription of any event type, not only this one,
				// because all events share the connection point.
				if (this.m_ConnectionPoint == null)
				{
					this.Init();
				}
				_IServiceObjectEvents_SinkHelper sinkHelper = new _IServiceObjectEvents_SinkHelper();
				int dwCookie = 0;
				this.m_ConnectionPoint.Advise(sinkHelper, out dwCookie);
				sinkHelper.m_dwCookie = dwCookie;
				sinkHelper.m_OnEnginePackageInfoDelegate = handler;
				this.m_aEventSinkHelpers.Add(sinkHelper);
			}
			finally
			{
				Monitor.Exit(this);
			}
		}

		/// <summary>
		/// Works like remove_OnProgramExit but matches only helpers that carry an engine package
		/// info delegate.
		/// </summary>
		public void remove_OnEnginePackageInfo(_IServiceObjectEvents_OnEnginePackageInfoEventHandler handler)
		{
			Monitor.Enter(this);
			try
			{
				if (this.m_aEventSinkHelpers != null)
				{
					int count = this.m_aEventSinkHelpers.Count;
					int index = 0;
					if (0 < count)
					{
						while (true)
						{
							_IServiceObjectEvents_SinkHelper sinkHelper = (_IServiceObjectEvents_SinkHelper)this.m_aEventSinkHelpers[index];
							if (sinkHelper.m_OnEnginePackageInfoDelegate != null)
							{
								if (sinkHelper.m_OnEnginePackageInfoDelegate.Equals(handler))
								{
									this.m_aEventSinkHelpers.RemoveAt(index);
									this.m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
									// Other helpers still depend on the shared connection point,
									// so it stays open while any remain.
									if (count > 1)
									{
										break;
									}
									Marshal.ReleaseComObject(this.m_ConnectionPoint);
									this.m_ConnectionPoint = null;
									this.m_aEventSinkHelpers = null;
									break;
								}
							}
							index++;
							if (index >= count)
							{
								break;
							}
						}
					}
				}
			}
			finally
			{
				Monitor.Exit(this);
			}
		}

		/// <summary>
		/// Each call leaves exactly one new helper in the shared list, tagged by the delegate field
		/// it sets, which is the field the matching remove_ method searches on.
		/// </summary>
		public void add_OnEngineCodeInfo(_IServiceObjectEvents_OnEngineCodeInfoEventHandler handler)
		{
			Monitor.Enter(this);
			try
			{
				if (this.m_ConnectionPoint == null)
				{
					this.Init();
				}
				_IServiceObjectEvents_SinkHelper sinkHelper = new _IServiceObjectEvents_SinkHelper();
				int dwCookie = 0;
				this.m_ConnectionPoint.Advise(sinkHelper, out dwCookie);
				sinkHelper.m_dwCookie = dwCookie;
				sinkHelper.m_OnEngineCodeInfoDelegate = handler;
				this.m_aEventSinkHelpers.Add(sinkHelper);
			}
			finally
			{
				Monitor.Exit(this);
			}
		}

		/// <summary>
		/// If the same handler was added twice, one call removes only the earlier helper; the later
		/// one stays advised until a second remove.
		/// </summary>
		public void remove_OnEngineCodeInfo(_IServiceObjectEvents_OnEngineCodeInfoEventHandler handler)
		{
			Monitor.Enter(this);
			try
			{
				if (this.m_aEventSinkHelpers != null)
				{
					int count = this.m_aEventSinkHelpers.Count;
					int index = 0;
					if (0 < count)
					{
						while (true)
						{
							_IServiceObjectEvents_SinkHelper sinkHelper = (_IServiceObjectEvents_SinkHelper)this.m_aEventSinkHelpers[index];
							if (sinkHelper.m_OnEngineCodeInfoDelegate != null)
							{
								if (sinkHelper.m_OnEngineCodeInfoDelegate.Equals(handler))
								{
									this.m_aEventSinkHelpers.RemoveAt(index);
									this.m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
									if (count > 1)
									{
										break;
									}
									Marshal.ReleaseComObject(this.m_ConnectionPoint);
									this.m_ConnectionPoint = null;
									this.m_aEventSinkHelpers = null;
									break;
								}
							}
							index++;
							if (index >= count)
							{
								break;
							}
						}
					}
				}
			}
			finally
			{
				Monitor.Exit(this);
			}
		}

		/// <summary>
		/// Subscriptions pile up across event types: after one program-exit add and one Ph package
		/// info add, the list holds two helpers on one connection point.
		/// </summary>
		public void add_OnPhPackageInfo(_IServiceObjectEvents_OnPhPackageInfoEventHandler handler)
		{
			Monitor.Enter(this);
			try
			{
				if (this.m_ConnectionPoint == null)
				{
					this.Init();
				}
				_IServiceObjectEvents_SinkHelper sinkHelper = new _IServiceObjectEvents_SinkHelper();
				int dwCookie = 0;
				this.m_ConnectionPoint.Advise(sinkHelper, out dwCookie);
				sinkHelper.m_dwCookie = dwCookie;
				sinkHelper.m_OnPhPackageInfoDelegate = handler;
				this.m_aEventSinkHelpers.Add(sinkHelper);
			}
			finally
			{
				Monitor.Exit(this);
			}
		}

		/// <summary>
		/// Whether the connection is released depends on the whole list, not on this event alone:
		/// removing the last Ph package info handler keeps the connection while helpers for other
		/// events remain.
		/// </summary>
		public void remove_OnPhPackageInfo(_IServiceObjectEvents_OnPhPackageInfoEventHandler handler)
		{
			Monitor.Enter(this);
			try
			{
				if (this.m_aEventSinkHelpers != null)
				{
					int count = this.m_aEventSinkHelpers.Count;
					int index = 0;
					if (0 < count)
					{
						while (true)
						{
							_IServiceObjectEvents_SinkHelper sinkHelper = (_IServiceObjectEvents_SinkHelper)this.m_aEventSinkHelpers[index];
							if (sinkHelper.m_OnPhPackageInfoDelegate != null)
							{
								if (sinkHelper.m_OnPhPackageInfoDelegate.Equals(handler))
								{
									this.m_aEventSinkHelpers.RemoveAt(index);
									this.m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
									if (count > 1)
									{
										break;
									}
									Marshal.ReleaseComObject(this.m_ConnectionPoint);
									this.m_ConnectionPoint = null;
									this.m_aEventSinkHelpers = null;
									break;
								}
							}
							index++;
							if (index >= count)
							{
								break;
							}
						}
					}
				}
			}
			finally
			{
				Monitor.Exit(this);
			}
		}

		/// <summary>
		/// Advise runs while the lock is held, so a remove on another thread cannot release the
		/// connection point between the null check and the call.
		/// </summary>
		public void add_OnPhCodeInfo(_IServiceObjectEvents_OnPhCodeInfoEventHandler handler)
		{
			Monitor.Enter(this);
			try
			{
				if (this.m_ConnectionPoint == null)
				{
					this.Init();
				}
				_IServiceObjectEvents_SinkHelper sinkHelper = new _IServiceObjectEvents_SinkHelper();
				int dwCookie = 0;
				this.m_ConnectionPoint.Advise(sinkHelper, out dwCookie);
				sinkHelper.m_dwCookie = dwCookie;
				sinkHelper.m_OnPhCodeInfoDelegate = handler;
				this.m_aEventSinkHelpers.Add(sinkHelper);
			}
			finally
			{
				Monitor.Exit(this);
			}
		}

		/// <summary>
		/// RemoveAt shifts later entries down, which is harmless here because the loop stops right
		/// after a removal instead of moving the index on.
		/// </summary>
		public void remove_OnPhCodeInfo(_IServiceObjectEvents_OnPhCodeInfoEventHandler handler)
		{
			Monitor.Enter(this);
			try
			{
				if (this.m_aEventSinkHelpers != null)
				{
					int count = this.m_aEventSinkHelpers.Count;
					int index = 0;
					if (0 < count)
					{
						while (true)
						{
							_IServiceObjectEvents_SinkHelper sinkHelper = (_IServiceObjectEvents_SinkHelper)this.m_aEventSinkHelpers[index];
							if (sinkHelper.m_OnPhCodeInfoDelegate != null)
							{
								if (sinkHelper.m_OnPhCodeInfoDelegate.Equals(handler))
								{
									this.m_aEventSinkHelpers.RemoveAt(index);
									this.m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
									if (count > 1)
									{
										break;
									}
									Marshal.ReleaseComObject(this.m_ConnectionPoint);
									this.m_ConnectionPoint = null;
									this.m_aEventSinkHelpers = null;
									break;
								}
							}
							index++;
							if (index >= count)
							{
								break;
							}
						}
					}
				}
			}
			finally
			{
				Monitor.Exit(this);
			}
		}

		/// <summary>
		/// Registers a conveyor image handler; the cookie saved on the helper is the only handle
		/// for unadvising this particular connection later.
		/// </summary>
		public void add_OnConveyorImageAvailable(_IServiceObjectEvents_OnConveyorImageAvailableEventHandler handler)
		{
			Monitor.Enter(this);
			try
			{
				if (this.m_ConnectionPoint == null)
				{
					this.Init();
				}
				_IServiceObjectEvents_SinkHelper sinkHelper = new _IServiceObjectEvents_SinkHelper();
				int dwCookie = 0;
				this.m_ConnectionPoint.Advise(sinkHelper, out dwCookie);
				sinkHelper.m_dwCookie = dwCookie;
				sinkHelper.m_OnConveyorImageAvailableDelegate = handler;
				this.m_aEventSinkHelpers.Add(sinkHelper);
			}
			finally
			{
				Monitor.Exit(this);
			}
		}

		/// <summary>
		/// A null handler removes nothing, since Equals is called only on stored non-null delegates
		/// and none of them equals null.
		/// </summary>
		public void remove_OnConveyorImageAvailable(_IServiceObjectEvents_OnConveyorImageAvailableEventHandler handler)
		{
			Monitor.Enter(this);
			try
			{
				if (this.m_aEventSinkHelpers != null)
				{
					int count = this.m_aEventSinkHelpers.Count;
					int index = 0;
					if (0 < count)
					{
						while (true)
						{
							_IServiceObjectEvents_SinkHelper sinkHelper = (_IServiceObjectEvents_SinkHelper)this.m_aEventSinkHelpers[index];
							if (sinkHelper.m_OnConveyorImageAvailableDelegate != null)
							{
								if (sinkHelper.m_OnConveyorImageAvailableDelegate.Equals(handler))
								{
									this.m_aEventSinkHelpers.RemoveAt(index);
									this.m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
									if (count > 1)
									{
										break;
									}
									Marshal.ReleaseComObject(this.m_ConnectionPoint);
									this.m_ConnectionPoint = null;
									this.m_aEventSinkHelpers = null;
									break;
								}
							}
							index++;
							if (index >= count)
							{
								break;
							}
						}
					}
				}
			}
			finally
			{
				Monitor.Exit(this);
			}
		}

		/// <summary>
		/// Symbol image handlers get their own helper even when helpers for other events already
		/// exist on the same connection point.
		/// </summary>
		public void add_OnSymbolImageAvailable(_IServiceObjectEvents_OnSymbolImageAvailableEventHandler handler)
		{
			Monitor.Enter(this);
			try
			{
				if (this.m_ConnectionPoint == null)
				{
					this.Init();
				}
				_IServiceObjectEvents_SinkHelper sinkHelper = new _IServiceObjectEvents_SinkHelper();
				int dwCookie = 0;
				this.m_ConnectionPoint.Advise(sinkHelper, out dwCookie);
				sinkHelper.m_dwCookie = dwCookie;
				sinkHelper.m_OnSymbolImageAvailableDelegate = handler;
				this.m_aEventSinkHelpers.Add(sinkHelper);
			}
			finally
			{
				Monitor.Exit(this);
			}
		}

		/// <summary>
		/// Example: with the list [program exit, symbol image], count is 2, index 0 is skipped,
		/// index 1 matches and is unadvised, and the connection stays open.
		/// </summary>
		public void remove_OnSymbolImageAvailable(_IServiceObjectEvents_OnSymbolImageAvailableEventHandler handler)
		{
			Monitor.Enter(this);
			try
			{
				if (this.m_aEventSinkHelpers != null)
				{
					int count = this.m_aEventSinkHelpers.Count;
					int index = 0;
					if (0 < count)
					{
						while (true)
						{
							_IServiceObjectEvents_SinkHelper sinkHelper = (_IServiceObjectEvents_SinkHelper)this.m_aEventSinkHelpers[index];
							if (sinkHelper.m_OnSymbolImageAvailableDelegate != null)
							{
								if (sinkHelper.m_OnSymbolImageAvailableDelegate.Equals(handler))
								{
									this.m_aEventSinkHelpers.RemoveAt(index);
									this.m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
									if (count > 1)
									{
										break;
									}
									Marshal.ReleaseComObject(this.m_ConnectionPoint);
									this.m_ConnectionPoint = null;
									this.m_aEventSinkHelpers = null;
									break;
								}
							}
							index++;
							if (index >= count)
							{
								break;
							}
						}
					}
				}
			}
			finally
			{
				Monitor.Exit(this);
			}
		}

		/// <summary>
		/// Status information handlers go through the same lazy Init, Advise, record-cookie and
		/// append sequence.
		/// </summary>
		public void add_OnStatusInformation(_IServiceObjectEvents_OnStatusInformationEventHandler handler)
		{
			Monitor.Enter(this);
			try
			{
				if (this.m_ConnectionPoint == null)
				{
					this.Init();
				}
				_IServiceObjectEvents_SinkHelper sinkHelper = new _IServiceObjectEvents_SinkHelper();
				int dwCookie = 0;
				this.m_ConnectionPoint.Advise(sinkHelper, out dwCookie);
				sinkHelper.m_dwCookie = dwCookie;
				sinkHelper.m_OnStatusInformationDelegate = handler;
				this.m_aEventSinkHelpers.Add(sinkHelper);
			}
			finally
			{
				Monitor.Exit(this);
			}
		}

		/// <summary>
		/// When this was the only helper left, it ends with the list and connection point both
		/// null, the same state as a provider that was never used.
		/// </summary>
		public void remove_OnStatusInformation(_IServiceObjectEvents_OnStatusInformationEventHandler handler)
		{
			Monitor.Enter(this);
			try
			{
				if (this.m_aEventSinkHelpers != null)
				{
					int count = this.m_aEventSinkHelpers.Count;
					int index = 0;
					if (0 < count)
					{
						while (true)
						{
							_IServiceObjectEvents_SinkHelper sinkHelper = (_IServiceObjectEvents_SinkHelper)this.m_aEventSinkHelpers[index];
							if (sinkHelper.m_OnStatusInformationDelegate != null)
							{
								if (sinkHelper.m_OnStatusInformationDelegate.Equals(handler))
								{
									this.m_aEventSinkHelpers.RemoveAt(index);
									this.m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
									if (count > 1)
									{
										break;
									}
									Marshal.ReleaseComObject(this.m_ConnectionPoint);
									this.m_ConnectionPoint = null;
									this.m_aEventSinkHelpers = null;
									break;
								}
							}
							index++;
							if (index >= count)
							{
								break;
							}
						}
					}
				}
			}
			finally
			{
				Monitor.Exit(this);
			}
		}

		/// <summary>
		/// If Init's lookup or Advise fails, the exception reaches the caller unchanged, and the
		/// finally block still releases the lock.
		/// </summary>
		public void add_OnImageBufferAcquired(_IServiceObjectEvents_OnImageBufferAcquiredEventHandler handler)
		{
			Monitor.Enter(this);
			try
			{
				if (this.m_ConnectionPoint == null)
				{
					this.Init();
				}
				_IServiceObjectEvents_SinkHelper sinkHelper = new _IServiceObjectEvents_SinkHelper();
				int dwCookie = 0;
				this.m_ConnectionPoint.Advise(sinkHelper, out dwCookie);
				sinkHelper.m_dwCookie = dwCookie;
				sinkHelper.m_OnImageBufferAcquiredDelegate = handler;
				this.m_aEventSinkHelpers.Add(sinkHelper);
			}
			finally
			{
				Monitor.Exit(this);
			}
		}

		/// <summary>
		/// Each call removes at most one helper, the earliest one in subscription order whose image
		/// buffer delegate equals handler.
		/// </summary>
		public void remove_OnImageBufferAcquired(_IServiceObjectEvents_OnImageBufferAcquiredEventHandler handler)
		{
			Monitor.Enter(this);
			try
			{
				if (this.m_aEventSinkHelpers != null)
				{
					int count = this.m_aEventSinkHelpers.Count;
					int index = 0;
					if (0 < count)
					{
						while (true)
						{
							_IServiceObjectEvents_SinkHelper sinkHelper = (_IServiceObjectEvents_SinkHelper)this.m_aEventSinkHelpers[index];
							if (sinkHelper.m_OnImageBufferAcquiredDelegate != null)
							{
								if (sinkHelper.m_OnImageBufferAcquiredDelegate.Equals(handler))
								{
									this.m_aEventSinkHelpers.RemoveAt(index);
									this.m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
									if (count > 1)
									{
										break;
									}
									Marshal.ReleaseComObject(this.m_ConnectionPoint);
									this.m_ConnectionPoint = null;
									this.m_aEventSinkHelpers = null;
									break;
								}
							}
							index++;
							if (index >= count)
							{
								break;
							}
						}
					}
				}
			}
			finally
			{
				Monitor.Exit(this);
			}
		}

		/// <summary>
		/// Speed information subscription; a new Advise is made even when an identical handler is
		/// already subscribed.
		/// </summary>
		public void add_OnSpeedInformation(_IServiceObjectEvents_OnSpeedInformationEventHandler handler)
		{
			Monitor.Enter(this);
			try
			{
				if (this.m_ConnectionPoint == null)
				{
					this.Init();
				}
				_IServiceObjectEvents_SinkHelper sinkHelper = new _IServiceObjectEvents_SinkHelper();
				int dwCookie = 0;
				this.m_ConnectionPoint.Advise(sinkHelper, out dwCookie);
				sinkHelper.m_dwCookie = dwCookie;
				sinkHelper.m_OnSpeedInformationDelegate = handler;
				this.m_aEventSinkHelpers.Add(sinkHelper);
			}
			finally
			{
				Monitor.Exit(this);
			}
		}

		/// <summary>
		/// Returns without doing anything when the list is null, so a remove after the connection
		/// has been released does nothing.
		/// </summary>
		public void remove_OnSpeedInformation(_IServiceObjectEvents_OnSpeedInformationEventHandler handler)
		{
			Monitor.Enter(this);
			try
			{
				if (this.m_aEventSinkHelpers != null)
				{
					int count = this.m_aEventSinkHelpers.Count;
					int index = 0;
					if (0 < count)
					{
						while (true)
						{
							_IServiceObjectEvents_SinkHelper sinkHelper = (_IServiceObjectEvents_SinkHelper)this.m_aEventSinkHelpers[index];
							if (sinkHelper.m_OnSpeedInformationDelegate != null)
							{
								if (sinkHelper.m_OnSpeedInformationDelegate.Equals(handler))
								{
									this.m_aEventSinkHelpers.RemoveAt(index);
									this.m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
									if (count > 1)
									{
										break;
									}
									Marshal.ReleaseComObject(this.m_ConnectionPoint);
									this.m_ConnectionPoint = null;
									this.m_aEventSinkHelpers = null;
									break;
								}
							}
							index++;
							if (index >= count)
							{
								break;
							}
						}
					}
				}
			}
			finally
			{
				Monitor.Exit(this);
			}
		}

		/// <summary>
		/// Statistics data handlers share the one connection point; the first add of any kind is
		/// the one that opens it.
		/// </summary>
		public void add_OnStatisticsDataUpdate(_IServiceObjectEvents_OnStatisticsDataUpdateEventHandler handler)
		{
			Monitor.Enter(this);
			try
			{
				if (this.m_ConnectionPoint == null)
				{
					this.Init();
				}
				_IServiceObjectEvents_SinkHelper sinkHelper = new _IServiceObjectEvents_SinkHelper();
				int dwCookie = 0;
				this.m_ConnectionPoint.Advise(sinkHelper, out dwCookie);
				sinkHelper.m_dwCookie = dwCookie;
				sinkHelper.m_OnStatisticsDataUpdateDelegate = handler;
				this.m_aEventSinkHelpers.Add(sinkHelper);
			}
			finally
			{
				Monitor.Exit(this);
			}
		}

		/// <summary>
		/// Scans at most count entries, checking each helper's statistics data delegate in list
		/// order.
		/// </summary>
		public void remove_OnStatisticsDataUpdate(_IServiceObjectEvents_OnStatisticsDataUpdateEventHandler handler)
		{
			Monitor.Enter(this);
			try
			{
				if (this.m_aEventSinkHelpers != null)
				{
					int count = this.m_aEventSinkHelpers.Count;
					int index = 0;
					if (0 < count)
					{
						while (true)
						{
							_IServiceObjectEvents_SinkHelper sinkHelper = (_IServiceObjectEvents_SinkHelper)this.m_aEventSinkHelpers[index];
							if (sinkHelper.m_OnStatisticsDataUpdateDelegate != null)
							{
								if (sinkHelper.m_OnStatisticsDataUpdateDelegate.Equals(handler))
								{
									this.m_aEventSinkHelpers.RemoveAt(index);
									this.m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
									if (count > 1)
									{
										break;
									}
									Marshal.ReleaseComObject(this.m_ConnectionPoint);
									this.m_ConnectionPoint = null;
									this.m_aEventSinkHelpers = null;
									break;
								}
							}
							index++;
							if (index >= count)
							{
								break;
							}
						}
					}
				}
			}
			finally
			{
				Monitor.Exit(this);
			}
		}

		/// <summary>
		/// Registers a statistics status handler under the same lock that guards the other thirteen
		/// events.
		/// </summary>
		public void add_OnStatisticsStatusChange(_IServiceObjectEvents_OnStatisticsStatusChangeEventHandler handler)
		{
			Monitor.Enter(this);
			try
			{
				if (this.m_ConnectionPoint == null)
				{
					this.Init();
				}
				_IServiceObjectEvents_SinkHelper sinkHelper = new _IServiceObjectEvents_SinkHelper();
				int dwCookie = 0;
				this.m_ConnectionPoint.Advise(sinkHelper, out dwCookie);
				sinkHelper.m_dwCookie = dwCookie;
				sinkHelper.m_OnStatisticsStatusChangeDelegate = handler;
				this.m_aEventSinkHelpers.Add(sinkHelper);
			}
			finally
			{
				Monitor.Exit(this);
			}
		}

		/// <summary>
		/// Release of the connection point happens here only when the helper removed was the last
		/// one in the list.
		/// </summary>
		public void remove_OnStatisticsStatusChange(_IServiceObjectEvents_OnStatisticsStatusChangeEventHandler handler)
		{
			Monitor.Enter(this);
			try
			{
				if (this.m_aEventSinkHelpers != null)
				{
					int count = this.m_aEventSinkHelpers.Count;
					int index = 0;
					if (0 < count)
					{
						while (true)
						{
							_IServiceObjectEvents_SinkHelper sinkHelper = (_IServiceObjectEvents_SinkHelper)this.m_aEventSinkHelpers[index];
							if (sinkHelper.m_OnStatisticsStatusChangeDelegate != null)
							{
								if (sinkHelper.m_OnStatisticsStatusChangeDelegate.Equals(handler))
								{
									this.m_aEventSinkHelpers.RemoveAt(index);
									this.m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
									if (count > 1)
									{
										break;
									}
									Marshal.ReleaseComObject(this.m_ConnectionPoint);
									this.m_ConnectionPoint = null;
									this.m_aEventSinkHelpers = null;
									break;
								}
							}
							index++;
							if (index >= count)
							{
								break;
							}
						}
					}
				}
			}
			finally
			{
				Monitor.Exit(this);
			}
		}

		/// <summary>
		/// Elapsed time handlers are stored like all others, one helper and one cookie per call.
		/// </summary>
		public void add_OnElapsedTimeInformation(_IServiceObjectEvents_OnElapsedTimeInformationEventHandler handler)
		{
			Monitor.Enter(this);
			try
			{
				if (this.m_ConnectionPoint == null)
				{
					this.Init();
				}
				_IServiceObjectEvents_SinkHelper sinkHelper = new _IServiceObjectEvents_SinkHelper();
				int dwCookie = 0;
				this.m_ConnectionPoint.Advise(sinkHelper, out dwCookie);
				sinkHelper.m_dwCookie = dwCookie;
				sinkHelper.m_OnElapsedTimeInformationDelegate = handler;
				this.m_aEventSinkHelpers.Add(sinkHelper);
			}
			finally
			{
				Monitor.Exit(this);
			}
		}

		/// <summary>
		/// A handler added for a different event never matches here, even if it is the same
		/// delegate, because only the elapsed time field is compared.
		/// </summary>
		public void remove_OnElapsedTimeInformation(_IServiceObjectEvents_OnElapsedTimeInformationEventHandler handler)
		{
			Monitor.Enter(this);
			try
			{
				if (this.m_aEventSinkHelpers != null)
				{
					int count = this.m_aEventSinkHelpers.Count;
					int index = 0;
					if (0 < count)
					{
						while (true)
						{
							_IServiceObjectEvents_SinkHelper sinkHelper = (_IServiceObjectEvents_SinkHelper)this.m_aEventSinkHelpers[index];
							if (sinkHelper.m_OnElapsedTimeInformationDelegate != null)
							{
								if (sinkHelper.m_OnElapsedTimeInformationDelegate.Equals(handler))
								{
									this.m_aEventSinkHelpers.RemoveAt(index);
									this.m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
									if (count > 1)
									{
										break;
									}
									Marshal.ReleaseComObject(this.m_ConnectionPoint);
									this.m_ConnectionPoint = null;
									this.m_aEventSinkHelpers = null;
									break;
								}
							}
							index++;
							if (index >= count)
							{
								break;
							}
						}
					}
				}
			}
			finally
			{
				Monitor.Exit(this);
			}
		}

		/// <summary>
		/// Camera restore handlers follow the same per-call Advise, so their helpers can be removed
		/// independently of the other events.
		/// </summary>
		public void add_DoCameraRestore(_IServiceObjectEvents_DoCameraRestoreEventHandler handler)
		{
			Monitor.Enter(this);
			try
			{
				if (this.m_ConnectionPoint == null)
				{
					this.Init();
				}
				_IServiceObjectEvents_SinkHelper sinkHelper = new _IServiceObjectEvents_SinkHelper();
				int dwCookie = 0;
				this.m_ConnectionPoint.Advise(sinkHelper, out dwCookie);
				sinkHelper.m_dwCookie = dwCookie;
				sinkHelper.m_DoCameraRestoreDelegate = handler;
				this.m_aEventSinkHelpers.Add(sinkHelper);
			}
			finally
			{
				Monitor.Exit(this);
			}
		}

		/// <summary>
		/// After the final removal, Marshal.ReleaseComObject drops this provider's reference to the
		/// connection point, and the next add looks it up again through the container.
		/// </summary>
		public void remove_DoCameraRestore(_IServiceObjectEvents_DoCameraRestoreEventHandler handler)
		{
			Monitor.Enter(this);
			try
			{
				if (this.m_aEventSinkHelpers != null)
				{
					int count = this.m_aEventSinkHelpers.Count;
					int index = 0;
					if (0 < count)
					{
						while (true)
						{
							_IServiceObjectEvents_SinkHelper sinkHelper = (_IServiceObjectEvents_SinkHelper)this.m_aEventSinkHelpers[index];
							if (sinkHelper.m_DoCameraRestoreDelegate != null)
							{
								if (sinkHelper.m_DoCameraRestoreDelegate.Equals(handler))
								{
									this.m_aEventSinkHelpers.RemoveAt(index);
									this.m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
									if (count > 1)
									{
										break;
									}
									Marshal.ReleaseComObject(this.m_ConnectionPoint);
									this.m_ConnectionPoint = null;
									this.m_aEventSinkHelpers = null;
									break;
								}
							}
							index++;
							if (index >= count)
							{
								break;
							}
						}
					}
				}
			}
			finally
			{
				Monitor.Exit(this);
			}
		}

		/// <summary>
		/// Only stores the source; no connection point is looked up until the first add_ call, and
		/// the cast throws InvalidCastException if the object does not implement
		/// IConnectionPointContainer.
		/// </summary>
		public _IServiceObjectEvents_EventProvider(object container)
		{
			this.m_ConnectionPointContainer = (IConnectionPointContainer)container;
		}

		/// <summary>
		/// Calls Release and then tells the garbage collector not to run a finalizer for this
		/// object.
		/// </summary>
		public void Dispose()
		{
			this.Release();
			GC.SuppressFinalize(this);
		}
	}
}
