/*
 * Checks and trims a decoder pipeline's module graph. Prune runs the general pruning pass with a
 * local endpoint rule, then removes each LocalAudioOut on ports 0 to 3 that has no LocalVideoOut
 * on the same port, reporting removals through the optional callback. Validate runs eight checks
 * in a fixed order against one shared list, and each check only appends PipelineViolation entries
 * holding a message and the IDs involved. Nothing is thrown for an invalid pipeline, and one
 * module can appear in several violations.
 */
using SV2.Types.Decoder.Execution;
using SV2.Types.Extensions;
using System;
using System.Collections.Generic;
using System.Linq;
using SettingsFormats = SV2.Types.Decoder;

namespace SV2.Types.Decoder.Extensions
{
    public static class PipelineExtensions
    {
        /// <summary>
        /// Two modes match when their frame sizes are equal and their frame rates, converted to
        /// double, pass PpmCompare with the tolerance argument 0.00025. Only the multi-screen
        /// layout check uses this.
        /// </summary>
        internal static bool VideoModesMatch(VideoMode a, VideoMode b) { return a.FrameSize == b.FrameSize && a.FrameRate.AsDouble().PpmCompare(b.FrameRate.AsDouble(), 0.00025); }
        /// <summary>
        /// LocalAudioOut modules at or below this port index are paired with the LocalVideoOut of
        /// the same index. Prune removes such a module when its video partner is absent, and
        /// Validation treats higher indexes like VideoPanel.
        /// </summary>
        public const int MaxPairedLocalAudioPortIndex = 3;

        /// <summary>
        /// Message for a multi-output layout that feeds a LocalVideoOut not set to
        /// UseExplicitVideoParameters.
        /// </summary>
        public const string MultiScreenLayoutVideoModeMustBeForced
            = "Multi-screen layout cannot be linked to a LocalVideoOut with an non-explicit video mode";

        public static SettingsFormats.PipelineSettings Settings(this Pipeline pipeline)
        {
            // Takes the first PipelineSettings module, or null when none is present. The as cast
            // keeps the result null on no match.
            return pipeline.Modules.FirstOrDefault(p => p is SettingsFormats.PipelineSettings) as SettingsFormats.PipelineSettings;
        }

        /// <summary>
        /// Removes all disabled modules and references to them. Also removes LocalAudioOut that don't have an associated video output.
        /// </summary>
        /// <param name="pipeline">The pipeline.</param>
        /// <param name="danglingModuleAction">Action that is called for each module that is removed</param>
        public static void Prune(this Pipeline pipeline, Action<IModule> danglingModuleAction = null)
        {
            // First pass: the two-argument Prune, with the local Validation function as the
            // endpoint predicate. Local functions are hoisted, so it can be used before its
            // declaration.
            pipeline.Prune(danglingModuleAction, Validation);

            // These queries are lazy and are read only in the foreach below, so they see the
            // pipeline left by the first pass. Ports above the limit are excluded, which means
            // unpaired high-port audio outputs are never removed here.
            var localAudioOut = pipeline.Modules
                .Select(m => m as LocalAudioOut)
                .Where(p => p != null)
                .Where(p => p.PortIndex <= MaxPairedLocalAudioPortIndex);

            var localVideoOutList = pipeline.Modules
                .Select(m => m as LocalVideoOut)
                .Where(p => p != null);

            // ToList fixes the set of audio outputs to remove before the loop body runs
            // PruneModule, so the lazy queries are not re-enumerated mid-pruning. Example: audio
            // on ports 0 and 2 with video only on port 0 gives one candidate, the port-2 audio.
            foreach (var module in localAudioOut.Where(localAudio => !localVideoOutList.Any(localVideo => localVideo.PortIndex == localAudio.PortIndex)).ToList())
            {
                // The custom predicate singles out the current audio output and hands every other
                // module to the default predicate, keeping the default behaviour for the rest of
                // the graph.
                PipelineBaseExtensions.PruneModule(pipeline, module, danglingModuleAction, Validation,
                    (IModule m, Action<IModule> d, Func<IModule, ModuleEndpoint, bool> v) =>
                    {
                        var keepModule = true;

                        // Reference comparison, because == on interface-typed variables compares
                        // references. For the targeted module, the callback fires and true is
                        // returned.
                        if (module == m)
                        {
                            d?.Invoke(m);
                        }
                        else
                        {
                            keepModule = PipelineBaseExtensions.DefaultPruneModulePredicate(m, d, v);
                        }

                        return keepModule;
                    });
            }


            // Returns true for any module that is neither a VideoPanel nor a LocalAudioOut above
            // port 3. For those two kinds, it returns false only for the In endpoint. Example: a
            // LocalAudioOut on port 5 gives false for In and true for Out.
            bool Validation(IModule e, ModuleEndpoint endPoint)
            {
                if (!(e is VideoPanel))
                {
                    if (!(e is LocalAudioOut audioOut) || audioOut.PortIndex <= MaxPairedLocalAudioPortIndex)
                    {
                        return true;
                    }
                }

                return endPoint != ModuleEndpoint.In;
            }
        }

