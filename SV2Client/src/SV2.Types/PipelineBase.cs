/*
 * Holds an audio/video pipeline as a list of modules whose links (a single In/Out, or lists of
 * Ins/Outs) form a graph, and edits that graph through Connect, Disconnect and
 * DisconnectAndRemove. Each edit first refuses a frozen pipeline, then checks membership and
 * endpoint types. Freezing replaces every link with a ModuleMarker that carries only the linked
 * module's ID and type name. Unfreezing looks those IDs up in an index of Modules and restores the
 * object links. IsFrozen is derived lazily from whether any link is a marker, and Equals,
 * GetHashCode and ToString walk the same links. Prune removes modules with unconnected endpoints
 * and cascades to their former neighbours.
 */
#region Using Statements

using ServiceStack;
using SV2.Types.Extensions;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;

#endregion

namespace SV2.Types
{
    #region PipelineBase (Class)

    /// <summary>
    /// Audio/Video processing pipeline.
    /// </summary>
    [Serializable]
    [DataContract]
    public class PipelineBase : IEquatable<PipelineBase>
    {
        #region Properties

        /// <summary>
        /// Serialized member list; while the pipeline is frozen, the links inside these modules are
        /// ModuleMarker placeholders rather than references to other entries of this list.
        /// </summary>
        [DataMember]
        [ApiMember(Name = "Modules", Description = "Collection of modules in the audio/video processing pipeline.", AllowMultiple = true)]
        public List<IModule> Modules { get; set; }

        /// <summary>
        /// Cache for IsFrozen: null until the first read or an internal set; once filled it isn't
        /// recomputed when Modules or links change later.
        /// </summary>
        private bool? isFrozen;

        [IgnoreDataMember]
        public bool IsFrozen {
            // On the first read the cache is filled by scanning all links with
            // FrozenPipelinePredicate; later reads return the stored value without scanning.
            get
            {
                if (!isFrozen.HasValue) {
                    isFrozen = FrozenPipelinePredicate(this);
                }
                return isFrozen.Value;
            }
            // The freeze and unfreeze helpers set this directly, so the flag matches the link
            // state without another scan.
            internal set
            {
                isFrozen = value;
            }
        }
    
        #endregion Properties

        #region Constructors

        /// <summary>
        /// Constructor.
        /// </summary>
        public PipelineBase() {
            // Starts empty so that Equals, GetHashCode and the freeze helpers can enumerate
            // Modules without a null check.
            Modules = new List<IModule>();
        }

        #endregion Constructors

        #region Methods

        #region Operator Overloads

        /// <summary>
        /// Reference-equal operands, including two nulls, are equal; exactly one null is unequal;
        /// otherwise Equals decides. The casts to object keep the null tests from calling this
        /// operator again.
        /// </summary>
        public static bool operator ==(PipelineBase left, PipelineBase right) {
            if(ReferenceEquals(left, right)) {
                return true;
            }

            if(((object)left == null) || ((object)right == null)) {
                return false;
            }

            return left.Equals(right);
        }

        /// <summary>
        /// Defined through == so that both operators share the same null handling.
        /// </summary>
        public static bool operator !=(PipelineBase left, PipelineBase right) {
            return !(left == right);
        }

        #endregion Operator Overloads

        /// <summary>
        /// A link counts as frozen only when it is a ModuleMarker placeholder; real module objects
        /// return false.
        /// </summary>
        public static readonly Func<IModule, bool> FrozenModulePredicate = (p) =>
        {
            if (p is ModuleMarker) {
                return true;
            }
            return false;
        };

        /// <summary>
        /// A pipeline counts as frozen as soon as any module has at least one marker among its
        /// Outs() or Ins(), so an empty pipeline is not frozen.
        /// </summary>
        public static readonly Func<PipelineBase, bool> FrozenPipelinePredicate = (g) => g.Modules.Any(p =>
        {
            if (p.Outs().Any(FrozenModulePredicate)) {
                return true;
            } else if (p.Ins().Any(FrozenModulePredicate)) {
                return true;
            }

            return false;
        });

        /// <summary>
        /// Provides a strongly typed reference to pipeline modules.
        /// </summary>
        /// <typeparam name="T">Type of the module to get</typeparam>
        /// <returns>List of <see cref="IModule"/> that are of the specified type.</returns>
        public static List<T> GetModulesOfType<T>(IEnumerable<IModule> modules)
            where T : class, IModule
        {
            // Filters with an as-cast, so entries of other types and null entries are skipped and
            // source order is kept; a null modules argument fails at the foreach.
            var filteredList = new List<T>();

            foreach (var module in modules) {
                var typedModule = module as T;
                if (typedModule != null) {
                    filteredList.Add(typedModule);
                }
            }

            return filteredList;
        }

        /// <summary>
        /// Any object that isn't a PipelineBase becomes null through the cast and so compares
        /// unequal.
        /// </summary>
        public override bool Equals(object obj) {
            return Equals(obj as PipelineBase);
        }

