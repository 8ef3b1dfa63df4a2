using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

using Autofac;
using Autofac.Core;
using Nito.AsyncEx;
using ServiceStack;

using SV2.Types;
using SV2.Types.Extensions;
using SV2.Types.Decoder;

namespace SV2Client.Internal
{

    internal sealed partial class ContextAndPresenceMonitor : IDisposable
    {
        // PRIVATE CLASSES

        private class DetectionProgressInfo
        {
            /// <summary>
            /// Queue message that starts one detection cycle for a unit; the monitoring token it
            /// carries belongs to the unit's registration, so RemoveUnitAsync, a re-add with new
            /// endpoints, or Dispose cancels every message built from it.
            /// </summary>
            public DetectionProgressInfo(string uuid, UnitUri uri, string urn, CancellationToken monitoringCancelToken)
            {
                Uuid = uuid;
                Uri = uri;
                Urn = urn;
                MonitoringCancelToken = monitoringCancelToken;
            }
            /// <summary>
            /// Copy constructor used by the derived messages, so presence and context messages keep
            /// the unit identity and the same monitoring token as the detection message they came
            /// from.
            /// </summary>
            protected DetectionProgressInfo(DetectionProgressInfo detectionProgressInfo)
            {
                Uuid = detectionProgressInfo.Uuid;
                Uri = detectionProgressInfo.Uri;
                Urn = detectionProgressInfo.Urn;
                MonitoringCancelToken = detectionProgressInfo.MonitoringCancelToken;
            }
            public string Uuid { get; private set; }
            public UnitUri Uri { get; private set; }
            public string Urn { get; private set; }
            public CancellationToken MonitoringCancelToken { get; private set; }

            public override string ToString()
            {
                return string.Format("DetectionProgressInfo: {0} {1} {2}", Uuid, Uri, Urn);
            }
        }

        /// <summary>
        /// Result of one detection cycle: whether the unit answered as the registered unit.
        /// </summary>
        private class PresenceProgressInfo : DetectionProgressInfo
        {
            public PresenceProgressInfo(DetectionProgressInfo detectionProgressInfo, bool isPresentOnNetwork) : base(detectionProgressInfo)
            {
                IsPresentOnNetwork = isPresentOnNetwork;
            }
            public bool IsPresentOnNetwork { get; private set; }

            public override string ToString()
            {
                return string.Format("PresenceProgressInfo: {0}", IsPresentOnNetwork);
            }
        }

        /// <summary>
        /// Message that starts context retrieval for a present unit; besides the monitoring token
        /// it carries a second token owned by the unit's presence entry, which is cancelled when
        /// the unit is reported absent or removed.
        /// </summary>
        private class ContextProgressInfo : DetectionProgressInfo
        {
            public ContextProgressInfo(DetectionProgressInfo detectionProgressInfo, CancellationToken contextRetrievalCancellationToken) : base(detectionProgressInfo)
            {
                ContextRetrievalCancellationToken = contextRetrievalCancellationToken;

                // Chooses the marks request type by URN; for any other URN RetrieveContextMarks
                // stays null.
                if (detectionProgressInfo.Urn == UnitURN.Garvevik1)
                {
                    RetrieveContextMarks = new Garvevik.WebServiceModel.ContextRequest();
                }
                else if (detectionProgressInfo.Urn == UnitURN.SV2)
                {
                    RetrieveContextMarks = new SV2.WebServiceModel.ContextRequest();
                }
                else if (detectionProgressInfo.Urn == UnitURN.SV2Dec)
                {
                    RetrieveContextMarks = new SV2.WebServiceModel.Decoder.ContextRequest();
                }
                else if (detectionProgressInfo.Urn == UnitURN.ZenreRaEn)
                {
                    RetrieveContextMarks = new Zenrera.WebServiceModel.ContextRequest();
                }
            }
            public CancellationToken ContextRetrievalCancellationToken { get; private set; }
            public object RetrieveContextMarks { get; private set; }

            /// <summary>
            /// Copies the marks from a returned context into RetrieveContextMarks in place, so it
            /// stays the same object that HandleContextProgressInfoAsync passed to the retriever
            /// when resolving it. Fields are copied only when the response and the stored marks are
            /// the same request type; any other pairing leaves the marks unchanged.
            /// </summary>
            public void UpdateRetrieveContextMarks(object retrieveContext)
            {
                Garvevik.WebServiceModel.ContextRequest contextGarvevik = retrieveContext as Garvevik.WebServiceModel.ContextRequest;
                if (contextGarvevik != null)
                {
                    Garvevik.WebServiceModel.ContextRequest localMarks = RetrieveContextMarks as Garvevik.WebServiceModel.ContextRequest;
                    if (localMarks != null)
                    {
                        localMarks.BootMark = contextGarvevik.BootMark;
                        localMarks.GeneralMark = contextGarvevik.GeneralMark;
                        localMarks.InfoMark = contextGarvevik.InfoMark;
                        localMarks.SettingsMark = contextGarvevik.SettingsMark;
                        localMarks.StatisticsMark = contextGarvevik.StatisticsMark;
                    }
                }
                else
                {
                    SV2.WebServiceModel.ContextRequest contextSV2 = retrieveContext as SV2.WebServiceModel.ContextRequest;
                    if (contextSV2 != null)
                    {
                        SV2.WebServiceModel.ContextRequest localMarks = RetrieveContextMarks as SV2.WebServiceModel.ContextRequest;
                        if (localMarks != null)
                        {
                            localMarks.BootMark = contextSV2.BootMark;
                            localMarks.DynamicSettingsMark = contextSV2.DynamicSettingsMark;
                            localMarks.GeneralMark = contextSV2.GeneralMark;
                            localMarks.InfoMark = contextSV2.InfoMark;
                            localMarks.LogMark = contextSV2.LogMark;
                            localMarks.SettingsMark = contextSV2.SettingsMark;
                            localMarks.StatisticsMark = contextSV2.StatisticsMark;
                        }
                    }
                    else
                    {
                        Zenrera.WebServiceModel.ContextRequest contextZenreRa = retrieveContext as Zenrera.WebServiceModel.ContextRequest;
                        if (contextZenreRa != null)
                        {
                            Zenrera.WebServiceModel.ContextRequest localMarks = RetrieveContextMarks as Zenrera.WebServiceModel.ContextRequest;
                            if (localMarks != null)
                            {
                                localMarks.StatisticsMark = contextZenreRa.StatisticsMark;
                            }
                        }
                        else
                        {
                            SV2.WebServiceModel.Decoder.ContextRequest contextSV2Decoder = retrieveContext as SV2.WebServiceModel.Decoder.ContextRequest;
                            if (contextSV2Decoder != null)
                            {
                                SV2.WebServiceModel.Decoder.ContextRequest localMarks = RetrieveContextMarks as SV2.WebServiceModel.Decoder.ContextRequest;
                                if (localMarks != null)
                                {
                                    // The decoder mark map is deep-cloned so the stored marks do
                                    // not share the map instance held by the response.
                                    localMarks.MarkMap = contextSV2Decoder.MarkMap.DeepCloneInferred();
                                }
                            }
                        }
                    }
                }
            }