        /// <summary>
        /// Validate the pipeline, returning violations to the service contract (in human readable form)
        /// </summary>
        /// <param name="pipeline"></param>
        /// <returns></returns>
        public static IEnumerable<PipelineViolation> Validate(this Pipeline pipeline)
        {
            // All checks append to this single list, so the output order follows the call order
            // below. The list itself is returned, and it is empty when no check fires.
            var violations = new List<PipelineViolation>();
            pipeline.CheckNullModuleCollections(violations);
            pipeline.CheckUniqueModuleIDs(violations);
            pipeline.CheckAllModulesReferenced(violations);
            pipeline.CheckConnectionIntegrity(violations);
            pipeline.CheckConnectionConstraints(violations);
            pipeline.CheckLayoutViolations(violations);
            pipeline.CheckNetworkModulesViolations(violations);
            pipeline.CheckPixelFormatViolations(violations);
            return violations;
        }


        /// <summary>
        /// However many null entries there are, they yield one violation with no module IDs. A
        /// non-null module can add two more violations if it implements both IInModules and
        /// IOutModules and both collections are null.
        /// </summary>
        public static void CheckNullModuleCollections(this Pipeline pipeline, List<PipelineViolation> violations)
        {
            if (pipeline.Modules.Any(p => p == null))
            {
                violations.Add(new PipelineViolation
                {
                    Message = "Pipeline contains null reference module (may be a deserialization issue)",
                });
            }

            foreach (var module in pipeline.Modules.Where(p => p != null))
            {
                if (module is IInModules inModules && inModules.Ins == null)
                {
                    violations.Add(new PipelineViolation
                    {
                        Message = "Module's Ins collection cannot be null",
                        ModuleIDs = new List<Guid> { module.ModuleID }
                    });
                }

                if (module is IOutModules outModules && outModules.Outs == null)
                {
                    violations.Add(new PipelineViolation
                    {
                        Message = "Module's Outs collection cannot be null",
                        ModuleIDs = new List<Guid> { module.ModuleID }
                    });
                }
            }
        }

        public static void CheckUniqueModuleIDs(this Pipeline pipeline, List<PipelineViolation> violations)
        {
            // A null value means the ID was seen once. A non-null value is the single violation
            // for an ID seen again. Example: IDs A, B, A, A give one violation for A and none for
            // B.
            var seenModuleIDs = new Dictionary<Guid, PipelineViolation>();

            foreach (var module in pipeline.Modules.Where(p => p != null))
            {
                var foundVios = true;
                if (!seenModuleIDs.ContainsKey(module.ModuleID))
                {
                    seenModuleIDs.Add(module.ModuleID, null);
                    foundVios = false;
                }
                if (foundVios)
                {
                    if (seenModuleIDs[module.ModuleID] == null)
                    {
                        seenModuleIDs[module.ModuleID] = new PipelineViolation
                        {
                            Message = "All modules part of a pipeline must have unique ModuleID properties",
                            ModuleIDs = new List<Guid> { module.ModuleID }
                        };
                    }
                }
            }
            // Only IDs met more than once have a non-null entry here.
            foreach (var vio in seenModuleIDs.Values.Where(p => p != null))
            {
                violations.Add(vio);
            }
        }