        /// <summary>
        /// Value equality needs the same runtime type, module count and frozen state. Every module
        /// must also have a counterpart with the same ModuleID that Equals it and links to the same
        /// neighbour IDs. Modules are matched by ID, so list order doesn't matter.
        /// </summary>
        public bool Equals(PipelineBase other) {
            // This == goes through the operator above, which yields true here only for a null
            // other, so Equals isn't re-entered.
            if (other == null) {
                return false;
            }

            if (ReferenceEquals(this, other)) {
                return true;
            }

            // A derived pipeline never equals a PipelineBase or a different derived type, even
            // when their modules are identical.
            if (GetType() != other.GetType()) {
                return false;
            }

            if (Modules.Count != other.Modules.Count) {
                return false;
            }

            // A frozen and an unfrozen copy of the same graph differ, since one holds markers and
            // the other holds real links.
            if (IsFrozen != other.IsFrozen) {
                return false;
            }

            if (Modules.Count != other.Modules.Count) {
                return false;
            }

            // Index throws ArgumentException if the other pipeline has two modules with the same
            // ModuleID, so IDs must be unique within each pipeline.
            var otherIndex = other.Modules.Index();

            // There shouldn't be any nulls in modules in a legit List<IModule>.
            foreach (var module in Modules.Where(p => p != null)) {
                IModule otherModule;

                // Every module here must have an ID twin in the other pipeline; with equal counts
                // and no null entries, this also rules out extra IDs on the other side.
                if (!otherIndex.TryGetValue(module.ModuleID, out otherModule)) {
                    return false;
                }

                if (module == null || !module.Equals(otherModule)) {
                    return false;
                }

                // Single links are compared by the linked module's ID only, which works the same
                // for real modules and for markers; a link present on one side only makes the
                // pipelines unequal.
                if (module is IInModule) {
                    var inModule = module as IInModule;
                    var otherModuleIn = otherModule as IInModule;

                    if ((inModule.In == null) != (otherModuleIn.In == null)) {
                        return false;
                    }

                    // Both exist. Compare.
                    if (inModule.In != null && inModule.In.ModuleID != otherModuleIn.In.ModuleID) {
                        return false;
                    }
                }

                if (module is IOutModule) {
                    var outModule = module as IOutModule;
                    var otherModuleOut = otherModule as IOutModule;

                    if ((outModule.Out == null) != (otherModuleOut.Out == null)) {
                        return false;
                    }

                    // Both exist. Compare.
                    if (outModule.Out != null && outModule.Out.ModuleID != otherModuleOut.Out.ModuleID) {
                        return false;
                    }
                }

                // Link lists are compared as sets of IDs, ignoring order. Ins {A, B} here against
                // {B, A} there match. {A, B} against {A} leaves B in the set and fails. {A}
                // against {A, A} fails on the second Remove.
                if (module is IInModules) {
                    var inModules = module as IInModules;
                    var otherModuleIns = otherModule as IInModules;

                    // Store all the IDs of inModules ins, then remove all IDs for the collection
                    // of ins of the other module. If we're missing any ins on either side,
                    // everything should fall out and raise the inequality flag.
                    var inIdDictionary = new HashSet<Guid>();

                    foreach (var moduleIn in inModules.Ins) {
                        inIdDictionary.Add(moduleIn.ModuleID);
                    }
                    foreach (var otherModuleIn in otherModuleIns.Ins) {
                        if (!inIdDictionary.Remove(otherModuleIn.ModuleID)) {
                            return false;
                        }
                    }

                    if (inIdDictionary.Count != 0) {
                        return false;
                    }
                }

                // Repeat for IOutModules
                if (module is IOutModules) {
                    var inModules = module as IOutModules;
                    var otherModuleIns = otherModule as IOutModules;

                    // Store all the IDs of the module's outs, then remove all IDs for the collection
                    // of outs of the other module. If we're missing any outs on either side,
                    // everything should fall out and raise the inequality flag.
                    var outIdDictionary = new HashSet<Guid>();

                    foreach (var moduleIn in inModules.Outs) {
                        outIdDictionary.Add(moduleIn.ModuleID);
                    }
                    foreach (var otherModuleIn in otherModuleIns.Outs) {
                        if (!outIdDictionary.Remove(otherModuleIn.ModuleID)) {
                            return false;
                        }
                    }

                    if (outIdDictionary.Count != 0) {
                        return false;
                    }
                }
            }

            // Reached only when every module and every one of its links has matched.
            return true;
        }

        /// <summary>
        /// The hash is built from the frozen flag and each non-null module's own hash. The
        /// SortedDictionary visits modules in ModuleID order, so pipelines listing the same modules
        /// in different orders hash alike, in line with Equals. A repeated ModuleID makes Add
        /// throw.
        /// </summary>
        public override int GetHashCode() {
            var orderedModules = new SortedDictionary<Guid, IModule>();

            foreach (var module in Modules) {
                if (module != null) {
                    orderedModules.Add(module.ModuleID, module);
                }
            }

            // The seed is the frozen flag's hash, so frozen and unfrozen copies of one graph start
            // from different seeds, just as Equals separates them.
            int hashCode = IsFrozen.GetHashCode();
            // Note: Don't attempt to use a ^ (XOR) operator here. You'll have a lot of collisions.
            // See http://stackoverflow.com/a/263416
            foreach (var module in orderedModules) {
                // Each step shifts the running value left two bits, ORs back the top bits moved
                // down by 30, then adds the module's hash, so each module's position affects the
                // result. From seed 0 with module hashes 5 and 7: step one gives 5, step two gives
                // (20 | 0) + 7 = 27. Overflow wraps in an unchecked context.
                hashCode = ((hashCode << 2) | (hashCode >> (32 - 2))) + module.Value.GetHashCode();
            }

            return hashCode;
        }