            public override string ToString()
            {
                return "ContextProgressInfo";
            }
        }

        /// <summary>
        /// Per-unit record used in both dictionaries. In detectionDataDictionary only LastKnownUri
        /// and the monitoring CTS are used; in presenceDataDictionary LastKnownUri is null,
        /// IsPresentOnNetwork holds the last reported presence and CTS controls context retrieval,
        /// set to null when the unit is lost or removed.
        /// </summary>
        private class LastPresenceWithCTS
        {
            public LastPresenceWithCTS(bool isPresentOnNetwork, UnitUri lastKnownUri, CancellationTokenSource cts)
            {
                IsPresentOnNetwork = isPresentOnNetwork;
                LastKnownUri = lastKnownUri;
                CTS = cts;
            }
            public bool IsPresentOnNetwork { get; set; }
            public UnitUri LastKnownUri { get; set; }
            public CancellationTokenSource CTS { get; set; }

            public override string ToString()
            {
                return string.Format("LastPresenceWithCTS: present:{0} uri:{1}", IsPresentOnNetwork, LastKnownUri);
            }
        }

        /// <summary>
        /// Outcome of one context call; DelayBeforeCallingAgain is set only by the two error paths
        /// in RetrieveContextAsyncTask, and Context stays null when the call threw.
        /// </summary>
        private class RetrieveContextAsyncTaskResponse
        {
            public bool DelayBeforeCallingAgain { get; set; }
            public UnitResponsiveness Responsiveness { get; set; }
            public object Context { get; set; }

            public override string ToString()
            {
                return string.Format("RetrieveContextAsyncTaskResponse: {0} : {1}", Responsiveness, Context);
            }
        }

        // User presence detection