        /// <summary>
        /// Every module reached through Ins() or Outs() must match a non-null pipeline module by
        /// ModuleID. Matching is by ID, not by reference, so a different object with a listed ID
        /// passes. Each bad link adds the missing module's ID first, then the referrer's.
        /// </summary>
        public static void CheckAllModulesReferenced(this Pipeline pipeline, List<PipelineViolation> violations)
        {
            foreach (var module in pipeline.Modules.Where(p => p != null))
            {
                foreach (var inModule in module.Ins())
                {
                    if (!pipeline.Modules.Any(p => p != null && p.ModuleID == inModule.ModuleID))
                    {
                        EmitBadReferenceToModule(inModule, module);
                    }
                }
                foreach (var outModule in module.Outs())
                {
                    if (!pipeline.Modules.Any(p => p != null && p.ModuleID == outModule.ModuleID))
                    {
                        EmitBadReferenceToModule(outModule, module);
                    }
                }
            }

            // Local functions
            // ===============

            void EmitBadReferenceToModule(IModule badModuleRef, IModule refOrigin)
            {
                violations.Add(new PipelineViolation
                {
                    Message = "All modules referenced in the pipeline modules are listed in the pipeline module list",
                    ModuleIDs = new List<Guid> { badModuleRef.ModuleID, refOrigin.ModuleID }
                });
            }
        }

        /// <summary>
        /// Links are compared by ID. If A lists B in Ins but B does not list A in Outs, the
        /// violation is emitted while visiting A. The check follows the neighbour object directly,
        /// even when that neighbour is not in the pipeline list.
        /// </summary>
        public static void CheckConnectionIntegrity(this Pipeline pipeline, List<PipelineViolation> violations)
        {
            // For each module, if it connects to another module, then it must be connected both ways
            foreach (var module in pipeline.Modules.Where(p => p != null))
            {
                foreach (var inModule in module.Ins())
                {
                    if (!inModule.Outs().Any(p => p.ModuleID == module.ModuleID))
                    {
                        EmitBadConnection(inModule, module);
                    }
                }

                foreach (var outModule in module.Outs())
                {
                    if (!outModule.Ins().Any(p => p.ModuleID == module.ModuleID))
                    {
                        EmitBadConnection(outModule, module);
                    }
                }
            }

            // Local functions
            // ===============

            void EmitBadConnection(IModule badModuleRef, IModule refOrigin)
            {
                violations.Add(new PipelineViolation
                {
                    Message = "A module's connections must be reciprocal (in both directions)",
                    ModuleIDs = new List<Guid> { badModuleRef.ModuleID, refOrigin.ModuleID }
                });
            }
        }

        /// <summary>
        /// Each neighbour's runtime type is checked with the current module's CanConnect for the
        /// side where the neighbour sits. Both ends of a link are checked separately, so one
        /// rejected pair can produce two violations, one from each module.
        /// </summary>
        public static void CheckConnectionConstraints(this Pipeline pipeline, List<PipelineViolation> violations)
        {
            // For each module, ensure that the connections are compatible
            foreach (var module in pipeline.Modules.Where(p => p != null))
            {
                foreach (var inModule in module.Ins())
                {
                    if (!module.CanConnect(ModuleEndpoint.In, inModule.GetType()))
                    {
                        EmitBadConnection(inModule, module);
                    }
                }
                foreach (var outModule in module.Outs())
                {
                    if (!module.CanConnect(ModuleEndpoint.Out, outModule.GetType()))
                    {
                        EmitBadConnection(outModule, module);
                    }
                }
            }
            // Local functions
            // ===============

            void EmitBadConnection(IModule badModuleRef, IModule refOrigin)
            {
                violations.Add(new PipelineViolation
                {
                    Message = "A module's connections must respect the CanConnect constraints",
                    ModuleIDs = new List<Guid> { badModuleRef.ModuleID, refOrigin.ModuleID }
                });
            }
        }