        /// <summary>
        /// Generates a formatted string describing the composition of the pipeline: each
        /// AVProcessor with its input and output paths, and each Analog Audio Output with its
        /// input paths.
        /// </summary>
        /// <returns></returns>
        public override string ToString() {
            // Collect all AVProcessor modules and store them in a list for iteration.
            var allModulesIndex = new Dictionary<Guid, IModule>();
            var avProcessorModules = new List<AVProcessor>();

            var analogAudioOutputModules = new List<AnalogAudioOutput>();

            foreach (IModule module1 in Modules) {
                // Add throws on a repeated ModuleID, and a null entry fails when ModuleID is read,
                // so ToString needs unique, non-null modules.
                allModulesIndex.Add(module1.ModuleID, module1);

                // AVProcessor takes precedence: a module is listed as an AnalogAudioOutput only if
                // it isn't an AVProcessor, and other module types get no top-level line.
                var processor = module1 as AVProcessor;

                if (processor != null) {
                    avProcessorModules.Add(processor);
                } else {
                    var aaOutput = module1 as AnalogAudioOutput;
                    if (aaOutput != null) {
                        analogAudioOutputModules.Add(aaOutput);
                    }
                }
            }

            // A frozen pipeline gets a header line, and its links are markers, so the paths below
            // name ModuleMarker rather than the real module types.
            var retValue = IsFrozen ? "Frozen pipeline" + Environment.NewLine : string.Empty;

            foreach (AVProcessor processor in avProcessorModules) {
                var processorDesc = "Processor #" + processor.ModuleID;
                // The header's length becomes the indent, so second and later branches line up
                // under the first. For "Processor #" plus a 36-character GUID, the indent is 47
                // spaces. Output paths continue on the same line after the input paths.
                retValue += processorDesc + GetInPathsDescription(processor, processorDesc.Length) + GetOutPathsDescription(processor, processorDesc.Length) + Environment.NewLine;
            }

            foreach (AnalogAudioOutput output in analogAudioOutputModules) {
                var analogAudioOutputDesc = "Analog Audio Output #" + output.ModuleID;
                // Analog audio outputs show only their input paths.
                retValue += analogAudioOutputDesc + GetInPathsDescription(output, analogAudioOutputDesc.Length) + Environment.NewLine;
            }

            return retValue;
        }

        /// <summary>
        /// Connects the output of one module to the input of another.
        /// </summary>
        /// <param name="upstreamModule">Upstream module whose output is going to be connected to the
        /// downstream module's input.</param>
        /// <param name="downstreamModule">Downstream module whose input should be connected to the
        /// upstream module's output.</param>
        public void Connect(IModule upstreamModule, IModule downstreamModule) {
            // All checks run before any link changes, so a frozen pipeline, null or foreign
            // modules, missing endpoints or type mismatches throw with the graph untouched.
            ThrowIfFrozen();
            ValidateConnectionModules(upstreamModule, downstreamModule);

            // The upstream side is linked first. A module implementing IOutModule is treated as
            // single-output even if it also implements IOutModules. A single output must be empty;
            // a multi-output list must not already hold a module with this ID.
            var upstreamUniOut = upstreamModule as IOutModule;
            if (upstreamUniOut != null) {
                if (upstreamUniOut.Out != null) {
                    throw new InvalidOperationException(string.Format("Upstream {0} #{1} already has {2} #{3} connected to its output. Disconnect before attempting to connect {4} # {5}.",
                        upstreamUniOut.GetType().Name, upstreamUniOut.ModuleID, upstreamUniOut.Out.GetType().Name, upstreamUniOut.Out.ModuleID, downstreamModule.GetType().Name, downstreamModule.ModuleID));
                }

                upstreamUniOut.Out = downstreamModule;
            } else {
                var upstreamMultiOut = upstreamModule as IOutModules;
                if (upstreamMultiOut != null) {
                    if (upstreamMultiOut.Outs.FirstOrDefault(m => m.ModuleID == downstreamModule.ModuleID) != null) {
                        throw new InvalidOperationException(string.Format("Upstream {0} #{1} already has {2} #{3} connected to its output.",
                            upstreamMultiOut.GetType().Name, upstreamMultiOut.ModuleID, downstreamModule.GetType().Name, downstreamModule.ModuleID));
                    }

                    upstreamMultiOut.Outs.Add(downstreamModule);
                }
            }

            // The downstream side is linked second. If its single input is occupied, the upstream
            // link made above is undone before throwing, so this rejection leaves no one-sided
            // link.
            var downstreamUniIn = downstreamModule as IInModule;
            if (downstreamUniIn != null) {
                if (downstreamUniIn.In != null) {
                    if (upstreamUniOut != null) {
                        upstreamUniOut.Out = null;
                    } else {
                        (upstreamModule as IOutModules)?.Outs.Remove(downstreamModule);
                    }
                    throw new InvalidOperationException(string.Format("Downstream {0} #{1} already has {2} #{3} connected to its input. Disconnect before attempting to connect {4} # {5}.",
                        downstreamUniIn.GetType().Name, downstreamUniIn.ModuleID, downstreamUniIn.In.GetType().Name, downstreamUniIn.In.ModuleID, upstreamModule.GetType().Name, upstreamModule.ModuleID));
                }

                downstreamUniIn.In = upstreamModule;
                // A single-input downstream is finished here, so the multi-input branch below runs
                // only for modules that aren't IInModule.
                return;
            }

            var downstreamMultiIn = downstreamModule as IInModules;
            if (downstreamMultiIn != null) {
                if (downstreamMultiIn.Ins.FirstOrDefault(m => m.ModuleID == downstreamModule.ModuleID) != null) {
                    throw new InvalidOperationException(string.Format("Downstream {0} #{1} already has {2} #{3} connected to its input.",
                        downstreamMultiIn.GetType().Name, downstreamMultiIn.ModuleID, upstreamModule.GetType().Name, upstreamModule.ModuleID));
                }

                // An AVProcessor accepts at most one AudioProcessorSource among its inputs; a
                // second one is rejected.
                if (downstreamModule is AVProcessor && upstreamModule is AudioProcessorSource) {
                    var existingIn = downstreamMultiIn.Ins.FirstOrDefault(m => m is AudioProcessorSource);
                    
                    if(existingIn != null) {
                        throw new InvalidOperationException(string.Format("Downstream {0} #{1} already has AudioProcessorSource #{2} connected to its input - ony one allowed.",
                            downstreamMultiIn.GetType().Name, downstreamMultiIn.ModuleID, existingIn.ModuleID));
                    }
                }

                // Both directions are now recorded: the upstream module lists the downstream one
                // as an output, and the downstream module lists the upstream one as an input.
                downstreamMultiIn.Ins.Add(upstreamModule);
            }
        }

