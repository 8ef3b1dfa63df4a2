/*
 * Keeps a cache Context in step with newer data using per-part version counters stored in its
 * MarkMap. UpdateFrom copies each part whose source mark is higher, and wipes the cache first when
 * the boot key mark rises. UpdateFromAndFillResponse detects changes by value, bumps the cache
 * marks, then builds a reply holding only the parts newer than a requester's marks. Logs follow
 * their own NewLogsKey counter and are appended into a buffer capped at MaxDevCacheLogLines
 * entries.
 */
using System;
using System.Linq;
using SV2.Types.Extensions;
using Settings = SV2.Types.Decoder.ContextDetails.Settings;

namespace SV2.Types.Decoder.Extensions
{
    using SV2.Types.Decoder.ContextDetails;

    public static class ContextExtensions
    {
        /// <summary>
        /// Upper bound on the entries kept in a cache's NewLogs, and on the entries taken from one
        /// source in a single copy.
        /// </summary>
        public const int MaxDevCacheLogLines = 1000;

        /// <summary>
        /// Copies from source new data to decoder cache (only data that has updated version)
        /// </summary>
        public static void UpdateFrom(this Context cache, Context source)
        {
            if (cache.MarkMap == null)
            {
                cache.MarkMap = new MarkMap();
            }


            // Check if boot key has changed.
            if (cache.NeedUpdate(source, "General.BootKey"))
            {
                // Emptying all marks makes each later comparison see the cache as version 0, so
                // every part whose source mark is above 0 is copied again below.
                cache.Reset();
            }

            // These two marks are copied without any content, and a newer user account key, unlike
            // the boot key, clears nothing.
            foreach (var fieldId in new[] { "General.BootKey", "General.UserAccountKey" })
            {
                if ( cache.NeedUpdate(source, fieldId))
                {
                    cache.SetMark(fieldId, source.GetMark(fieldId).Value);
                }
            }

            // Runs the copy only when the source mark is strictly higher, and first raises the
            // cache mark to the source's value.
            void AssignField(string markName, Action action)
            {
                if (cache.NeedUpdate(source, markName))
                {
                    cache.SetMark(markName, source.GetMark(markName).Value);
                    action();
                }
            }

            // Creates Info on demand so a single sub-part can be stored, while sub-parts whose
            // marks are not newer keep their current values.
            void AssignInfo(Action action)
            {
                if (cache.Info == null)
                {
                    cache.Info = new Information();
                }

                action();
            }

            AssignField("Info.StaticInformationKey", () => AssignInfo(() =>
                cache.Info.StaticInformation = source.Info.StaticInformation.DeepCloneInferred()));
            AssignField("Info.VersionsInformationKey", () => AssignInfo(() =>
                cache.Info.VersionsInformation = source.Info.VersionsInformation.DeepCloneInferred()));
            AssignField("Info.GenericInformationKey", () => AssignInfo(() =>
                cache.Info.GenericInformation = source.Info.GenericInformation.DeepCloneInferred()));
            AssignField("Info.PipelineInformationKey", () => AssignInfo(() =>
                cache.Info.PipelineInformation = source.Info.PipelineInformation.DeepCloneInferred()));
            AssignField("Info.StreamInformationKey", () => AssignInfo(() =>
                cache.Info.StreamsInformation = source.Info.StreamsInformation.DeepCloneInferred()));
            AssignField("SettingsKey", () =>
                cache.Settings = source.Settings.DeepCloneInferred());
            AssignField("StatisticsKey", () =>
                cache.Statistics = source.Statistics.DeepCloneInferred());

            // Logs are appended rather than replaced, so they follow NewLogsKey instead of going
            // through AssignField.
            CopyNewLogs(source, cache);
        }