        private static void CheckLayoutViolations(this Pipeline pipeline, IList<PipelineViolation> violations)
        {
            // Only layouts that are modules of the pipeline are inspected, and only through their
            // own Outs collection.
            var videoLayoutList = pipeline.Modules
                                          .Select(m => m as VideoLayout)
                                          .Where(p => p != null);

            foreach (var layout in videoLayoutList)
            {
                var localVideoOutList = layout.Outs
                                         .Select(m => m as LocalVideoOut)
                                         .Where(p => p != null);

                // Skip(1).Any() tests for two or more LocalVideoOut outputs without counting them
                // all. Layouts with zero or one such output get no checks.
                if (localVideoOutList.Skip(1).Any())
                {
                    // Multi output layout - forced video mode operation is mandatory
                    var localVideoOut0List = localVideoOutList.Where(p => p.Settings.ModeOperation == VideoOutModeOperation.UseExplicitVideoParameters);

                    // The first list holds outputs with an explicit mode and the second holds all
                    // others, so every output falls into exactly one of them.
                    var localVideoOut1List = localVideoOutList.Where(p => p.Settings.ModeOperation != VideoOutModeOperation.UseExplicitVideoParameters);

                    // One violation lists the layout ID first, followed by every output lacking an
                    // explicit mode.
                    if (localVideoOut1List.Any())
                    {     // Have some violators
                        violations.Add(new PipelineViolation
                        {
                            Message = MultiScreenLayoutVideoModeMustBeForced,
                            ModuleIDs = new List<Guid>(new[] { layout.ModuleID }.Concat(localVideoOut1List.Select(p => p.ModuleID)))
                        });
                    }

                    // The first explicit output sets the reference mode. When there is none,
                    // FirstOrDefault returns the default value, but the explicit list is then
                    // empty, so no output is compared.
                    var forcedVideoMode = localVideoOut0List.Select(p => p.Settings.ForcedVideoOutMode.VideoMode).FirstOrDefault();

                    // Example: explicit outputs at 1920x1080 and 3840x2160 differ in FrameSize, so
                    // the second is reported whatever its frame rate.
                    var guilty = localVideoOut0List.Where(p => !VideoModesMatch(p.Settings.ForcedVideoOutMode.VideoMode, forcedVideoMode));

                    if (guilty.Any())
                    {     // Have some violators
                        violations.Add(new PipelineViolation
                        {
                            Message = "Multi-screen layout all LocalVideoOut must share the same video mode",
                            ModuleIDs = new List<Guid>(new[] { layout.ModuleID }.Concat(guilty.Select(p => p.ModuleID)))
                        });
                    }

                    // The flag is rejected only on layouts with two or more LocalVideoOut outputs.
                    if (layout.Settings.MatchSourceResolutionWhenPossible)
                    {
                        violations.Add(new PipelineViolation
                        {
                            Message = "Multi-screen layout shall not have the flag MatchSourceResolutionWhenPossible",
                            ModuleIDs = new List<Guid>(new[] { layout.ModuleID })
                        });
                    }
                }
            }
        }