        /// <summary>
        /// Disconnects the output of one module from the input of another.
        /// </summary>
        /// <param name="upstreamModule">Upstream module whose output is no longer going to be
        /// connected to the downstream module's input.</param>
        /// <param name="downstreamModule">Downstream module whose input is to be disconnected from
        /// the upstream module's output.</param>
        public void Disconnect(IModule upstreamModule, IModule downstreamModule) {
            // Uses the same guards as Connect, so Disconnect also fails on a frozen pipeline and
            // on modules not found in Modules.
            ThrowIfFrozen();
            ValidateConnectionModules(upstreamModule, downstreamModule);

            // The link must exist on the upstream side: a single Out must be downstreamModule, and
            // for an output list Remove must succeed; otherwise InvalidOperationException is
            // thrown.
            var upstreamUniOut = upstreamModule as IOutModule;
            if (upstreamUniOut != null) {
                if (upstreamUniOut.Out != downstreamModule) {
                    throw new InvalidOperationException(string.Format("{0} #{1} isn't connected to the output of {2} #{3}",
                        downstreamModule.GetType().Name, downstreamModule.ModuleID, upstreamModule.GetType().Name, upstreamModule.ModuleID));
                }

                upstreamUniOut.Out = null;
            } else {
                var upstreamMultiOut = upstreamModule as IOutModules;
                if (upstreamMultiOut != null) {
                    if (!upstreamMultiOut.Outs.Remove(downstreamModule)) {
                        throw new InvalidOperationException(string.Format("{0} #{1} isn't connected to the output of {2} #{3}",
                            downstreamModule.GetType().Name, downstreamModule.ModuleID, upstreamModule.GetType().Name, upstreamModule.ModuleID));
                    }
                }
            }

            // The downstream side is then cleared the same way, and the single-input case returns
            // early as in Connect.
            var downstreamUniIn = downstreamModule as IInModule;
            if (downstreamUniIn != null) {
                if (downstreamUniIn.In != upstreamModule) {
                    throw new InvalidOperationException(string.Format("{0} #{1} isn't connected to the input of {2} #{3}",
                        upstreamModule.GetType().Name, upstreamModule.ModuleID, downstreamModule.GetType().Name, downstreamModule.ModuleID));
                }

                downstreamUniIn.In = null;
                return;
            }

            var downstreamMultiIn = downstreamModule as IInModules;
            if (downstreamMultiIn != null) {
                if (!downstreamMultiIn.Ins.Remove(upstreamModule)) {
                    throw new InvalidOperationException(string.Format("{0} #{1} isn't connected to the input of {2} #{3}",
                        upstreamModule.GetType().Name, upstreamModule.ModuleID, downstreamModule.GetType().Name, downstreamModule.ModuleID));
                }
            }
        }

        /// <summary>
        /// Detaches a module from every neighbour, then removes it from Modules. Fails on a frozen
        /// pipeline, a null module, or a module not found by reference in Modules.
        /// </summary>
        public void DisconnectAndRemove(IModule module) {
            ThrowIfFrozen();

            if (module == null) {
                throw new ArgumentNullException("module");
            }

            if (!IsModuleReferencedInModuleList(module)) {
                throw new ArgumentException(string.Format("{0} #{1} isn't part of the pipeline's module list",
                    module.GetType().Name, module.ModuleID));
            }

            // Input links go first; each Disconnect call also clears the matching output entry on
            // the neighbour.
            var uniInModule = module as IInModule;
            if (uniInModule?.In != null) {
                Disconnect(uniInModule.In, module);
            } else {
                var multiInModule = module as IInModules;
                if (multiInModule != null) {
                    // Iterates over a copy because Disconnect removes entries from Ins, and
                    // changing a List<T> during foreach throws.
                    foreach (var sourceModule in new List<IModule>(multiInModule.Ins)) {
                        Disconnect(sourceModule, module);
                    }
                }
            }

            // Output links come next, again through Disconnect so that both ends are cleared.
            var uniOutModule = module as IOutModule;
            if (uniOutModule?.Out != null) {
                Disconnect(module, uniOutModule.Out);
            } else {
                var multiOutModule = module as IOutModules;
                if (multiOutModule != null) {
                    // Uses a copy again, since Disconnect shrinks Outs while the loop runs.
                    foreach (var sourceModule in new List<IModule>(multiOutModule.Outs)) {
                        Disconnect(module, sourceModule);
                    }
                }
            }

            // Remove added module last so that we ensure everything else was successfully
            // disconnected.
            Modules.Remove(module);
        }