        public async Task<Result> AddUnitAsync(string uuid, UnitUri uri, string urn)
        {
            // Validate parameters.
            if (string.IsNullOrWhiteSpace(urn))
            {
                const string message = "URN is null, empty, or contains white spaces.";
                return new Result(ResultValue.NullParameter, "AddUnitAsync", message);
            }
            if (string.IsNullOrWhiteSpace(uuid))
            {
                const string message = "UUID is null, empty, or contains white spaces.";
                return new Result(ResultValue.NullParameter, "AddUnitAsync", message);
            }
            if (uri == null)
            {
                const string message = "URI is null.";
                return new Result(ResultValue.NullParameter, "AddUnitAsync", message);
            }

            // Check whether this is a valid unit.
            Result result = new Result(ResultValue.SuccessNoChange);
            
            // Handle unit.
            using (await detectionDataDictionaryAsyncLock.LockAsync().ConfigureAwait(false))
            using (await presenceDataDictionaryAsyncLock.LockAsync().ConfigureAwait(false))
            {
                // Both locks are taken in the same detection-then-presence order as
                // RemoveUnitAsync and Dispose, so these callers never each hold one lock while
                // waiting for the other. A new UUID is added; a known UUID is replaced only when
                // its endpoint set changed, and an unchanged re-add leaves the running detection
                // alone and returns SuccessNoChange.
                bool doAdd = false;
                if (!detectionDataDictionary.ContainsKey(uuid))
                {
                    // Add unit.
                    doAdd = true;
                }
                else
                {
                    LastPresenceWithCTS entry = detectionDataDictionary[uuid];

                    // The comparison ignores order: endpoints [b, a] against a registration of [a,
                    // b] both sort to [a, b] and count as unchanged, while adding, dropping or
                    // changing any endpoint forces a re-add.
                    IOrderedEnumerable<string> newUris = uri.Uris.Select(u => u.ToString()).OrderBy(p => p);
                    IOrderedEnumerable<string> registeredUris = entry.LastKnownUri.Uris.Select(u => u.ToString()).OrderBy(p => p);
                    if (!newUris.SequenceEqual(registeredUris))
                    {
                        // Re-add unit if endpoints changed.
                        Log.DebugFormat("{0}{1} [Monitoring]{1}{2}{1}Canceling existing monitoring object", Log.GetCallSite("AddUnitAsync"), Log.Separator, uuid);
                        // Cancelling the old monitoring token ends the running detection cycle and
                        // any queued messages built from it, and cancelling the presence CTS below
                        // stops context retrieval, before the unit is registered again with a
                        // fresh token.
                        entry.CTS.Cancel();
                        entry.CTS.Dispose();
                        detectionDataDictionary.Remove(uuid);
                        LastPresenceWithCTS presenceEntry;
                        if (presenceDataDictionary.TryGetValue(uuid, out presenceEntry))
                        {
                            if (presenceEntry.CTS != null)
                            {
                                presenceEntry.CTS.Cancel();
                                presenceEntry.CTS.Dispose();
                                presenceEntry.CTS = null;
                            }
                            presenceDataDictionary.Remove(uuid);
                        }
                        doAdd = true;
                    }
                }

                if (doAdd)
                {
                    // An ObjectDisposedException raised here during shutdown is swallowed and the
                    // result stays SuccessNoChange.
                    try
                    {
                        // This source's token goes into every message for the new registration; it
                        // is cancelled by RemoveUnitAsync, a later changed-endpoint re-add, or
                        // Dispose.
                        CancellationTokenSource monitoringCancelTokenSource = new CancellationTokenSource();

                        // Requires that locks be taken.
                        detectionDataDictionary.Add(uuid, new LastPresenceWithCTS(false, uri, monitoringCancelTokenSource));

                        // Only initiate detection for supported units.
                        if (UnitURN.SupportedURNs.Contains(urn))
                        {
                            // Unsupported URNs still get a registration and a Success result, but
                            // without this message no presence or context is ever reported for
                            // them.
                            await progressQueue.EnqueueAsync(new DetectionProgressInfo(uuid, uri, urn, monitoringCancelTokenSource.Token)).ConfigureAwait(false);
                        }
                        result = new Result(ResultValue.Success);
                    }
                    catch (ObjectDisposedException)
                    {
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Cancels and forgets a unit: the monitoring token stops detection and every queued
        /// message for it, and the presence CTS stops context retrieval. An unknown UUID returns
        /// SuccessNoChange, and the presence entry is looked up only when a detection entry exists.
        /// </summary>
        public async Task<Result> RemoveUnitAsync(string uuid)
        {
            // Validate parameters.
            if (string.IsNullOrWhiteSpace(uuid))
            {
                const string message = "uuid is null, empty or contains white spaces";
                return new Result(ResultValue.NullParameter, "RemoveUnitAsync", message);
            }

            Result result = new Result(ResultValue.SuccessNoChange);

            // Check whether this is a valid unit.
            using (await detectionDataDictionaryAsyncLock.LockAsync().ConfigureAwait(false))
            using (await presenceDataDictionaryAsyncLock.LockAsync().ConfigureAwait(false))
            {
                LastPresenceWithCTS entry;

                // Remove existing unit.
                if (detectionDataDictionary.TryGetValue(uuid, out entry))
                {
                    // Stop any ongoing detection
                    detectionDataDictionary.Remove(uuid);

                    if (entry.CTS != null)
                    {
                        // Requires that locks be taken.
                        entry.CTS.Cancel();
                        entry.CTS.Dispose();
                    }

                    LastPresenceWithCTS presenceEntry;
                    if (presenceDataDictionary.TryGetValue(uuid, out presenceEntry))
                    {
                        presenceDataDictionary.Remove(uuid);

                        if (presenceEntry.CTS != null)
                        {
                            // Requires that locks be taken.
                            presenceEntry.CTS.Cancel();
                            presenceEntry.CTS.Dispose();
                            presenceEntry.CTS = null;
                        }
                    }

                    result = new Result(ResultValue.Success);
                }
            }

            return result;
        }

        /// <summary>
        /// Stores the caller's queue and starts the dispatcher and the task cleaner, which share
        /// the captured isCompleted flag. Both run as background threads, so they do not keep the
        /// process alive; Dispose joins them.
        /// </summary>
        public void Initialize(AsyncProducerConsumerQueue<MonitoringProgressInfo> callerProgressQueue)
        {
            bool isCompleted = false;
            this.callerProgressQueue = callerProgressQueue;

            // Supervision.
            monitoringThread = new Thread(() =>
            {
                try
                {
                    while (!isCompleted) // Continuously detect and monitor units until someone tells us to stop
                    {
                        string uuid = null;
                        Task task = null;
                        // Blocks until a message arrives; once Dispose completes the queue or
                        // disposeCTS is cancelled, Dequeue throws and the catch below ends the
                        // loop.
                        object data = progressQueue.Dequeue(disposeCTS.Token);

                        // Type tests go from most derived to base: PresenceProgressInfo and
                        // ContextProgressInfo also match DetectionProgressInfo, so testing the
                        // base first would send them to the detection handler.
                        PresenceProgressInfo presenceProgressInfo = data as PresenceProgressInfo;

                        if (presenceProgressInfo != null) // internal message
                        {
                            uuid = presenceProgressInfo.Uuid;
                            // Handlers are started but not awaited; the task is added to
                            // unawaitedTasksList below so the cleanup thread can observe how it
                            // ends.
                            task = HandlePresenceProgressInfoAsync(presenceProgressInfo);
                        }
                        else
                        {
                            ContextProgressInfo contextProgressInfo = data as ContextProgressInfo;

                            if (contextProgressInfo != null) // (supported urn only)
                            {
                                uuid = contextProgressInfo.Uuid;

                                // Serialize context retrievals per unit.
                                using (unawaitedTasksListAsyncLock.Lock())
                                {
                                    // Only a still-running Task<ContextProgressInfo> for the same
                                    // UUID counts, and HandleContextProgressInfoAsync is the only
                                    // handler with that result type; if one exists the message
                                    // goes back to the end of the queue and is retried on a later
                                    // pass instead of starting a second retrieval.
                                    if (unawaitedTasksList.Where(p => (p.Item1 == uuid) && (!p.Item2.IsCompleted) && (p.Item2 is Task<ContextProgressInfo>)).Any())
                                    {
                                        progressQueue.Enqueue(contextProgressInfo);
                                    }
                                    else
                                    {
                                        task = HandleContextProgressInfoAsync(contextProgressInfo);
                                    }
                                }
                            }
                            else
                            {
                                DetectionProgressInfo detectionProgressInfo = data as DetectionProgressInfo;

                                if (detectionProgressInfo != null) // (supported urn only)
                                {
                                    uuid = detectionProgressInfo.Uuid;
                                    task = HandleDetectionProgressInfoAsync(detectionProgressInfo);
                                }
                                else
                                {
                                    // Anything else found in the queue is logged and dropped
                                    // without starting a task.
                                    Log.Error("An unknown progressInfo was in the queue", "Initialize");
                                }
                            }
                        }

                        if (task != null)
                        {
                            // Add unawaited tasks to the list.
                            using (unawaitedTasksListAsyncLock.Lock())
                            {
                                // The UUID is stored with each task so the per-unit check above
                                // can find running context tasks.
                                unawaitedTasksList.Add(Tuple.Create<string, Task>(uuid, task));
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    // These two exception types are how the blocking Dequeue stops after
                    // CompleteAdding or disposeCTS cancellation, so only other exceptions are
                    // logged.
                    if (!(ex is InvalidOperationException) && !(ex is OperationCanceledException)) // see progressQueue.Dequeue(disposeCTS.Token) above
                    {
                        Log.Error(ex, "Initialize");
                    }
                }
                finally
                {
                    // Setting isCompleted lets the cleanup thread exit once its list is empty;
                    // cancelling disposeCTS cuts short its one-second pause, and nulling the field
                    // tells Dispose and the cleanup thread that the source is gone.
                    isCompleted = true;
                    disposeCTS.Cancel();
                    disposeCTS.Dispose();
                    disposeCTS = null;
                }
            });

            // Clean unawaited tasks.
            cleanupUnawaitedTasksThread = new Thread(() =>
            {
                // Runs until the dispatcher has finished and a scan finds the list empty, so tasks
                // started before shutdown are still disposed and their faults logged.
                bool isUnawaitedTasksListEmptyAndAllUnitsRemoved = false;
                while (!isCompleted || !isUnawaitedTasksListEmptyAndAllUnitsRemoved)
                {
                    isUnawaitedTasksListEmptyAndAllUnitsRemoved = false;

                    // Cleanup completed or faulted unawaited tasks.
                    using (unawaitedTasksListAsyncLock.Lock())
                    {
                        if (unawaitedTasksList.Count > 0)
                        {
                            // Iterates backwards so RemoveAt only shifts entries already visited;
                            // tasks still running are left for a later pass.
                            for (int index = unawaitedTasksList.Count - 1; index >= 0; index--)
                            {
                                Task task = unawaitedTasksList[index].Item2;
                                switch (task.Status)
                                {
                                    // Canceled covers handlers that stopped through
                                    // ThrowIfCancellationRequested or a cancelled token, for
                                    // example after RemoveUnitAsync; they are dropped without
                                    // logging.
                                    case TaskStatus.Canceled:
                                    case TaskStatus.RanToCompletion:
                                        {
                                            // Needed for .NET bug: https://github.com/dotnet/coreclr/issues/13002
                                            task.Dispose();
                                            // Discard completed task.
                                            unawaitedTasksList.RemoveAt(index);
                                            break;
                                        }
                                    case TaskStatus.Faulted:
                                        {
                                            // Await task state (log error), then dispose.
                                            try
                                            {
                                                // Wait rethrows the fault wrapped in an
                                                // AggregateException, which is how the handler's
                                                // exception reaches the log.
                                                task.Wait();
                                            }
                                            catch (Exception ex)
                                            {
                                                Log.Error(ex, "Initialize");
                                            }
                                            finally
                                            {
                                                // Needed for .NET bug: https://github.com/dotnet/coreclr/issues/13002
                                                task.Dispose();
                                                // Discard completed task.
                                                unawaitedTasksList.RemoveAt(index);
                                            }
                                            break;
                                        }
                                }
                            }
                        }
                        else
                        {
                            // All tasks are completed and all units are removed. 
                            isUnawaitedTasksListEmptyAndAllUnitsRemoved = true;
                        }
                    }
                    // The field is read once because the dispatcher's finally can dispose and null
                    // it at any moment; the catches below cover a source cancelled or disposed
                    // during the wait.
                    CancellationTokenSource localDisposeCTS = disposeCTS;
                    if (localDisposeCTS != null && !localDisposeCTS.IsCancellationRequested)
                    {
                        try
                        {
                            // Pauses one second between scans, ending early when disposeCTS is
                            // cancelled; once the source is null or cancelled, scans repeat
                            // without a pause until the list drains.
                            Task.Delay(1000).Wait(localDisposeCTS.Token);
                        }
                        catch (OperationCanceledException) { }
                        catch (ObjectDisposedException) { }
                    }
                }
            });

            // Start threads.
            monitoringThread.Name = "UnitMonitor";
            monitoringThread.IsBackground = true;
            monitoringThread.Start();

            cleanupUnawaitedTasksThread.Name = "CleanUpTasks";
            cleanupUnawaitedTasksThread.IsBackground = true;
            cleanupUnawaitedTasksThread.Start();
        }

        /// <summary>
        /// Cancels every unit's tokens so running handlers see cancellation, completes the queue so
        /// the dispatcher's Dequeue throws, cancels disposeCTS, then joins the dispatcher and
        /// cleanup threads while still holding both dictionary locks. A second call does nothing
        /// because of isDisposed.
        /// </summary>
        public void Dispose()
        {
            if (!isDisposed)
            {
                // Remove all existing messages in progressQueue, stop detection and presence monitoring.
                using (detectionDataDictionaryAsyncLock.Lock())
                using (presenceDataDictionaryAsyncLock.Lock())
                {
                    foreach (var item in detectionDataDictionary)
                    {
                        // Detection entries get a CTS when added, so it is cancelled without a
                        // null check; presence entries may already have had theirs cleared.
                        item.Value.CTS.Cancel();
                        item.Value.CTS.Dispose();
                        item.Value.CTS = null;
                    }
                    foreach (var item in presenceDataDictionary)
                    {
                        if (item.Value.CTS != null)
                        {
                            item.Value.CTS.Cancel();
                            item.Value.CTS.Dispose();
                            item.Value.CTS = null;
                        }
                    }
                    detectionDataDictionary.Clear();
                    presenceDataDictionary.Clear();
                    progressQueue.CompleteAdding(); // Complete progressQueue.Dequeue so that monitoringThread can exit
                    // Read into a local because the dispatcher's finally may dispose and null
                    // disposeCTS concurrently; the ObjectDisposedException catch covers a source
                    // disposed between the read and Cancel.
                    CancellationTokenSource localDisposeCTS = disposeCTS;
                    if (localDisposeCTS != null)
                    {
                        try
                        {
                            localDisposeCTS.Cancel(); // Signal all tasks to stop so that remaining tasks can just return
                        }
                        catch (ObjectDisposedException) { }
                    }
                    // Waits for the dispatcher, whose finally normally disposes and nulls
                    // disposeCTS; the check below disposes it only if that did not happen.
                    monitoringThread.Join();
                    if (disposeCTS != null)
                    {
                        disposeCTS.Dispose();
                    }
                    disposeCTS = null;
                    // Joined after the dispatcher, so isCompleted is already set and the cleaner
                    // returns once every outstanding handler task has left the list.
                    cleanupUnawaitedTasksThread.Join();
                    progressQueue.CompleteAdding();
                }
            }
            isDisposed = true;
        }

        // Monitoring threads.

        private async Task HandleDetectionProgressInfoAsync(DetectionProgressInfo detectionProgressInfo)
        {
            // Runs one detection cycle: it contacts the unit about once per second until a result
            // is decided, posts one PresenceProgressInfo, then re-queues the same message so the
            // dispatcher starts the next cycle. A cancelled monitoring token ends the cycle here
            // or at any await, leaving a Canceled task for the cleanup thread.
            detectionProgressInfo.MonitoringCancelToken.ThrowIfCancellationRequested();

            string unitTypeUrn = detectionProgressInfo.Urn;
            string uuid = detectionProgressInfo.Uuid;
            // Per-attempt time limit; Garvevik1 and ZenreRaEn get double, so 3 s becomes 6 s
            // through the tick product below.
            TimeSpan maxCallDuration = TimeSpan.FromSeconds(3);
            bool isPresent = false;
            bool notifyProgressDone = false;
            // Counts failed attempts within this cycle only; each new cycle starts again from
            // zero.
            int consecutiveFailureCount = 0;
            TimeSpan contactInterval = TimeSpan.FromSeconds(1);
            // The contact client is resolved per cycle from a fresh Autofac lifetime scope,
            // selected by URN, and released when the cycle ends.
            using (ILifetimeScope scope = IoCContainer.Instance.BeginLifetimeScope())
            {
                IUnitContactClient client = scope.Resolve<IUnitContactClient>(new NamedParameter("urn", unitTypeUrn));

                if (unitTypeUrn.Equals(UnitURN.Garvevik1) || unitTypeUrn.Equals(UnitURN.ZenreRaEn))
                {
                    maxCallDuration = TimeSpan.FromTicks(maxCallDuration.Ticks * 2);
                }

                try
                {
                    while (!notifyProgressDone && !detectionProgressInfo.MonitoringCancelToken.IsCancellationRequested)
                    {
                        bool contactSucceeded = false;
                        try
                        {
                            // The linked token fires on either the per-attempt timeout or the
                            // unit's monitoring token; the catch below tells the two apart.
                            using (CancellationTokenSource timeoutCancelSource = new CancellationTokenSource(maxCallDuration))
                            using (CancellationTokenSource linkedCancelSource = CancellationTokenSource.CreateLinkedTokenSource(detectionProgressInfo.MonitoringCancelToken, timeoutCancelSource.Token))
                            {
                                Log.DebugFormat("{0}{1}[Monitoring-internal]{1}{2}{1}Calling ContactUnitAsync", Log.GetCallSite("HandleDetectionProgressInfoAsync"), Log.Separator, uuid);

                                // Try IPv4 first, then the alternate if there is one (otherwise just use the default HostType)
                                UnitUri fullUri = detectionProgressInfo.Uri.WithPreferredHostNameType(UriHostNameType.IPv4) ?? detectionProgressInfo.Uri;
                                // The preferred address and the alternative, if there is one, are
                                // contacted in parallel and both results are awaited before
                                // presence is judged.
                                List<Task<UnitPresenceEntry>> responseTasks = new List<Task<UnitPresenceEntry>> { client.ContactUnitAsync(unitTypeUrn, fullUri, linkedCancelSource.Token) };
                                UnitUri alternateUri = fullUri.AlternativeUri;
                                if (alternateUri != null)
                                {
                                    responseTasks.Add(client.ContactUnitAsync(unitTypeUrn, alternateUri, linkedCancelSource.Token));
                                }
                                UnitPresenceEntry[] responseEntries = await Task.WhenAll(responseTasks).ConfigureAwait(false);
                                // The first entry reporting presence wins; if none does, the
                                // result for the preferred address is used.
                                UnitPresenceEntry entry = responseEntries.FirstOrDefault(p => p.PresentOnNetwork) ?? responseEntries[0];
                                if (entry.Uri != null)
                                {
                                    // Records which host name type answered on the UnitUri carried
                                    // by the message, the same object AddUnitAsync stored for the
                                    // unit, so the preference stays on it across cycles.
                                    detectionProgressInfo.Uri.PreferredHostNameType = entry.Uri.Primary.HostNameType;
                                }

                                Log.DebugFormat("{0}{1}[Monitoring-internal]{1}{2}{1}ContactUnitAsync completed", Log.GetCallSite("HandleDetectionProgressInfoAsync"), Log.Separator, uuid);
                                if (entry.UnitTypeUrn == UnitURN.Garvevik1)
                                {
                                    contactSucceeded = entry.PresentOnNetwork; // Note: Garvevik v1 never has a UUID.
                                }
                                else if (entry.UnitTypeUrn == UnitURN.ZenreRaEn)
                                {
                                    // ZenreRaEn only needs its reported Uuid to contain the
                                    // registered UUID as a substring; other URNs need an exact
                                    // match, and a mismatch counts as a failed attempt just like
                                    // no answer.
                                    contactSucceeded = entry.PresentOnNetwork && entry.Uuid.Contains(uuid);
                                }
                                else
                                {
                                    contactSucceeded = entry.PresentOnNetwork && (uuid == entry.Uuid);
                                }
                            }
                        }
                        catch (OperationCanceledException)
                        {
                            // Rethrows only when the unit's monitoring token was cancelled;
                            // otherwise the cancellation came from the per-attempt timeout and the
                            // attempt counts as a failure.
                            detectionProgressInfo.MonitoringCancelToken.ThrowIfCancellationRequested();
                            Log.DebugFormat("{0}{1}[Monitoring-internal]{1}{2}{1}ContactUnitAsync timed-out", Log.GetCallSite("HandleDetectionProgressInfoAsync"), Log.Separator, uuid);
                        }

                        bool notify = false;
                        if (contactSucceeded)
                        {
                            consecutiveFailureCount = 0;
                            Log.DebugFormat("{0}{1}[Monitoring-internal]{1}{2}{1}Unit contact succeeded", Log.GetCallSite("HandleDetectionProgressInfoAsync"), Log.Separator, uuid);
                            isPresent = true;
                            notify = true;
                        }
                        else
                        {
                            Log.DebugFormat("{0}{1}[Monitoring-internal]{1}{2}{1}Unit contact failed", Log.GetCallSite("HandleDetectionProgressInfoAsync"), Log.Separator, uuid);
                            // Absence is reported only after three consecutive failures in the
                            // cycle: if each attempt runs into the 3 s limit with 1 s pauses
                            // between, a silent unit is reported absent after about 3 + 1 + 3 + 1
                            // + 3 = 11 s.
                            if (++consecutiveFailureCount >= 3)
                            {
                                Log.DebugFormat("{0}{1}[Monitoring]{1}{2}{1}Unit contact failed - considered lost", Log.GetCallSite("HandleDetectionProgressInfoAsync"), Log.Separator, uuid);
                                isPresent = false;
                                notify = true;
                            }
                        }

                        // Notify (first time - if different)
                        if (notify)
                        {
                            // Enqueued with the monitoring token so the result of a removed unit
                            // is not posted; notifyProgressDone ends the loop after the pause
                            // below.
                            await progressQueue.EnqueueAsync(new PresenceProgressInfo(detectionProgressInfo, isPresent), detectionProgressInfo.MonitoringCancelToken).ConfigureAwait(false);
                            notifyProgressDone = true;
                        }

                        // The pause also follows the decisive attempt, so consecutive cycles are
                        // at least one second apart.
                        await Task.Delay(contactInterval, detectionProgressInfo.MonitoringCancelToken).ConfigureAwait(false);
                    }
                }
                catch (OperationCanceledException) { }
                catch (Exception ex)
                {
                    Log.Error(ex, "HandleDetectionProgressInfoAsync");
                }
            }

            // Cleanup
            await progressQueue.EnqueueAsync(detectionProgressInfo, detectionProgressInfo.MonitoringCancelToken).ConfigureAwait(false);
        }

        /// <summary>
        /// Compares a detection result with the last presence stored for the unit and reports only
        /// new units or changes to the caller queue. A change to present creates a fresh CTS and
        /// queues a ContextProgressInfo tied to it; a change to absent cancels and clears that CTS,
        /// which stops the unit's context retrieval. Its result type is not
        /// Task&lt;ContextProgressInfo&gt;, so the dispatcher never counts it as a running context
        /// retrieval.
        /// </summary>
        private async Task<PresenceProgressInfo> HandlePresenceProgressInfoAsync(PresenceProgressInfo presenceProgressInfo)
        {
            presenceProgressInfo.MonitoringCancelToken.ThrowIfCancellationRequested();

            bool reportProgress = false;

            using (await presenceDataDictionaryAsyncLock.LockAsync(presenceProgressInfo.MonitoringCancelToken).ConfigureAwait(false))
            {
                // Checked again after the lock wait, since RemoveUnitAsync or Dispose may cancel
                // the unit while this call was waiting.
                presenceProgressInfo.MonitoringCancelToken.ThrowIfCancellationRequested();

                // Check for changes in presence
                LastPresenceWithCTS entry;
                if (presenceDataDictionary.TryGetValue(presenceProgressInfo.Uuid, out entry)) // Existing entry
                {
                    // Repeated identical results, such as present after present on every cycle,
                    // change nothing and produce no caller report.
                    if (entry.IsPresentOnNetwork != presenceProgressInfo.IsPresentOnNetwork)
                    {
                        // Update entry
                        entry.IsPresentOnNetwork = presenceProgressInfo.IsPresentOnNetwork;

                        // Update presence
                        if (presenceProgressInfo.IsPresentOnNetwork)
                        {
                            // A new source per presence period, so a later loss cancels only this
                            // retrieval; the ContextProgressInfo built here also starts with
                            // freshly created marks.
                            entry.CTS = new CancellationTokenSource();
                            await progressQueue.EnqueueAsync(new ContextProgressInfo(presenceProgressInfo, entry.CTS.Token), presenceProgressInfo.MonitoringCancelToken).ConfigureAwait(false);
                        }
                        else
                        {
                            if (entry.CTS != null)
                            {
                                entry.CTS.Cancel();
                                entry.CTS.Dispose();
                                entry.CTS = null;
                            }
                        }

                        // need to report progress of presence change
                        reportProgress = true;
                    }
                }
                else // New entry
                {
                    // Update entry
                    entry = new LastPresenceWithCTS(presenceProgressInfo.IsPresentOnNetwork, null, new CancellationTokenSource());
                    // A first result creates the entry with its own CTS even when the unit is
                    // absent, but context retrieval is queued only if it is present.
                    presenceDataDictionary.Add(presenceProgressInfo.Uuid, entry);

                    // need to report progress of new presence
                    reportProgress = true;

                    // Update presence
                    if (presenceProgressInfo.IsPresentOnNetwork)
                    {
                        await progressQueue.EnqueueAsync(new ContextProgressInfo(presenceProgressInfo, entry.CTS.Token), presenceProgressInfo.MonitoringCancelToken).ConfigureAwait(false);
                    }
                }
            }

            // Notify user.
            if (reportProgress)
            {
                // Sent after the lock is released; presence reports leave the last two arguments
                // null, while context reports in HandleContextProgressInfoAsync leave the presence
                // argument null.
                await callerProgressQueue.EnqueueAsync(new MonitoringProgressInfo(presenceProgressInfo.Uuid, presenceProgressInfo.IsPresentOnNetwork, presenceProgressInfo.Uri, null, null), presenceProgressInfo.MonitoringCancelToken).ConfigureAwait(false);
            }

            return presenceProgressInfo;
        }
        /// <summary>
        /// Static delegate that completes the TaskCompletionSource passed as registration state, so
        /// a cancellation wakes the WhenAny below without capturing a closure per call.
        /// </summary>
        private static readonly Action<object> CancellationAction = obj => (obj as TaskCompletionSource<bool>).TrySetResult(true);
        /// <summary>
        /// Repeatedly fetches context for a present unit until its retrieval token is cancelled,
        /// forwarding new context or a known responsiveness to the caller and pacing calls by the
        /// retriever's delays. The retriever is resolved once per run with the message's marks
        /// object, which UpdateRetrieveContextMarks then changes in place after each response. At
        /// the end the message is re-queued; normally the loop ended because the retrieval token
        /// was cancelled, so the next dispatch of the message stops at the guard at the top.
        /// </summary>
        private async Task<ContextProgressInfo> HandleContextProgressInfoAsync(ContextProgressInfo contextProgressInfo)
        {
            contextProgressInfo.MonitoringCancelToken.ThrowIfCancellationRequested();
            contextProgressInfo.ContextRetrievalCancellationToken.ThrowIfCancellationRequested();

            string urn = contextProgressInfo.Urn;
            string uuid = contextProgressInfo.Uuid;
            UnitUri fullUri = contextProgressInfo.Uri;
            // Linked token for the retriever call, so either removing the unit or losing its
            // presence cancels an in-flight request.
            CancellationTokenSource cancellationTokenSource = CancellationTokenSource.CreateLinkedTokenSource(contextProgressInfo.MonitoringCancelToken, contextProgressInfo.ContextRetrievalCancellationToken);

            Debug.WriteLine("Context retrieval for " + uuid + " start");
            using (ILifetimeScope scope = IoCContainer.Instance.BeginLifetimeScope())
            {
                IContextRetriever contextRetriever = scope.Resolve<IContextRetriever>(new NamedParameter("urn", urn), new NamedParameter("uri", fullUri), new NamedParameter("retrieveContext", contextProgressInfo.RetrieveContextMarks), new NamedParameter("clientToken", Guid.NewGuid().ToString()));

                while (!contextProgressInfo.ContextRetrievalCancellationToken.IsCancellationRequested)
                {
                    try
                    {
                        Task<RetrieveContextAsyncTaskResponse> retrieveContextAsyncTask = RetrieveContextAsyncTask(uuid, contextRetriever, cancellationTokenSource.Token);
                        // LongCallThreshold bounds only the first wait below; reaching it does not
                        // abort the call.
                        Task timeoutTask = Task.Delay(LongCallThreshold);
                        Task waitingTask = Task.WhenAny(new Task[] { retrieveContextAsyncTask, timeoutTask });
                        TaskCompletionSource<bool> cancellationTask = new TaskCompletionSource<bool>();
                        using (contextProgressInfo.ContextRetrievalCancellationToken.Register(CancellationAction, cancellationTask))
                        {
                            // Returns when the call finishes, the threshold passes, or the
                            // retrieval token is cancelled, whichever comes first.
                            await Task.WhenAny(new Task[] { waitingTask, cancellationTask.Task }).ConfigureAwait(false);
                        }
                        bool wasCanceled = contextProgressInfo.ContextRetrievalCancellationToken.IsCancellationRequested;
                        RetrieveContextAsyncTaskResponse response = retrieveContextAsyncTask.IsCompleted ? retrieveContextAsyncTask.Result : null;
                        // Threshold reached without cancellation: from here the loop simply awaits
                        // the call, which still observes the linked token.
                        if (timeoutTask.IsCompleted && !wasCanceled)
                        {
                            wasCanceled = contextProgressInfo.ContextRetrievalCancellationToken.IsCancellationRequested;
                            response = await retrieveContextAsyncTask.ConfigureAwait(false);
                        }
                        else if (retrieveContextAsyncTask.IsCompleted)
                        {
                            wasCanceled = contextProgressInfo.ContextRetrievalCancellationToken.IsCancellationRequested;
                        }
                        // RetrieveContextAsyncTask turns any exception, a cancellation included,
                        // into an InError response rather than a cancelled task, so this check is
                        // what keeps such a response from reaching the caller once the unit is
                        // lost or removed.
                        if (wasCanceled)
                        {
                            break;
                        }

                        // wasCanceled == false
                        if (response != null)
                        {
                            // Update localy stored context for delta polling
                            if (response.Context != null)
                            {
                                contextProgressInfo.UpdateRetrieveContextMarks(response.Context);
                            }
                            // Notify user if valid new context is available.
                            if ((response.Context != null && response.Context != DeltaNoChangeContext.Instance) || response.Responsiveness != UnitResponsiveness.Unknown)
                            {
                                // Reported when there is context other than the
                                // DeltaNoChangeContext marker, or when responsiveness is anything
                                // but Unknown, such as SlowToRespond or InError from a failed
                                // call.
                                await callerProgressQueue.EnqueueAsync(new MonitoringProgressInfo(uuid, null, contextProgressInfo.Uri, response.Responsiveness, response.Context), contextProgressInfo.MonitoringCancelToken).ConfigureAwait(false);
                            }

                            // Delta polling indicated that we need to call again soon (use a shorter delay)
                            if (response.DelayBeforeCallingAgain)
                            {
                                Debug.WriteLine("Context retrieval for " + uuid + " end (delta)");
                                DateTime lastCallEndTime = DateTime.UtcNow;
                                // DelayBeforeCallingAgain is set only by the error paths of
                                // RetrieveContextAsyncTask, so this branch follows a 503 or a
                                // failed call and waits the retriever's delta-poll delay.
                                DateTime nextCallStartTime = lastCallEndTime + contextRetriever.DeltaPollDelayBeforeNextCall;

                                // Waits toward the target in slices: each pass sleeps
                                // MinimumTimeInterval unless the current second has no more than
                                // that interval left, in which case it sleeps all the remaining
                                // time, and it stops once within one interval of the target or
                                // when retrieval is cancelled. If MinimumTimeInterval were 200 ms
                                // and the clock stood 0.9 s into a second, 100 ms left is not
                                // above 200 ms, so the delay is the full time to
                                // nextCallStartTime.
                                while ((DateTime.UtcNow < nextCallStartTime) && !contextProgressInfo.ContextRetrievalCancellationToken.IsCancellationRequested)
                                {
                                    DateTime now = DateTime.UtcNow;
                                    if (now < (nextCallStartTime - MinimumTimeInterval))
                                    {
                                        try
                                        {
                                            // The delay uses the monitoring token, so a
                                            // retrieval-only cancellation is noticed at the next
                                            // check of the loop condition; a cancelled delay is
                                            // swallowed and the condition decides.
                                            await Task.Delay((TimeSpan.TicksPerSecond - (now.Ticks % TimeSpan.TicksPerSecond)) > MinimumTimeInterval.Ticks ? MinimumTimeInterval : (nextCallStartTime - now), contextProgressInfo.MonitoringCancelToken).ConfigureAwait(false);
                                        }
                                        catch (OperationCanceledException) { }
                                    }
                                    else
                                    {
                                        break;
                                    }
                                }

                                Debug.WriteLine("Context retrieval for " + uuid + " start (delta)");
                            }
                            else // Delta polling indicated that we just had one so no reason to hurry with the next
                            {
                                Debug.WriteLine("Context retrieval for " + uuid + " end");
                                DateTime lastCallEndTime = DateTime.UtcNow;
                                // After a call that did not fail, the wait is the retriever's
                                // default delay, sliced the same way as in the branch above.
                                DateTime nextCallStartTime = lastCallEndTime + contextRetriever.DefaultDelayBeforeNextCall;

                                while ((DateTime.UtcNow < nextCallStartTime) && !contextProgressInfo.ContextRetrievalCancellationToken.IsCancellationRequested)
                                {
                                    DateTime now = DateTime.UtcNow;
                                    if (now < (nextCallStartTime - MinimumTimeInterval))
                                    {
                                        try
                                        {
                                            await Task.Delay((TimeSpan.TicksPerSecond - (now.Ticks % TimeSpan.TicksPerSecond)) > MinimumTimeInterval.Ticks ? MinimumTimeInterval : (nextCallStartTime - now), contextProgressInfo.MonitoringCancelToken).ConfigureAwait(false);
                                        }
                                        catch (OperationCanceledException) { }
                                    }
                                    else
                                    {
                                        break;
                                    }
                                }

                                Debug.WriteLine("Context retrieval for " + uuid + " start");
                            }
                        }
                        else if (retrieveContextAsyncTask.Exception != null)
                        {
                            Debug.WriteLine("AGGREGATED EXCEPTIONS: " + retrieveContextAsyncTask.Exception.InnerExceptions.Count + " : " + retrieveContextAsyncTask.Exception.InnerExceptions[0]);
                        }
                    }
                    catch (OperationCanceledException)
                    {
                        // An OperationCanceledException outside the raced call, for example from
                        // the caller queue enqueue after the monitoring token was cancelled, ends
                        // the run like a cancellation.
                        break;
                    }
                }
            }
            Debug.WriteLine("Context retrieval for " + uuid + " end");

            // Cleanup
            await progressQueue.EnqueueAsync(contextProgressInfo, contextProgressInfo.MonitoringCancelToken).ConfigureAwait(false);

            return contextProgressInfo;
        }

        // RetrieveContextAsync Helper

        private async Task<RetrieveContextAsyncTaskResponse> RetrieveContextAsyncTask(string uuid, IContextRetriever contextRetriever, CancellationToken cancelToken)
        {
            // Never lets an exception escape: any failure of RetrieveNewContextAsync, cancellation
            // included, becomes a response with Context null and DelayBeforeCallingAgain set.
            RetrieveContextAsyncTaskResponse response = new RetrieveContextAsyncTaskResponse();
            try
            {
                response.Context = await contextRetriever.RetrieveNewContextAsync(cancelToken).ConfigureAwait(false);
            }
            catch (Exception ex)
            {
                // HTTP 503 is logged as busy and marked SlowToRespond; every other exception is
                // marked InError.
                if (ex is ServiceStack.WebServiceException && ((ServiceStack.WebServiceException)ex).StatusCode == 503) // Housekeeping busy
                {
                    Log.DebugFormat("{0}{1}[Monitoring-internal]{1}{2}{1}Context retrieval - server returned HTTP 503 - server busy", Log.GetCallSite("RetrieveContextAsyncTask"), Log.Separator, uuid);
                    response.DelayBeforeCallingAgain = true;
                    response.Responsiveness = UnitResponsiveness.SlowToRespond;
                }
                else
                {
                    response.DelayBeforeCallingAgain = true;
                    response.Responsiveness = UnitResponsiveness.InError;
                    StringBuilder sb = new StringBuilder();
                    Exception tempException = ex;
                    // Joins the messages of the exception and its inner chain, so an outer "A"
                    // wrapping an inner "B" is logged as "A - B".
                    do
                    {
                        sb.Append(tempException.Message);
                        tempException = tempException.InnerException;
                        if (tempException != null)
                        {
                            sb.Append(" - ");
                        }
                    } while (tempException != null);
                    Log.DebugFormat("{0}{1}[Monitoring-internal]{1}{2}{1}await GetAsync threw an exception: {3}", Log.GetCallSite("RetrieveContextAsyncTask"), Log.Separator, uuid, sb.ToString());
                }
            }
            return response;
        }

        // DATA

        private static readonly ILogger Log = LoggerManager.GetLogger(typeof(ContextAndPresenceMonitor));

        /// <summary>
        /// Time after which HandleContextProgressInfoAsync stops racing a call against cancellation
        /// and waits for it directly.
        /// </summary>
        private static readonly TimeSpan LongCallThreshold = TimeSpan.FromSeconds(5);

        private Thread monitoringThread, cleanupUnawaitedTasksThread;
        /// <summary>
        /// Internal message queue of DetectionProgressInfo and its subclasses, fed by AddUnitAsync
        /// and the handlers and drained only by the dispatcher thread.
        /// </summary>
        private AsyncProducerConsumerQueue<object> progressQueue = new AsyncProducerConsumerQueue<object>();
        /// <summary>
        /// Caller's output queue supplied by Initialize; presence and context reports go here.
        /// </summary>
        private AsyncProducerConsumerQueue<MonitoringProgressInfo> callerProgressQueue;
        private bool isDisposed;

        private AsyncLock detectionDataDictionaryAsyncLock = new AsyncLock();
        /// <summary>
        /// Registered units by UUID with their endpoints and monitoring CTS, guarded by
        /// detectionDataDictionaryAsyncLock.
        /// </summary>
        private Dictionary<string, LastPresenceWithCTS> detectionDataDictionary = new Dictionary<string, LastPresenceWithCTS>(); // requires detectionDataLock

        private AsyncLock presenceDataDictionaryAsyncLock = new AsyncLock();
        /// <summary>
        /// Last reported presence per UUID plus the context retrieval CTS; an entry appears on a
        /// unit's first detection result and goes with RemoveUnitAsync, a changed re-add, or
        /// Dispose.
        /// </summary>
        private Dictionary<string, LastPresenceWithCTS> presenceDataDictionary = new Dictionary<string, LastPresenceWithCTS>(); //  requires presenceLock

        private AsyncLock unawaitedTasksListAsyncLock = new AsyncLock();
        /// <summary>
        /// Started handler tasks with their UUIDs, added by the dispatcher and pruned by the
        /// cleanup thread.
        /// </summary>
        private List<Tuple<string, Task>> unawaitedTasksList = new List<Tuple<string, Task>>(); // requires unawaitedTasksListLock

        /// <summary>
        /// Cancelled at shutdown to unblock Dequeue and the cleanup pause; the dispatcher's finally
        /// disposes it and sets the field to null, which other code checks before use.
        /// </summary>
        private CancellationTokenSource disposeCTS = new CancellationTokenSource();
    }
}