        /// <summary>
        /// Folds changes from source into cache by value, then returns a new Context holding only
        /// the parts whose cache marks exceed the requester's marks.
        /// </summary>
        public static Context UpdateFromAndFillResponse(this Context cache, Context source, MarkMap requestMarkMap)
        {
            if (cache.Info == null)
            {
                cache.Info = new Information();
            }

            // The comparison is false only when source has this part and it differs, so a missing
            // part in source leaves the cache part and its mark untouched.
            if (source.Info?.StaticInformation?.Equals(cache.Info.StaticInformation) == false)
            {
                cache.IncMark("Info.StaticInformationKey");
                cache.Info.StaticInformation = source.Info.StaticInformation.DeepCloneInferred();
            }

            if (source.Info?.VersionsInformation?.Equals(cache.Info.VersionsInformation) == false)
            {
                cache.IncMark("Info.VersionsInformationKey");
                cache.Info.VersionsInformation = source.Info.VersionsInformation.DeepCloneInferred();
            }

            if (source.Info?.GenericInformation?.Equals(cache.Info.GenericInformation) == false)
            {
                cache.IncMark("Info.GenericInformationKey");
                cache.Info.GenericInformation = source.Info.GenericInformation.DeepCloneInferred();
            }

            if (source.Info?.PipelineInformation?.Equals(cache.Info.PipelineInformation) == false)
            {
                cache.IncMark("Info.PipelineInformationKey");
                cache.Info.PipelineInformation = source.Info.PipelineInformation.DeepCloneInferred();
            }

            if (source.Info?.StreamsInformation?.Equals(cache.Info.StreamsInformation) == false)
            {
                cache.IncMark("Info.StreamInformationKey");
                cache.Info.StreamsInformation = source.Info.StreamsInformation.DeepCloneInferred();
            }


            CopyNewLogs(source, cache);

            if (source.Settings?.Equals(cache.Settings) == false)
            {
                cache.IncMark("SettingsKey");
                cache.Settings = source.Settings.DeepCloneInferred();
            }

            if (source.Statistics?.Equals(cache.Statistics) == false)
            {
                cache.IncMark("StatisticsKey");
                cache.Statistics = source.Statistics.DeepCloneInferred();
            }

            // Starting from the requester's marks makes UpdateFrom copy only newer parts: with a
            // requested SettingsKey of 3 and a cache SettingsKey of 4 the settings are included,
            // while a part whose marks are equal is left out.
            var result = new Context
            {
                MarkMap = requestMarkMap.DeepCloneInferred()
            };
            result.UpdateFrom(cache);
            return result;
        }

        /// <summary>
        /// A missing cache mark counts as 0, and a missing source mark or equal marks give false.
        /// </summary>
        public static bool NeedUpdate(this Context cache, Context source, string markName)
        {
            var cacheMark = cache.GetMark(markName) ?? 0;
            var sourceMark = source.GetMark(markName);
            return sourceMark.HasValue && sourceMark > cacheMark;
        }

        /// <summary>
        /// Returns null, not 0, when the map or the key is absent, so each caller picks its own
        /// default.
        /// </summary>
        public static ulong? GetMark(this Context instance, string markName)
        {
            return (instance.MarkMap ?? new MarkMap()).TryGetValue(markName, out var mark) ? mark : (ulong?)null;
        }

        public static void Reset(this Context instance)
        {
            instance.MarkMap = new MarkMap();
            instance.Info = null;
            instance.Settings = null;
            instance.NewLogs = null;
            instance.Statistics = null;
        }

        /// <summary>
        /// Overwrites unconditionally, so the mark can also move backwards.
        /// </summary>
        public static void SetMark(this Context instance, string markName, ulong value)
        {
            if (instance.MarkMap == null)
            {
                instance.MarkMap = new MarkMap();
            }

            instance.MarkMap[markName] = value;
        }

        /// <summary>
        /// An absent mark becomes 1 on its first increment.
        /// </summary>
        public static void IncMark(this Context instance, string markName)
        {
            instance.SetMark(markName, (instance.GetMark(markName) ?? 0) + 1);
        }

        /// <summary>
        /// Wraps all messages into a single entry joined by newlines, but advances NewLogsKey by
        /// the message count: for a key of 5 and three messages, the key becomes 8 and one entry is
        /// appended, and an empty call adds nothing.
        /// </summary>
        public static void Log(this Context dstContext, params string[] messages)
        {
            var time = new SystemTime(DateTime.UtcNow);

            var srcContext = new Context
            {
                MarkMap = new MarkMap
                {
                    ["NewLogsKey"] = (dstContext.GetMark("NewLogsKey") ?? 0) + (ulong)messages.Length
                },
                NewLogs = new[]
                {
                    new LogMessage
                    {
                        Time = time,
                        Message = string.Join("\n", messages)
                    }
                }
            };

            CopyNewLogs(srcContext, dstContext);
        }

        private static void CopyNewLogs(Context source, Context cache)
        {
            // Add new log messages
            var startSrc = (long)(source?.GetMark("NewLogsKey") ?? 0);
            var startDst = (long)(cache?.GetMark("NewLogsKey") ?? 0);

            if (startSrc > startDst)
            {
                cache.SetMark("NewLogsKey", (ulong)startSrc);

                var logs = source.NewLogs;
                // Only the newest source entries are taken: a source holding 8 logs at key 12,
                // against a cache key of 10, gives a length of 2, which is the last two source
                // entries.
                var length = (int)Math.Min(Math.Min(logs.Count(), startSrc - startDst), MaxDevCacheLogLines); // how many new log lines
                
                var dstLength = Math.Min((cache.NewLogs?.Length ?? 0) + length, MaxDevCacheLogLines);
                var dst = new LogMessage[dstLength];

                // Number of existing cache entries kept, taken from the tail: with 998 cached
                // entries and 5 new ones, dstLength is 1000 and the 995 newest old entries come
                // before the new ones.
                var dstStart = dstLength - length;
                if (dstStart > 0)
                {
                    Array.Copy(cache.NewLogs, cache.NewLogs.Length - dstStart, dst, 0, dstStart);
                }
                Array.Copy(logs, logs.Count() - length, dst, dstStart, length);

                cache.NewLogs = dst;
            }
        }
    }
}