        /// <summary>
        /// A linear scan of Modules: a different object that carries the same ModuleID isn't found.
        /// An empty list returns false.
        /// </summary>
        public bool IsModuleReferencedInModuleList(IModule module) {
            foreach (var pipelineModule in Modules) { // Reference comparison is intentional.
                if (pipelineModule == module) {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Copies src's modules into dest as clones whose links point only within dest.
        /// </summary>
        protected static void DeepClone(PipelineBase src, PipelineBase dest) {
            // We need to freeze the pipeline to ensure all links are stored as references instead
            // of actual objects. Otherwise we'll wind up with duplicate serialized objects in
            // the output.
            dest.IsFrozen = true;

            // Each module is cloned and its links are replaced by markers in the clone; ToList
            // forces the lazy Select, so the cloning happens here. The clones receive new markers
            // and lists rather than edits to the source's lists.
            dest.Modules = src.Modules.FreezeForSerialization().ToList();

            // An unfrozen source yields an unfrozen copy: the markers are resolved by ID against
            // dest's own clones, so no link leads back into src. A frozen source leaves dest
            // frozen, with markers.
            if (!src.IsFrozen) {
                dest.UnfreezeFromSerialization();
            }
        }

        /// <summary>
        /// Builds the text of every upstream path by recursing through each input. Each hop adds
        /// "&lt; Type #ID " to the current line. A null module, or one with no inputs, yields an
        /// empty string.
        /// </summary>
        protected static string GetInPathsDescription(IModule module, int indent = 0) {
            string retValue = string.Empty;

            if (module != null) {
                var inUni = module as IInModule;
                var inMulti = module as IInModules;
                if (inUni != null) {
                    if (inUni.In != null) {
                        // Description first
                        var desc = string.Format("< {0} #{1} ",
                            inUni.In.GetType().Name, inUni.In.ModuleID);

                        retValue += desc;

                        // Recursion follows the input upstream; the indent grows by this hop's
                        // text length so that nested branches align under it.
                        retValue += GetInPathsDescription(inUni.In, indent + desc.Length);
                    }
                } else if (inMulti != null && inMulti.Ins != null && inMulti.Ins.Count > 0) {
                    for (var i = 0; i < inMulti.Ins.Count; i++) {
                        // Only second and later inputs get a newline and padding; the first
                        // continues the current line. With indent 11, a second input starts on a
                        // new line after 11 spaces.
                        if (i >= 1) {
                            retValue += Environment.NewLine;

                            for (var j = 0; j < indent; j++) {
                                retValue += " ";
                            }
                        }

                        var iModule = inMulti.Ins[i];

                        // Description first
                        var desc = string.Format("< {0} #{1} ",
                            iModule.GetType().Name, iModule.ModuleID);

                        retValue += desc;

                        retValue += GetInPathsDescription(iModule, indent + desc.Length);
                    }
                }
            }

            return retValue;
        }

        /// <summary>
        /// Mirrors GetInPathsDescription for downstream paths, using "&gt; " and Out/Outs; here
        /// indent has no default value.
        /// </summary>
        protected static string GetOutPathsDescription(IModule module, int indent) {
            string retValue = string.Empty;

            if (module != null) {
                var outUni = module as IOutModule;
                var outMulti = module as IOutModules;

                if (outUni != null) {
                    if (outUni.Out != null) {
                        // Description first
                        var desc = string.Format("> {0} #{1} ",
                            outUni.Out.GetType().Name, outUni.Out.ModuleID);

                        retValue += desc;

                        retValue += GetOutPathsDescription(outUni.Out, indent + desc.Length);
                    }
                } else if (outMulti != null && outMulti.Outs != null && outMulti.Outs.Count > 0) {
                    for (var i = 0; i < outMulti.Outs.Count; i++) {
                        if (i >= 1) {
                            retValue += Environment.NewLine;

                            for (var j = 0; j < indent; j++) {
                                retValue += " ";
                            }
                        }

                        var oModule = outMulti.Outs[i];

                        // Description first
                        var desc = string.Format("> {0} #{1} ",
                            oModule.GetType().Name, oModule.ModuleID);

                        retValue += desc;

                        retValue += GetOutPathsDescription(oModule, indent + desc.Length);
                    }
                }
            }

            return retValue;
        }

        /// <summary>
        /// Removes from linkCollection every module whose ID isn't in requiredModuleIDs. Removal
        /// waits for a second pass because removing while enumerating a List&lt;T&gt; throws.
        /// </summary>
        protected static void RemoveUnrequiredLinks(List<IModule> linkCollection, HashSet<Guid> requiredModuleIDs) {
            var removalList = new List<IModule>();

            foreach (var module in linkCollection) {
                if (!requiredModuleIDs.Contains(module.ModuleID)) {
                    removalList.Add(module);
                }
            }

            foreach (var module in removalList) {
                linkCollection.Remove(module);
            }
        }

        /// <summary>
        /// This guard is shared by the graph-editing methods; reading IsFrozen here may trigger the
        /// lazy marker scan.
        /// </summary>
        protected void ThrowIfFrozen() {
            if (IsFrozen) {
                throw new Exception("Pipeline is frozen.");
            }
        }

        /// <summary>
        /// Preconditions for Connect and Disconnect, checked in a fixed order: nulls, then
        /// membership in Modules by reference, then an output endpoint upstream and an input
        /// endpoint downstream, then CanConnect on each side for the other's runtime type. The
        /// first failure throws, and nothing has been modified yet.
        /// </summary>
        protected void ValidateConnectionModules(IModule upstreamModule, IModule downstreamModule) {

            if (upstreamModule == null) {
                throw new ArgumentNullException("upstreamModule");
            }

            if (downstreamModule == null) {
                throw new ArgumentNullException("downstreamModule");
            }

            if (!IsModuleReferencedInModuleList(upstreamModule)) {
                throw new InvalidOperationException(string.Format("{0} #{1} isn't part of the pipeline's module list",
                    upstreamModule.GetType().Name, upstreamModule.ModuleID));
            }

            if (!IsModuleReferencedInModuleList(downstreamModule)) {
                throw new ArgumentException(string.Format("{0} #{1} isn't part of the pipeline's module list",
                    downstreamModule.GetType().Name, downstreamModule.ModuleID));
            }

            if (!(upstreamModule is IOutModule) && !(upstreamModule is IOutModules)) {
                throw new ArgumentException(string.Format("{0} #{1} has no output - upstream modules must have at least one possible output connection",
                    upstreamModule.GetType().Name, upstreamModule.ModuleID), "upstreamModule");
            }

            if (!(downstreamModule is IInModule) && !(downstreamModule is IInModules)) {
                throw new ArgumentException(string.Format("{0} #{1} has no input - downstream modules must have at least one possible input connection",
                    downstreamModule.GetType().Name, downstreamModule.ModuleID), "upstreamModule");
            }

            if (!downstreamModule.CanConnect(ModuleEndpoint.In, upstreamModule.GetType())) {
                throw new ArgumentException(string.Format("{0} #{1} doesn't accept {2} #{3} at its input",
                    downstreamModule.GetType().Name, downstreamModule.ModuleID, upstreamModule.GetType().Name, upstreamModule.ModuleID), "upstreamModule");
            }

            if (!upstreamModule.CanConnect(ModuleEndpoint.Out, downstreamModule.GetType())) {
                throw new ArgumentException(string.Format("{0} #{1} doesn't accept {2} #{3} at its output",
                    upstreamModule.GetType().Name, upstreamModule.ModuleID, downstreamModule.GetType().Name, downstreamModule.ModuleID), "downstreamModule");
            }
        }

        #endregion Methods
    }

    #endregion

    /// <summary>
    /// Extension helpers for indexing, freezing, unfreezing and pruning pipelines; the freeze
    /// helpers set IsFrozen through its internal setter.
    /// </summary>
    public static class PipelineBaseExtensions
    {
        /// <summary>
        /// Maps ModuleID to module and skips nulls. Two modules with the same ID make
        /// Dictionary.Add throw ArgumentException, so callers such as Equals and
        /// UnfreezeFromSerialization need unique IDs.
        /// </summary>
        public static Dictionary<Guid, IModule> Index(this IEnumerable<IModule> modules) {
            Dictionary<Guid, IModule> pipelineIndex = new Dictionary<Guid, IModule>();

            foreach (var module in modules) {
                if (module != null) {
                    pipelineIndex.Add(module.ModuleID, module);
                }
            }

            return pipelineIndex;
        }

        /// <summary>
        /// Gives module the same link values as moduleRef. Both must have exactly the same runtime
        /// type, otherwise InvalidOperationException is thrown; that ensures the as-casts on
        /// moduleRef succeed wherever the casts on module did. A single In/Out takes precedence
        /// over lists, and module is returned for chaining.
        /// </summary>
        public static IModule CopyLinksRef(this IModule module, IModule moduleRef) {
            if (module.GetType() != moduleRef.GetType()) {
                throw new InvalidOperationException();
            }

            var inUniRef = module as IInModule;
            if (inUniRef != null) {
                inUniRef.In = (moduleRef as IInModule).In;
            } else {
                var inMultipleRef = module as IInModules;
                if (inMultipleRef != null) {
                    inMultipleRef.Ins = (moduleRef as IInModules).Ins;
                }
            }

            var outUniRef = module as IOutModule;
            if (outUniRef != null) {
                outUniRef.Out = (moduleRef as IOutModule).Out;
            } else {
                var outMultipleRef = module as IOutModules;
                if (outMultipleRef != null) {
                    outMultipleRef.Outs = (moduleRef as IOutModules).Outs;
                }
            }

            return module;
        }

        /// <summary>
        /// Clones lazily: nothing is cloned until the result is enumerated, and enumerating twice
        /// clones twice. Each clone takes the source module's links, which are then turned into
        /// markers; null entries pass through as null.
        /// </summary>
        public static IEnumerable<IModule> FreezeForSerialization(this IEnumerable<IModule> modules) {
            return modules.Select(module => ProcessModule(module));
            
            IModule ProcessModule(IModule module) {
                // For a null module, the null-conditional leaves refModule null and the block
                // below is skipped.
                var refModule = module?.DeepCloneInferred();

                if (module != null) {
                    refModule.CopyLinksRef(module);
                    ProcessFreezingModuleIns(refModule);
                    ProcessFreezingModuleOuts(refModule);
                }

                return refModule;
            }
        }

        /// <summary>
        /// Freezes this pipeline's own modules in place, replacing their links with markers. It
        /// returns at once if the pipeline is already frozen, so existing markers are never turned
        /// into markers again.
        /// </summary>
        public static void FreezeForSerialization(this PipelineBase pipeline) {
            if (pipeline.IsFrozen) {
                return;
            }

            foreach (var module in pipeline.Modules) {
                ProcessFreezingModuleIns(module);
                ProcessFreezingModuleOuts(module);
            }

            pipeline.IsFrozen = true;
        }

        /// <summary>
        /// Reverses the in-place freeze: indexes Modules by ID, then swaps each marker for the
        /// module with that ID. Does nothing if the pipeline isn't frozen.
        /// </summary>
        public static void UnfreezeFromSerialization(this PipelineBase pipeline) {
            if (!pipeline.IsFrozen) {
                return;
            }

            // The index is built before any link is touched and comes from Modules only, so
            // markers whose IDs aren't in Modules can't be resolved.
            var modulesByID = pipeline.Modules.Index();

            foreach (var module in pipeline.Modules) {
                ProcessUnfreezingModuleIns(modulesByID, module);
                ProcessUnfreezingModuleOuts(modulesByID, module);
            }

            pipeline.IsFrozen = false;
        }

        /// <summary>
        /// Removes modules with missing input/output connections until all modules are "fully
        /// connected".
        /// </summary>
        /// <param name="pipeline">PipelineBase being pruned.</param>
        /// <param name="danglingModuleAction">Action to invoke when a module has been determined to be dangling/sub-optimally connected.</param>
        /// <param name="pruningValidator">Validator for pruning operations to determine eligibility for marking a module as dangling/sub-optimally connected. Returning false from this function will prevent pruning.</param>
        public static void Prune(this PipelineBase pipeline, Action<IModule> danglingModuleAction = null, Func<IModule, ModuleEndpoint, bool> pruningValidator = null) {
            // Candidates are chosen up front with no action, so danglingModuleAction fires only
            // inside PruneModule; ToList takes a snapshot because pruning removes modules from
            // Modules during the loop.
            foreach (var module in pipeline.Modules.Where(p => DefaultPruneModulePredicate(p, null, pruningValidator)).ToList()) {
                PruneModule(pipeline, module, danglingModuleAction, pruningValidator);
            }
        }

        internal delegate bool PruneModulePredicate(IModule module, Action<IModule> danglingModuleAction = null, Func<IModule, ModuleEndpoint, bool> pruningValidator = null);
        /// <summary>
        /// Removes the module if it is still in Modules and the predicate finds it dangling, then
        /// recurses into its former neighbours, which may now be dangling too. If B has an input
        /// from A but no output, B goes; A then has no output and goes as well. The Contains test
        /// skips modules that an earlier cascade already removed.
        /// </summary>
        internal static void PruneModule(PipelineBase pipeline, IModule module, Action<IModule> danglingModuleAction = null, Func<IModule, ModuleEndpoint, bool> pruningValidator = null, PruneModulePredicate pruneModulePredicate = null) {
            if (pruneModulePredicate == null) {
                pruneModulePredicate = DefaultPruneModulePredicate;
            }

            // We're going to depth-first all links into module to see if they need pruning, too.
            if (pipeline.Modules.Contains(module) && pruneModulePredicate(module, danglingModuleAction, pruningValidator)) {
                // Neighbours are captured before DisconnectAndRemove clears the links.
                var ins = module.Ins().ToList();
                var outs = module.Outs().ToList();

                pipeline.DisconnectAndRemove(module);

                foreach (var inModule in ins) {
                    PruneModule(pipeline, inModule, danglingModuleAction, pruningValidator);
                }

                // Flow of video may be upstream in some cases, so cover outs as well
                foreach (var outModule in outs) {
                    PruneModule(pipeline, outModule, danglingModuleAction, pruningValidator);
                }
            }
        }

        /// <summary>
        /// A module is dangling when it has an input endpoint with no inputs, or an output endpoint
        /// with no outputs. The validator can veto per endpoint, and a null validator allows
        /// pruning; a veto on In still lets Out be checked. The action runs once, for the first
        /// endpoint that qualifies.
        /// </summary>
        internal static bool DefaultPruneModulePredicate(IModule module, Action<IModule> danglingModuleAction = null, Func<IModule, ModuleEndpoint, bool> pruningValidator = null) {
            if ((module is IInModule || module is IInModules) && module.Ins().Count() == 0) {
                if (pruningValidator?.Invoke(module, ModuleEndpoint.In) ?? true) {
                    danglingModuleAction?.Invoke(module);
                    return true;
                }
            }

            if ((module is IOutModule || module is IOutModules) && module.Outs().Count() == 0) {
                if (pruningValidator?.Invoke(module, ModuleEndpoint.Out) ?? true) {
                    danglingModuleAction?.Invoke(module);
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Freezing a pipeline replaces all module links with markers that would otherwise create
        /// a feedback loop. Feedback occurs when two modules are connected both ways, and
        /// serialization using an ordinary serializer will wind up an infinite loop.
        /// 
        /// Logical placement of this function would be in PipelineBase, but we'd rather not leak
        /// anything related to freezing into the base class.
        /// </summary>
        /// <param name="module"></param>
        private static void ProcessFreezingModuleIns(IModule module) {
            var inUniModule = module as IInModule;
            // A single link becomes a marker holding the target's ID and runtime type name; a null
            // In is left as it is.
            if (inUniModule != null && inUniModule.In != null) {
                inUniModule.In = new ModuleMarker {
                    ModuleID = inUniModule.In.ModuleID,
                    ModuleType = inUniModule.In.GetType().Name,
                };
            } else {
                var inMultipleModule = module as IInModules;
                if (inMultipleModule != null) {
                    // For link lists, null entries are dropped and a repeated ID makes
                    // Dictionary.Add throw; a new list is then assigned rather than clearing the
                    // old one.
                    var modulesByIDAndTitle = new Dictionary<Guid, string>();
                    foreach (var child in inMultipleModule.Ins) {
                        if (child != null) {
                            modulesByIDAndTitle.Add(child.ModuleID, child.GetType().Name);
                        }
                    }

                    // create markers from modules' ModuleID and get rid of IModules
                    inMultipleModule.Ins = new List<IModule>();
                    foreach (var pair in modulesByIDAndTitle) {
                        inMultipleModule.Ins.Add(new ModuleMarker { ModuleID = pair.Key, ModuleType = pair.Value });
                    }
                }
            }
        }

        /// <summary>
        /// Output counterpart of ProcessFreezingModuleIns, with the same rules for nulls and
        /// repeated IDs.
        /// </summary>
        private static void ProcessFreezingModuleOuts(IModule module) {
            var outUniModule = module as IOutModule;
            if (outUniModule != null && outUniModule.Out != null) {
                outUniModule.Out = new ModuleMarker {
                    ModuleID = outUniModule.Out.ModuleID,
                    ModuleType = outUniModule.Out.GetType().Name
                };
            } else {
                var outMultipleModule = module as IOutModules;
                if (outMultipleModule != null) {
                    var modulesByIDAndTitle = new Dictionary<Guid, string>();
                    foreach (var child in outMultipleModule.Outs) {
                        if (child != null) {
                            modulesByIDAndTitle.Add(child.ModuleID, child.GetType().Name);
                        }
                    }

                    // create markers from modules' ModuleID and get rid of IModules
                    outMultipleModule.Outs = new List<IModule>();
                    foreach (var pair in modulesByIDAndTitle) {
                        outMultipleModule.Outs.Add(new ModuleMarker { ModuleID = pair.Key, ModuleType = pair.Value });
                    }
                }
            }
        }

        /// <summary>
        /// Resolves markers back to modules by ID. A single In whose ID isn't in modulesByID
        /// becomes null, because TryGetValue leaves its out argument null on a miss.
        /// </summary>
        private static void ProcessUnfreezingModuleIns(Dictionary<Guid, IModule> modulesByID, IModule module) {
            var inUniModule = module as IInModule;
            if (inUniModule != null) {
                if (inUniModule.In != null) {
                    IModule input;
                    modulesByID.TryGetValue(inUniModule.In.ModuleID, out input);
                    
                    inUniModule.In = input;
                }
            } else {
                var inMultipleModule = module as IInModules;
                if (inMultipleModule != null && inMultipleModule.Ins != null) {
                    // For lists, the IDs are gathered first, then a new list is built from those
                    // found in the index; unknown IDs and null entries are dropped.
                    var inDescriptions = new List<Guid>();
                    foreach (var input in inMultipleModule.Ins) {
                        if (input != null) {
                            inDescriptions.Add(input.ModuleID);
                        }
                    }

                    // Attempt to retrieve all inputs and add to list.
                    inMultipleModule.Ins = new List<IModule>();
                    foreach (var inputID in inDescriptions) {
                        IModule input;
                        if (modulesByID.TryGetValue(inputID, out input)) {
                            inMultipleModule.Ins.Add(input);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Output counterpart of ProcessUnfreezingModuleIns: an unresolved single Out becomes null,
        /// and unresolved list entries are dropped.
        /// </summary>
        private static void ProcessUnfreezingModuleOuts(Dictionary<Guid, IModule> modulesByID, IModule module) {
            var outUniModule = module as IOutModule;
            if (outUniModule != null) {
                if (outUniModule.Out != null) {
                    IModule input;
                    modulesByID.TryGetValue(outUniModule.Out.ModuleID, out input);

                    outUniModule.Out = input;
                }
            } else {
                var outMultipleModule = module as IOutModules;
                if (outMultipleModule != null && outMultipleModule.Outs != null) {
                    var outDescriptions = new List<Guid>();
                    foreach (var output in outMultipleModule.Outs) {
                        if (output != null) {
                            outDescriptions.Add(output.ModuleID);
                        }
                    }

                    // Attempt to retrieve all outputs and add to list.
                    outMultipleModule.Outs = new List<IModule>();
                    foreach (var outputID in outDescriptions) {
                        IModule input;
                        if (modulesByID.TryGetValue(outputID, out input)) {
                            outMultipleModule.Outs.Add(input);
                        }
                    }
                }
            }
        }     
    }
}