        private static void CheckNetworkModulesViolations(this Pipeline pipeline, IList<PipelineViolation> violations)
        {
            // Each loop casts every module to one closed NetReceiver type. Null modules and other
            // types become null and are skipped.
            foreach (var netReceiverMp2Ts in pipeline.Modules.Select(p => p as NetReceiver<NetReceiverSettingsMP2TS>))
            {
                if (netReceiverMp2Ts != null)
                {
                    // The address must be non-empty only in Multicast. Other routing schemes
                    // accept an empty address.
                    if (netReceiverMp2Ts.Settings.RoutingScheme == RoutingScheme.Multicast
                        && string.IsNullOrEmpty(netReceiverMp2Ts.Settings.Address))
                    {
                        EmitViolation(netReceiverMp2Ts, "The address of a NetReceiver<MPEG-2 TS> cannot be null in Multicast");
                    }
                }
            }

            foreach (var netReceiverRtp in pipeline.Modules.Select(p => p as NetReceiver<NetReceiverSettingsRTP>))
            {
                if (netReceiverRtp != null)
                {
                    if (netReceiverRtp.Settings.RoutingScheme == RoutingScheme.Multicast
                        && string.IsNullOrEmpty(netReceiverRtp.Settings.Address))
                    {
                        EmitViolation(netReceiverRtp, "The address of a NetReceiver<RTP> cannot be null in Multicast");
                    }
                }
            }

            foreach (var netReceiverRtsp in pipeline.Modules.Select(p => p as NetReceiver<NetReceiverSettingsRTSP>))
            {
                if (netReceiverRtsp != null)
                {
                    // Only null is rejected here.
                    if (netReceiverRtsp.Settings.Uri == null)
                    {
                        EmitViolation(netReceiverRtsp, "The URI of a NetReceiver<RTSP> cannot be null");
                    }
                }
            }

            // This loop handles NetReceiver<NetReceiverSettingsSRT>. UnicastAddress is required in
            // Caller and RendezVous modes, while any other mode skips the check.
            foreach (var netReceiverRtsp in pipeline.Modules.Select(p => p as NetReceiver<NetReceiverSettingsSRT>))
            {
                if (netReceiverRtsp != null)
                {
                    if (netReceiverRtsp.Settings.Mode == SrtConnectionMode.Caller
                        || netReceiverRtsp.Settings.Mode == SrtConnectionMode.RendezVous)
                    {
                        if (string.IsNullOrEmpty(netReceiverRtsp.Settings.UnicastAddress))
                        {
                            EmitViolation(netReceiverRtsp, "The encoder address of a NetReceiver<SRT> cannot be null with a connection type Caller or RendezVous");
                        }
                    }
                }
            }

            // Local functions
            // ===============

            void EmitViolation(IModule module, string message)
            {
                // Each failing receiver gets its own violation carrying only its ID.
                violations.Add(new PipelineViolation
                {
                    Message = message,
                    ModuleIDs = new List<Guid> { module.ModuleID }
                });
            }
        }

        private static void CheckPixelFormatViolations(this Pipeline pipeline, List<PipelineViolation> violations)
        {
            // Only LocalVideoOut modules using UseExplicitPixelFormat are checked, and each gives
            // at most one violation because the two branches exclude each other.
            foreach (var module in pipeline.Modules.Where(p => p != null))
            {
                if (module is LocalVideoOut localVideoOut 
                    && localVideoOut.Settings.PixelFormatModeOperation == PixelFormatModeOperation.UseExplicitPixelFormat)
                {
                    // Enum.IsDefined rejects values that have no named PixelFormat member, such as
                    // a number cast into the enum.
                    if (!Enum.IsDefined(typeof(PixelFormat), localVideoOut.Settings.ForcedVideoOutMode.PixelFormat))
                    {
                        violations.Add(new PipelineViolation
                        {
                            Message = "The pixel format is invalid.",
                            ModuleIDs = new List<Guid> { module.ModuleID }
                        });
                    }
                    else
                    {
                        var pixelFormat = localVideoOut.Settings.ForcedVideoOutMode.PixelFormat;
                        // Both 4:0:0 formats, 8-bit and 10-bit, are rejected for local output even
                        // though they are defined members.
                        if (pixelFormat == PixelFormat.Ufix8_4_0_0 || pixelFormat == PixelFormat.Ufix10_4_0_0)
                        {
                            violations.Add(new PipelineViolation
                            {
                                Message = "The pixel format 4:0:0 is not supported with a LocalVideoOut.",
                                ModuleIDs = new List<Guid> { module.ModuleID }
                            });
                        }
                    }
                }
            }
        }
    }
}
