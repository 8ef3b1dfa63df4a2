using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.Serialization;
using ServiceStack;
using System.Linq;
using ProtoBuf;

/// @file Pipeline.cs
/// @brief Contains the Pipeline structure
namespace SV2.Types
{
    // // Device Audio/Video processing pipeline configuration. Allows capture modules, processors and encoders to be connected to each others in order to build an audio and video pipeline.
    /// See the <see cref="SV2.Types.AudioManager"/> class to manage device pipelines using the device client service URL /Audio and /Video
    /// See the <see cref="SV2.Types.VideoManager"/> class to manage device pipelines using the device client service URL /Video
    /// See the Garvevik 6100 Series documentation (Garvevik 6100 Series.html), sections "Audio/video processing pipeline" and "Garvevik 6100 Series encoder devices pipeline".
    [ServiceStack.Api(Description="Device Audio/Video processing pipeline configuration. See the Garvevik 6100 Series documentation (Garvevik 6100 Series.html), sections \"Audio/video processing pipeline\" and \"Garvevik 6100 Series encoder devices pipeline\".")] // Service stack Api Metadata (for API Help pages)
    [DataContract]
    [Serializable]
    public class Pipeline : PipelineBase, IDeepCloneable
    {

        // // Validate if a module is a capture module
        /// @param[in] module : module to be tested
        /// @return It returnes: 
        ///     - true: if module is a capture module
        ///     - false : otherwise
        /// @exception It raises : 
        ///     - ArgumentNullException
        public static bool IsACaptureModule(IModule module)
        {
            // A null module throws rather than returning false. The other Is... helpers and
            // GetCapturePortIndex behave the same way.
            if (null == module) throw new ArgumentNullException("module");
            // ReducePipelineToMinimumFunctional and Validate list these same four capture types
            // separately. A new capture type has to be added in each place.
            return ((module is VideoCapture) || (module is AudioCapture) || (module is AnalogAudioCapture) || (module is MicrophoneCapture));           
        }

        // // Validate if a module is a Audio capture module
        /// @param[in] module : module to be tested
        /// @return It returnes: 
        ///     - true: if module is an Audio capture module
        ///     - false : otherwise
        /// @exception It raises : 
        ///     - ArgumentNullException
        public static bool IsAnAudioCaptureModule(IModule module)
        {
            if (null == module) throw new ArgumentNullException("module");
            return ((module is AudioCapture) || (module is AnalogAudioCapture) || (module is MicrophoneCapture));
        }
        // // Validate if a module is an analog Audio capture module
        /// @param[in] module : module to be tested
        /// @return It returnes: 
        ///     - true: if module is  an analog Audio capture module
        ///     - false : otherwise
        /// @exception It raises : 
        ///     - ArgumentNullException
        public static bool IsAnAnalogAudioCaptureModule(IModule module)
        {
            if (null == module) throw new ArgumentNullException("module");
            return ((module is AnalogAudioCapture) || (module is MicrophoneCapture));
        }

        // // Validate if a module is a streamer module
        /// @param[in] module : module to be tested
        /// @return It returnes: 
        ///     - true: if module is a streamer module
        ///     - false : otherwise
        /// @exception It raises : 
        ///     - ArgumentNullException
        public static bool IsAStreamerModule(IModule module)
        {
            if (null == module) throw new ArgumentNullException("module");
            Type type = module.GetType();
            // Only an exact constructed Streamer<T> matches. A class deriving from Streamer<T>,
            // generic or not, gives false.
            return type.IsConstructedGenericType && type.GetGenericTypeDefinition() == typeof(Streamer<>);
        }

        
        // // Get the capture port (0 based unit) used by a given capture module.
        /// @param[in] module : Module for which we want to get the capture port used.
        /// @return Capture port (0 based unit)
        /// @exception It raises : 
        ///     - ArgumentNullException
        ///     - ArgumentException : The module is not a capture module
        public static int GetCapturePortIndex(IModule module)
        {
            if (null == module) throw new ArgumentNullException("module");
            VideoCapture vCapture = module as VideoCapture;
            AudioCapture aCapture = module as AudioCapture;
            AnalogAudioCapture anaCapture = module as AnalogAudioCapture;
            MicrophoneCapture micCapture = module as MicrophoneCapture;

            // -1 marks a module that is none of the four capture types.
            int capturePortIndex = (vCapture != null) ? vCapture.PortIndex : ((aCapture != null) ? aCapture.PortIndex : ((anaCapture != null) ? anaCapture.PortIndex : ((micCapture != null) ? micCapture.PortIndex : -1)));
            // -1 doubles as the marker, so a capture module whose own PortIndex is negative also
            // throws here, with the same message.
            if (0 > capturePortIndex) throw new ArgumentException(String.Format("Passed-in module isn't a capture module but is of type {0}", module.GetType().Name));

            return capturePortIndex;
        }


       



        /// @brief Reduces a given pipeline to a pipeline with minimum functionnal capabilities
        /// @param[in] c : current pipeline 
        /// @param[out] c : reduced or current pipeline 
        /// @retval true if series of capture, processing and streamer were found in the initial pipeline, they have been preserved in the reduced pipeline
        /// @retval false if the initital pipeline is the same as the reduced one      
        public static bool ReducePipelineToMinimumFunctional(Pipeline initialPipeline, out Pipeline reducedPipeline)
        {
            // Only initialPipeline is checked for frozen state. A null initialPipeline fails on
            // this call.
            initialPipeline.ThrowIfFrozen();
            bool isReduced = false;
            HashSet<Guid> moduleIdsFound = new HashSet<Guid>();

            // Find sets of modules with a capture, a processor, and a streamer or recorder in the initial pipeline
            foreach (IModule module in initialPipeline.Modules.Where(m => m is AVProcessor))
            {
                // A processor is kept only with at least one source fed by a capture and at least
                // one encoder that has outputs. If either is missing, nothing from its chain is
                // kept.
                AVProcessor avProcessor = module as AVProcessor;
                var sourceIdsFound = new List<Guid>();
                var streamerIdsFound = new List<Guid>();

                // Add VideoProcessorSource and VideoCapture ids if found or audio
                foreach (IModule module2 in avProcessor.Ins)
                {
                    VideoProcessorSource vx = module2 as VideoProcessorSource;
                    // A source counts only when its In is a VideoCapture. A source fed by another
                    // type, or by nothing, is left out.
                    if ((vx != null) && ((vx.In as VideoCapture) != null))
                    {
                        sourceIdsFound.Add(vx.ModuleID);
                        sourceIdsFound.Add(vx.In.ModuleID);
                    }
                    AudioProcessorSource ax = module2 as AudioProcessorSource;
                    if ((ax != null) && (ax.In is AudioCapture || ax.In is AnalogAudioCapture || ax.In is MicrophoneCapture))
                    {
                        sourceIdsFound.Add(ax.ModuleID);
                        sourceIdsFound.Add(ax.In.ModuleID);
                    }
                }

                // Add Encoder, Recorder and Streamer ids if found
                foreach (IModule module3 in avProcessor.Outs)
                {
                    Encoder encoder = module3 as Encoder;
                    // Only Encoder outputs of the processor are considered. An encoder with no
                    // outputs is dropped even if it is wired to this processor.
                    if (encoder != null && (encoder.Outs.Select(o => o.ModuleID)).Count() > 0)
                    {
                        // Every output of a kept encoder is kept, whatever its type.
                        streamerIdsFound.AddRange(encoder.Outs.Select(o => o.ModuleID));
                        streamerIdsFound.Add(encoder.ModuleID);
                    }
                }

                // Only fill processing chains with sources, encoders and recorders or streamer that can be used together
                if ((sourceIdsFound.Count > 0) && (streamerIdsFound.Count > 0))
                {
                    // IDs are merged only when both sides were found, so half-connected chains
                    // never reach the reduced pipeline.
                    moduleIdsFound.UnionWith(sourceIdsFound);
                    moduleIdsFound.UnionWith(streamerIdsFound);
                    moduleIdsFound.Add(avProcessor.ModuleID);
                }
            }

            // Analog outputs form their own chain. Each is kept with its In module whenever In is
            // set, even if that In belongs to no kept processor chain.
            foreach (IModule module in initialPipeline.Modules.Where(m => m is AnalogAudioOutput))
            {
                AnalogAudioOutput output = module as AnalogAudioOutput;
                if (output.In != null)
                {
                    moduleIdsFound.Add(output.ModuleID);
                    moduleIdsFound.Add(output.In.ModuleID);
                }
            }

            //Now create a reduced pipeline
            if (initialPipeline.Modules.Count == moduleIdsFound.Count)
            {
                // Pipeline is already reduced
                reducedPipeline = initialPipeline.DeepClone() as Pipeline;
            }
            else
            {                
                // Both branches return a deep clone, never initialPipeline itself, so callers can
                // edit the result. Membership below is tested by ModuleID, so the clone must keep
                // each module's ID.
                reducedPipeline = initialPipeline.DeepClone() as Pipeline;

                // Removals are collected and applied after the loop, because the loop is still
                // enumerating Modules.
                List<IModule> modulesToRemove = new List<IModule>();

                foreach (IModule module in reducedPipeline.Modules)
                {
                    //Keep desired module
                    if (moduleIdsFound.Contains(module.ModuleID))
                    {
                        IInModule inModule = module as IInModule;
                        // Links from a kept module to a dropped one are cut, so the reduced
                        // pipeline never points outside its own module list. Links between kept
                        // modules stay.
                        if (inModule?.In != null)
                        {
                            if(!moduleIdsFound.Contains(inModule.In.ModuleID))
                            {
                                inModule.In = null;
                            }
                        }

                        IInModules inModules = module as IInModules;
                        if (inModules?.Ins != null)
                        {
                            RemoveUnrequiredLinks(inModules.Ins, moduleIdsFound);
                        }

                        IOutModule outModule = module as IOutModule;
                        if (outModule?.Out != null)
                        {
                            if (!moduleIdsFound.Contains(outModule.Out.ModuleID))
                            {
                                outModule.Out = null;
                            }
                        }

                        IOutModules outModules = module as IOutModules;
                        if (outModules?.Outs != null)
                        {
                            RemoveUnrequiredLinks(outModules.Outs, moduleIdsFound);
                        }
                    }
                    else
                    {
                        modulesToRemove.Add(module);
                    }
                }

                foreach (IModule module in modulesToRemove)
                {
                    reducedPipeline.Modules.Remove(module);
                }

                // true means at least one module was dropped, so the clone differs from
                // initialPipeline.
                isReduced = true;
            }

            return isReduced;
        }

        /// <summary>
        /// Validate pipeline
        /// </summary>
        /// <remarks>
        /// See <see cref="SV2.Types.PipelineViolation"/> class for more informations on test performed on the pipeline
        /// </remarks>
        /// <returns> It returnes: 
        ///     - An empty list if pipeline is valid
        ///     - A valid list of <see cref="SV2.Types.PipelineViolation"/> describing pipeline violations
        /// </returns> 
        [Obsolete("Use Validate(bool bIsHdcpEnabled) instead.")]
        public List<PipelineViolation> Validate()
        {
            // Passing false skips the HDCP rule, so this overload never reports NotHDCPCompatible.
            return Validate(false); // Legacy check, use false for backward compatibility
        }

        // // Validate pipeline
        /// @param[in] bIsHdcpEnabled : HDCP protection is enabled or not for video captures 
        /// @remarks See SV2.Types.PipelineViolation class for more informations on test performed on the pipeline
        /// @return It returnes: 
        ///     - An empty list if pipeline is valid
        ///     - A valid list of SV2.Types.PipelineViolation describing pipeline violations        
        public List<PipelineViolation> Validate(bool bIsHdcpEnabled)
        {
            ThrowIfFrozen();
            List<PipelineViolation> violations = new List<PipelineViolation>();
            // Every rule runs and appends to the same list, and none stops the others. One fault
            // can therefore appear under several rules. The bool each check returns is ignored;
            // the list is the only result.
            CheckUniqueModuleIDs(ref violations);
            // Video and audio captures are checked as separate groups. A video capture and an
            // audio-type capture may share a port index, but two audio-type captures may not.
            CheckUniqueCapturePorts(ref violations, Modules.Where(m => (m is VideoCapture)));
            CheckUniqueCapturePorts(ref violations, Modules.Where(m => (m is AudioCapture || m is AnalogAudioCapture || m is MicrophoneCapture)));
            CheckUniqueOutputPorts(ref violations, Modules.Where(m => (m is AnalogAudioOutput)));
            CheckNullModuleCollections(ref violations);     // DO NOT CHANGE ORDER - Collection modification rule dependency   
            CheckAllModulesReferenced(ref violations);      //  DO NOT CHANGE ORDER - Collection modification rule dependency          
            CheckConnectionConstraints(ref violations);     // Not mandatory 
            CheckProcessorsHaveSources(ref violations);
            CheckProcessorsAreConnectedDownstream(ref violations);
            CheckProcessorSourcesHaveInputs(ref violations);
            CheckEncodersHaveRecordersOrStreamers(ref violations);
            CheckProcessorsHaveNoMoreThanOneAudioProcessorSource(ref violations);
            CheckVideoCapturesUseValidPixelFormat(ref violations);
            CheckRecordingOptionsConstraints(ref violations);
            // NotHDCPCompatible is only ever reported when the caller passes true.
            if (bIsHdcpEnabled) CheckHDCPCompatibilityForRecordersOrStreamers(ref violations);
            return violations;
        }

        
        /// @brief Validates if a pipeline is functionnally equal
        /// @param[in] ref other : other instance of pipeline 
        /// @return true if equal
        /// @details Goes throug capture modules and processing modules in order to check
        /// each processing modules has the same functionnal role in the other instance of pipeline
        public bool IsFunctionnallyEquals(Pipeline other)
        {
         
            ThrowIfFrozen();

            // A null other gives false. A frozen other still throws, because
            // ReducePipelineToMinimumFunctional calls ThrowIfFrozen on it.
            if (other == null)
            {
                return false;
            }
            
            Pipeline p1Clone;
            // The return value is ignored because a clone comes back either way. All comparisons
            // run on the reduced clones, so modules outside a complete chain never affect the
            // result.
            ReducePipelineToMinimumFunctional(this, out p1Clone);

            
            Pipeline p2Clone;
            ReducePipelineToMinimumFunctional(other, out p2Clone);

            //Captures settings checking
            Dictionary<int, VideoCapture> video1Captures = new Dictionary<int, VideoCapture>();
            Dictionary<int, VideoCapture> video2Captures = new Dictionary<int, VideoCapture>();

            foreach (IModule module in p1Clone.Modules.Where(m => m is VideoCapture))
            {
                VideoCapture videoCapture = module as VideoCapture;
                // Dictionary.Add throws ArgumentException when two kept captures share a
                // PortIndex. A pipeline that fails CheckUniqueCapturePorts can throw here instead
                // of returning false.
                video1Captures.Add(videoCapture.PortIndex, videoCapture);
            }
            
            foreach (IModule module in p2Clone.Modules.Where(m => m is VideoCapture))
            {
                VideoCapture videoCapture = module as VideoCapture;
                video2Captures.Add(videoCapture.PortIndex, videoCapture);
            }

            // Lookups only go from this pipeline to other. Extra captures in other are caught by
            // the count comparison further down.
            foreach (var keyValuePair in video1Captures)
            {
                VideoCapture captureConf1 = keyValuePair.Value;
                VideoCapture captureConf2;
                if (!video2Captures.TryGetValue(keyValuePair.Key, out captureConf2))
                {
                    //Key doesn't exists = different pipeline
                    return false;
                }
                
                // Settings are compared with their own type's != operator, so what counts as equal
                // depends on that type.
                if (captureConf2.Settings != captureConf1.Settings)
                {
                    //Values are differents
                    return false;
                }
            }
            
            //Captures settings checking
            Dictionary<int, AudioCapture> audio1Captures = new Dictionary<int, AudioCapture>();
            Dictionary<int, AudioCapture> audio2Captures = new Dictionary<int, AudioCapture>();

            foreach (IModule module in p1Clone.Modules.Where(m => m is AudioCapture))
            {
                AudioCapture audioCapture = module as AudioCapture;
                audio1Captures.Add(audioCapture.PortIndex, audioCapture);
            }
            
            foreach (IModule module in p2Clone.Modules.Where(m => m is AudioCapture))
            {
                AudioCapture audioCapture = module as AudioCapture;
                audio2Captures.Add(audioCapture.PortIndex, audioCapture);
            }

            foreach (var keyValuePair in audio1Captures)
            {
                AudioCapture captureConf1 = keyValuePair.Value;
                AudioCapture captureConf2;
                if (!audio2Captures.TryGetValue(keyValuePair.Key, out captureConf2))
                {
                    //Key doesn't exists = different pipeline
                    return false;
                }
                
                if (captureConf2.Settings != captureConf1.Settings)
                {
                    //Values are differents
                    return false;
                }
            }

            // Analog Audio Capture settings checking
            Dictionary<int, AnalogAudioCapture> analogAudio1Captures = new Dictionary<int, AnalogAudioCapture>();
            Dictionary<int, AnalogAudioCapture> analogAudio2Captures = new Dictionary<int, AnalogAudioCapture>();

            foreach (IModule module in p1Clone.Modules.Where(m => m is AnalogAudioCapture))
            {
                AnalogAudioCapture audioCapture = module as AnalogAudioCapture;
                analogAudio1Captures.Add(audioCapture.PortIndex, audioCapture);
            }
            
            foreach (IModule module in p2Clone.Modules.Where(m => m is AnalogAudioCapture))
            {
                AnalogAudioCapture audioCapture = module as AnalogAudioCapture;
                analogAudio2Captures.Add(audioCapture.PortIndex, audioCapture);
            }

            foreach (var keyValuePair in analogAudio1Captures)
            {
                AnalogAudioCapture captureConf1 = keyValuePair.Value;
                AnalogAudioCapture captureConf2;
                if (!analogAudio2Captures.TryGetValue(keyValuePair.Key, out captureConf2))
                {
                    //Key doesn't exists = different pipeline
                    return false;
                }
                
                if (captureConf2.Settings != captureConf1.Settings)
                {
                    //Values are differents
                    return false;
                }
            }

              // Microphone Capture settings checking
            Dictionary<int, MicrophoneCapture> mic1Captures = new Dictionary<int, MicrophoneCapture>();
            Dictionary<int, MicrophoneCapture> mic2Captures = new Dictionary<int, MicrophoneCapture>();

            foreach (IModule module in p1Clone.Modules.Where(m => m is MicrophoneCapture))
            {
                MicrophoneCapture audioCapture = module as MicrophoneCapture;
                mic1Captures.Add(audioCapture.PortIndex, audioCapture);
            }
            
            foreach (IModule module in p2Clone.Modules.Where(m => m is MicrophoneCapture))
            {
                MicrophoneCapture audioCapture = module as MicrophoneCapture;
                mic2Captures.Add(audioCapture.PortIndex, audioCapture);
            }

            foreach (var keyValuePair in mic1Captures)
            {
                MicrophoneCapture captureConf1 = keyValuePair.Value;
                MicrophoneCapture captureConf2;
                if (!mic2Captures.TryGetValue(keyValuePair.Key, out captureConf2))
                {
                    //Key doesn't exists = different pipeline
                    return false;
                }
                
                if (captureConf2.Settings != captureConf1.Settings)
                {
                    //Values are differents
                    return false;
                }
            }

            // Analog Audio Output settings checking
            Dictionary<int, AnalogAudioOutput> analogAudio1Out = new Dictionary<int, AnalogAudioOutput>();
            Dictionary<int, AnalogAudioOutput> analogAudio2Out = new Dictionary<int, AnalogAudioOutput>();

            foreach (IModule module in p1Clone.Modules.Where(m => m is AnalogAudioOutput))
            {
                AnalogAudioOutput audioOut = module as AnalogAudioOutput;
                analogAudio1Out.Add(audioOut.PortIndex, audioOut);
            }

            foreach (IModule module in p2Clone.Modules.Where(m => m is AnalogAudioOutput))
            {
                AnalogAudioOutput audioOut = module as AnalogAudioOutput;
                analogAudio2Out.Add(audioOut.PortIndex, audioOut);
            }

            foreach(var keyValuePair in analogAudio1Out)
            {
                AnalogAudioOutput audioOut1 = keyValuePair.Value;
                AnalogAudioOutput audioOut2;
                if(!analogAudio2Out.TryGetValue(keyValuePair.Key, out audioOut2))
                {
                    return false;
                }
                if(audioOut2.Settings != audioOut1.Settings)
                {
                    return false;
                }
            }


            // Equal counts, together with the one-way lookups above, mean each port pairs one to
            // one between the two pipelines.
            if (video1Captures.Count != video2Captures.Count || audio1Captures.Count != audio2Captures.Count
                || analogAudio1Captures.Count != analogAudio2Captures.Count || mic1Captures.Count != mic2Captures.Count
                || analogAudio1Out.Count != analogAudio2Out.Count)
            {
                return false;
            }

            //Processor checking
            List<AVProcessor> avProcessors1 = GetModulesOfType<AVProcessor>(p1Clone.Modules); 
            List<AVProcessor> avProcessors2 = GetModulesOfType<AVProcessor>(p2Clone.Modules);
            
            HashSet<Guid> instancesFound = new HashSet<Guid>(); // To avoid to count twice similar processors in the two pipelines
            
            foreach (AVProcessor avPro1 in avProcessors1)
            {
                foreach (AVProcessor avPro2 in avProcessors2)
                {
                    // Pairing is greedy. Each processor here takes the first unclaimed processor
                    // in other with equal settings, outputs and inputs. instancesFound stops one
                    // processor in other from being paired twice.
                    if (!instancesFound.Contains(avPro2.ModuleID)
                        && avPro1.Settings == avPro2.Settings
                        && AreProcessorOutputsFunctionallyEqual(avPro1.Outs, avPro2.Outs)
                        && AreProcessorInputsFunctionallyEqual(avPro1.Ins, avPro2.Ins))
                    {
                        instancesFound.Add(avPro2.ModuleID);
                        break;
                    }
                }
            }
            // Both counts must equal the number of pairs, so an unpaired processor on either side
            // means the pipelines differ.
            return (avProcessors1.Count == instancesFound.Count && avProcessors2.Count == instancesFound.Count);
        }


        // // Create a copy of the current instance of a pipeline
        /// @return Returns a DeepCopy of the current instance of the pipeline
        public object DeepClone()
        {
            Pipeline copy = new Pipeline();
            // ReducePipelineToMinimumFunctional cuts links and removes modules on this result. The
            // copy therefore has to hold its own module instances rather than share them with this
            // pipeline.
            DeepClone(this, copy);
            return copy;
        }

        private static bool AreProcessorInputsFunctionallyEqual(IEnumerable<IModule> inputGroup1, IEnumerable<IModule> inputGroup2)
        {
            
            HashSet<Guid> instancesFound = new HashSet<Guid>(); // To avoid to count twice similar inputs in the two collections

            int inputCount1 = 0;

            foreach (IModule input1 in inputGroup1)
            {
                IInModule inModule1 = input1 as IInModule;
                // Every input must be a single-input module with In set. Anything else ends the
                // comparison with false rather than a partial match.
                if (inModule1?.In == null) return false; // Unexpected behavior, the provided list of input is incorrect.
                
                VideoProcessorSource videoProcessorSource1 = inModule1 as VideoProcessorSource;
                VideoCapture videoCapture1 = inModule1?.In as VideoCapture;
                AudioProcessorSource audioProcessorSource1 = inModule1 as AudioProcessorSource;
                AudioCapture audioCapture1 = (audioProcessorSource1?.In as AudioCapture);
                AnalogAudioCapture analogAudioCapture1 = (audioProcessorSource1?.In as AnalogAudioCapture);
                MicrophoneCapture microphoneCapture1 = (audioProcessorSource1?.In as MicrophoneCapture);

                if (videoProcessorSource1 != null)
                {
                    if (videoCapture1 == null) return false; // Unexpected behavior
                    
                    inputCount1++;

                    foreach (IModule input2 in inputGroup2)
                    {
                        if (!instancesFound.Contains(input2.ModuleID))
                        {
                            IInModule inModule2 = input2 as IInModule;
                            if (inModule2?.In != null)
                            {
                                VideoProcessorSource videoProcessorSource2 = inModule2 as VideoProcessorSource;
                                VideoCapture videoCapture2 = inModule2.In as VideoCapture;

                                // A video source matches only a video source whose capture has the
                                // same port index and settings, and whose own settings are equal.
                                if (videoProcessorSource2 != null && videoCapture2 != null && videoCapture1.PortIndex == videoCapture2.PortIndex && videoCapture1.Settings == videoCapture2.Settings && videoProcessorSource1.Settings == videoProcessorSource2.Settings)
                                {
                                    instancesFound.Add(input2.ModuleID);
                                    break;
                                }
                            }
                        }
                    }
                    
                    continue;
                }

                if (audioProcessorSource1 != null)
                {
                    if (audioCapture1 == null && analogAudioCapture1 == null && microphoneCapture1 == null) return false; // Unexpected behavior
                    
                    inputCount1++;

                    foreach (IModule input2 in inputGroup2)
                    {
                        if (!instancesFound.Contains(input2.ModuleID))
                        {
                            IInModule inModule2 = input2 as IInModule;
                            if (inModule2?.In != null)
                            {
                                AudioProcessorSource audioProcessorSource2 = inModule2 as AudioProcessorSource;
                                AudioCapture audioCapture2 = inModule2.In as AudioCapture;
                                AnalogAudioCapture analogAudioCapture2 = inModule2.In as AnalogAudioCapture;
                                MicrophoneCapture microphoneCapture2 = inModule2.In as MicrophoneCapture;

                                // Audio sources must have equal settings before their captures are
                                // compared.
                                if (audioProcessorSource2 != null && audioProcessorSource1.Settings == audioProcessorSource2.Settings)
                                {
                                    
                                    // Each audio capture type matches only the same type.
                                    // AudioCapture, AnalogAudioCapture and MicrophoneCapture on
                                    // the same port never match each other.
                                    if (audioCapture1 != null && audioCapture2 != null)
                                    {
                                        if (audioCapture1.PortIndex == audioCapture2.PortIndex && audioCapture1.Settings == audioCapture2.Settings)
                                        {
                                            instancesFound.Add(input2.ModuleID);
                                            break;
                                        }
                                        else continue;
                                    }
                                    else if (analogAudioCapture1 != null && analogAudioCapture2 != null)
                                    {
                                        if (analogAudioCapture1.PortIndex == analogAudioCapture2.PortIndex && analogAudioCapture1.Settings == analogAudioCapture2.Settings) 
                                        {
                                            instancesFound.Add(input2.ModuleID);
                                            break;
                                        }
                                        else continue;
                                    }
                                    else if (microphoneCapture1 != null && microphoneCapture2 != null && microphoneCapture1.PortIndex == microphoneCapture2.PortIndex && microphoneCapture1.Settings == microphoneCapture2.Settings)
                                    {
                                        instancesFound.Add(input2.ModuleID);
                                        break;
                                    }
                                }
                            }
                        }
                    }

                    continue;
                }

                // An input that is neither a video nor an audio processor source makes the groups
                // unequal.
                return false; // This case should never happened unless there is a new input module
            }

            // All inputs matched here, plus the same count in inputGroup2, gives a one-to-one
            // pairing. inputGroup2 is enumerated again here, so it must yield the same items on
            // every pass.
            return (instancesFound.Count == inputCount1 && inputGroup2.Count() == inputCount1);
        }

        private static bool AreProcessorOutputsFunctionallyEqual(IEnumerable<IModule> outputGroup1, IEnumerable<IModule> outputGroup2)
        {
            // Equal counts, plus each item here claiming a distinct partner, make the final check
            // a one-to-one pairing.
            if (outputGroup1.Count() != outputGroup2.Count()) return false;
            HashSet<Guid> instancesFound = new HashSet<Guid>(); // To avoid to count twice similar outputs in the two collections
            int outputCount1 = 0;

            foreach (IModule output1 in outputGroup1)
            {
                // This counts every output, even one that finds no partner. Only Encoder outputs
                // can be matched, so any other type leaves instancesFound short and the result
                // false.
                outputCount1++;
                
                foreach (IModule output2 in outputGroup2)
                {
                    // Check if the object are not completely identical (ex: streamer, recorder, ...)
                    if (!instancesFound.Contains(output2.ModuleID) && output1.GetType() == output2.GetType() 
                                                                   && output1 is Encoder)
                    {
                        //Modules are only Encoder at this moment
                        Encoder encoder1 = (Encoder)output1;
                        Encoder encoder2 = (Encoder)output2;
                        // Encoders match on their settings and then on their own outputs, one
                        // level further down.
                        if (encoder1.Settings == encoder2.Settings && AreEncoderOutputsFunctionallyEqual(encoder1.Outs, encoder2.Outs))
                        {
                            instancesFound.Add(output2.ModuleID);
                            break;
                        }
                    }
                }
            }
            
            return (instancesFound.Count == outputCount1);
        }

        private static bool AreEncoderOutputsFunctionallyEqual(IEnumerable<IModule> outputGroup1,
            IEnumerable<IModule> outputGroup2)
        {
            // The same counting rule as for processor outputs applies here.
            if (outputGroup1.Count() != outputGroup2.Count()) return false;
            HashSet<Guid> instancesFound = new HashSet<Guid>(); // To avoid to count twice similar outputs in the two collections
            int outputCount1 = 0;

            foreach (IModule output1 in outputGroup1)
            {
                // This counts every output, even one that finds no partner. Only the exact types
                // below can match: the six Streamer<T> kinds and Recorder. Any other type,
                // including a subclass, makes the result false.
                outputCount1++;

                foreach (IModule output2 in outputGroup2)
                {
                    // Check if the object are not completely identical (ex: streamer, recorder, ...)
                    if (!instancesFound.Contains(output2.ModuleID) && output1.GetType() == output2.GetType())
                    {
                        //Modules are only IInModules at the moment
                        if (output1.GetType() == typeof(Streamer<RTPSettings>))
                        {
                            Streamer<RTPSettings> streamer1 = (Streamer<RTPSettings>)output1;
                            Streamer<RTPSettings> streamer2 = (Streamer<RTPSettings>)output2;
                            if (streamer1.Settings == streamer2.Settings)
                            {
                                instancesFound.Add(streamer2.ModuleID);
                                break;
                            }
                        }
                        else if (output1.GetType() == typeof(Streamer<RTMPSettings>))
                        {
                            Streamer<RTMPSettings> streamer1 = (Streamer<RTMPSettings>)output1;
                            Streamer<RTMPSettings> streamer2 = (Streamer<RTMPSettings>)output2;
                            if (streamer1.Settings == streamer2.Settings)
                            {
                                instancesFound.Add(streamer2.ModuleID);
                                break;
                            }
                        }
                        else if (output1.GetType() == typeof(Streamer<RTSPSettings>))
                        {
                            Streamer<RTSPSettings> streamer1 = (Streamer<RTSPSettings>)output1;
                            Streamer<RTSPSettings> streamer2 = (Streamer<RTSPSettings>)output2;
                            if (streamer1.Settings == streamer2.Settings)
                            {
                                instancesFound.Add(streamer2.ModuleID);
                                break;
                            }
                        }
                        else if (output1.GetType() == typeof(Streamer<MPEG2TSSettings>))
                        {
                            Streamer<MPEG2TSSettings> streamer1 = (Streamer<MPEG2TSSettings>)output1;
                            Streamer<MPEG2TSSettings> streamer2 = (Streamer<MPEG2TSSettings>)output2;
                            if (streamer1.Settings == streamer2.Settings)
                            {
                                instancesFound.Add(streamer2.ModuleID);
                                break;
                            }
                        }
                        else if (output1.GetType() == typeof(Streamer<SRTSettings>))
                        {
                            Streamer<SRTSettings> streamer1 = (Streamer<SRTSettings>)output1;
                            Streamer<SRTSettings> streamer2 = (Streamer<SRTSettings>)output2;
                            if (streamer1.Settings == streamer2.Settings)
                            {
                                instancesFound.Add(streamer2.ModuleID);
                                break;
                            }
                        }
                        else if (output1.GetType() == typeof(Streamer<HLSSettings>))
                        {
                            Streamer<HLSSettings> streamer1 = (Streamer<HLSSettings>)output1;
                            Streamer<HLSSettings> streamer2 = (Streamer<HLSSettings>)output2;
                            if (streamer1.Settings == streamer2.Settings)
                            {
                                instancesFound.Add(streamer2.ModuleID);
                                break;
                            }
                        }
                        else if (output1.GetType() == typeof(Recorder))
                        {
                            Recorder recorder1 = (Recorder)output1;
                            Recorder recorder2 = (Recorder)output2;
                            if (recorder1.Settings == recorder2.Settings)
                            {
                                instancesFound.Add(recorder2.ModuleID);
                                break;
                            }
                        }
                    }
                }
            }

            return (instancesFound.Count == outputCount1);
        }

        // // Validation of unique module ids rule
        /// @param[in] ref violations : Reference to the collection of violations to be updated by this rule.
        /// @retval true if the check has not failed
        private bool CheckUniqueModuleIDs(ref List<PipelineViolation> violations)
        {
            bool success = true;

            Dictionary<Guid, IModule> foundModuleIDs = new Dictionary<Guid, IModule>();
            Dictionary<Guid, PipelineViolation> existingViolations = new Dictionary<Guid, PipelineViolation>(); // Subset, works on the "violations" collection
            // Null modules are skipped here; CheckNullModuleCollections reports them.
            foreach (IModule module in Modules.Where(p => p != null))
            {
                IModule m2;
                if (foundModuleIDs.TryGetValue(module.ModuleID, out m2))
                {
                    success = false;
                    PipelineViolation violation;
                    // There is one violation per duplicated ID. The first holder is added when the
                    // violation is created, then each further holder. Three modules sharing an ID
                    // give one violation listing that ID three times.
                    if (!existingViolations.TryGetValue(module.ModuleID, out violation))
                    {
                        violation = new PipelineViolation(PipelineRule.UniqueModuleID);
                        violation.ModuleIDs.Add(m2.ModuleID);
                        violations.Add(violation);
                        existingViolations.Add(module.ModuleID, violation);
                    }

                    violation.ModuleIDs.Add(module.ModuleID);
                }
                else
                {
                    foundModuleIDs.Add(module.ModuleID, module);
                }
            }

            return success;
        }

        // // Validation of all modules refenced rule
        /// @param[in] ref violations : Reference to the collection of violations to be updated by this rule.
        /// @retval true if the check has not failed
        private bool CheckAllModulesReferenced(ref List<PipelineViolation> violations)
        {
            bool success = true;

            foreach (IModule module in Modules)
            {
                IInModule input = module as IInModule;
                // The violation carries the linked module's ID, not the ID of the module holding
                // the link. A module reached through several links is reported once per link.
                if (input != null && input.In != null && !IsModuleReferencedInModuleList(input.In))
                {
                    success = false;
                    violations.Add(new PipelineViolation(PipelineRule.AllModulesReferenced, input.In.ModuleID));
                }

                IInModules inputs = module as IInModules;
                if (inputs != null && inputs.Ins != null)
                {
                    foreach (IModule m in inputs.Ins)
                    {
                        if (m != null && !IsModuleReferencedInModuleList(m))
                        {
                            success = false;
                            violations.Add(new PipelineViolation(PipelineRule.AllModulesReferenced, m.ModuleID));
                        }
                    }
                }

                IOutModule output = module as IOutModule;
                if (output != null && output.Out != null && !IsModuleReferencedInModuleList(output.Out))
                {
                    success = false;
                    violations.Add(new PipelineViolation(PipelineRule.AllModulesReferenced, output.Out.ModuleID));
                }

                IOutModules outputs = module as IOutModules;
                if (outputs != null && outputs.Outs != null)
                {
                    foreach (IModule m in outputs.Outs)
                    {
                        if (m != null && !IsModuleReferencedInModuleList(m))
                        {
                            success = false;
                            violations.Add(new PipelineViolation(PipelineRule.AllModulesReferenced, m.ModuleID));
                        }
                    }
                }
            }

            return success;
        }

        // // Validation of unique capture ports rule
        /// @param[in] ref violations : Reference to the collection of violations to be updated by this rule.
        /// @param[in] captureModules : Subset of capture modules to be checked for uniqueness of capture ports 
        /// @retval true if the check has not failed
        private bool CheckUniqueCapturePorts(ref List<PipelineViolation> violations, IEnumerable<IModule> captureModules)
        {
            bool success = true;

            Dictionary<int, PipelineViolation> existingViolations = new Dictionary<int, PipelineViolation>(); // Subset, works on the "violations" collection
            Dictionary<int, IModule> foundCapturePorts = new Dictionary<int, IModule>();
            foreach (IModule module in captureModules)
            {
                VideoCapture vCapture = module as VideoCapture;
                AudioCapture aCapture = module as AudioCapture;
                AnalogAudioCapture anaCapture = module as AnalogAudioCapture;
                MicrophoneCapture micCapture = module as MicrophoneCapture;

                // -1 marks a module of none of the four capture types. Such modules, and negative
                // ports, are skipped by the test below rather than reported.
                int capturePort = (vCapture != null) ? vCapture.PortIndex : ((aCapture != null) ? aCapture.PortIndex : ((anaCapture != null) ? anaCapture.PortIndex : ((micCapture != null) ? micCapture.PortIndex : -1)));
                if (0 <= capturePort)
                {
                    IModule m2;
                    if (foundCapturePorts.TryGetValue(capturePort, out m2))
                    {
                        success = false;
                        PipelineViolation violation;
                        // Clashes on one port are grouped into a single violation, the same way as
                        // duplicate IDs.
                        if (!existingViolations.TryGetValue(capturePort, out violation))
                        {
                            violation = new PipelineViolation(PipelineRule.UniqueCapturePort);
                            violation.ModuleIDs.Add(m2.ModuleID);
                            violations.Add(violation);
                            existingViolations.Add(capturePort, violation);
                        }

                        violation.ModuleIDs.Add(module.ModuleID);
                    }
                    else
                    {
                        foundCapturePorts.Add(capturePort, module);
                    }
                }
            }

            return success;
        }

        // // Validation of unique output ports rule
        /// @param[in] ref violations : Reference to the collection of violations to be updated by this rule.
        /// @param[in] modules : Subset of modules to be checked for uniqueness of output ports 
        /// @retval true if the check has not failed
        private bool CheckUniqueOutputPorts(ref List<PipelineViolation> violations, IEnumerable<IModule> modules)
        {
            bool success = true;

            Dictionary<int, PipelineViolation> existingViolations = new Dictionary<int, PipelineViolation>(); // Subset, works on the "violations" collection
            Dictionary<int, IModule> foundPortIndices = new Dictionary<int, IModule>();
            foreach (IModule module in modules)
            {
                AnalogAudioOutput anaX = module as AnalogAudioOutput;

                // Only AnalogAudioOutput supplies a port here. Other modules get -1 and are
                // skipped.
                int portIndex = anaX?.PortIndex ?? -1;
                if (0 <= portIndex)
                {
                    IModule m2;
                    if (foundPortIndices.TryGetValue(portIndex, out m2))
                    {
                        success = false;
                        PipelineViolation violation;
                        if (!existingViolations.TryGetValue(portIndex, out violation))
                        {
                            // Output-port clashes are reported under
                            // PipelineRule.UniqueCapturePort.
                            violation = new PipelineViolation(PipelineRule.UniqueCapturePort);
                            violation.ModuleIDs.Add(m2.ModuleID);
                            violations.Add(violation);
                            existingViolations.Add(portIndex, violation);
                        }

                        violation.ModuleIDs.Add(module.ModuleID);
                    }
                    else
                    {
                        foundPortIndices.Add(portIndex, module);
                    }
                }
            }

            return success;
        }

        // // Validation of no null module collections rule
        /// @param[in] ref violations : Reference to the collection of violations to be updated by this rule.
        /// @retval true if the check has not failed
        private bool CheckNullModuleCollections(ref List<PipelineViolation> violations)
        {
            bool success = true;

            foreach (IModule module in Modules)
            {
                // Check for a collection that would be a null reference.  This should not happen from serialization, but can occur during manual pipeline building...
                if (module == null)
                {
                    // Guid.Empty is used because a null entry has no ID. The variable stays null,
                    // so both casts below give null and nothing more is read from it.
                    violations.Add(new PipelineViolation(PipelineRule.NoNullReferenceInModuleCollection, Guid.Empty));
                }

                IInModules inputs = module as IInModules;
                if (inputs != null)
                {
                    // A null Ins list is reported once. Its entries are only checked when the list
                    // exists.
                    if (inputs.Ins == null)
                    {
                        success = false;
                        violations.Add(new PipelineViolation(PipelineRule.NoNullModuleCollection, module.ModuleID));
                    }
                    else
                    {
                        // Check for bad 'In' properties at the same time as checking for null references
                        foreach (IModule input in inputs.Ins)
                        {
                            if (input == null)
                            {
                                success = false;
                                // One violation per null entry, each carrying the owning module's
                                // ID.
                                violations.Add(new PipelineViolation(PipelineRule.NoNullReferenceInModuleCollection, module.ModuleID));
                            }
                        }
                    }
                }

                IOutModules outputs = module as IOutModules;
                if (outputs != null)
                {
                    if (outputs.Outs == null)
                    {
                        success = false;
                        violations.Add(new PipelineViolation(PipelineRule.NoNullModuleCollection, module.ModuleID));
                    }
                    else
                    {
                        // Check for bad 'Out' properties at the same time as checking for null references
                        foreach (IModule output in outputs.Outs)
                        {
                            if (output == null)
                            {
                                success = false;
                                violations.Add(new PipelineViolation(PipelineRule.NoNullReferenceInModuleCollection, module.ModuleID));
                            }
                        }
                    }
                }
            }

            return success;
        }

        // // Validation of connection contraints rule
        /// @param[in] ref violations : Reference to the collection of violations to be updated by this rule.
        /// @retval true if the check has not failed
        private bool CheckConnectionConstraints(ref List<PipelineViolation> violations)
        {
            bool success = true;

            foreach (IModule module in Modules)
            {
                IInModule input = module as IInModule;
                // CanConnect is asked with the runtime type of the linked module, and the
                // violation carries the linked module's ID. Null links are skipped because
                // CheckNullModuleCollections reports them.
                if (input != null && input.In != null && !input.CanConnect(ModuleEndpoint.In, input.In.GetType()))
                {
                    success = false;
                    violations.Add(new PipelineViolation(PipelineRule.RespectsConnectionConstraints, input.In.ModuleID));
                }

                IInModules inputs = module as IInModules;
                if (inputs != null && inputs.Ins != null)
                {
                    foreach (IModule m in inputs.Ins)
                    {
                        if (m != null && !inputs.CanConnect(ModuleEndpoint.In, m.GetType()))
                        {
                            success = false;
                            violations.Add(new PipelineViolation(PipelineRule.RespectsConnectionConstraints, m.ModuleID));
                        }
                    }
                }

                IOutModule output = module as IOutModule;
                if (output != null && output.Out != null && !output.CanConnect(ModuleEndpoint.Out, output.Out.GetType()))
                {
                    success = false;
                    violations.Add(new PipelineViolation(PipelineRule.RespectsConnectionConstraints, output.Out.ModuleID));
                }

                IOutModules outputs = module as IOutModules;
                if (outputs != null && outputs.Outs != null)
                {
                    foreach (IModule m in outputs.Outs)
                    {
                        if (m != null && !outputs.CanConnect(ModuleEndpoint.Out, m.GetType()))
                        {
                            success = false;
                            violations.Add(new PipelineViolation(PipelineRule.RespectsConnectionConstraints, m.ModuleID));
                        }
                    }
                }
            }

            return success;
        }

        // // Validation of processors have sources rule
        /// @param[in] ref violations : Reference to the collection of violations to be updated by this rule.
        /// @retval true if the check has not failed
        private bool CheckProcessorsHaveSources(ref List<PipelineViolation> violations)
        {
            bool success = true;

            IEnumerable<IModule> processors = Modules.Where(m => m is AVProcessor);
            foreach (IModule module in processors)
            {
                AVProcessor avProcessor = module as AVProcessor;
                // A null Ins list counts the same as an empty one.
                if ((avProcessor.Ins?.Count ?? 0) == 0)
                {
                    success = false;
                    violations.Add(new PipelineViolation(PipelineRule.NeedsAtLeastOneProcessorSource, module.ModuleID));
                }
            }

            return success;
        }

        // // Validation of Processor Sources have inputs rule
        /// @param[in] ref violations : Reference to the collection of violations to be updated by this rule.
        /// @retval true if the check has not failed
        private bool CheckProcessorSourcesHaveInputs(ref List<PipelineViolation> violations)
        {
            bool success = true;

            IEnumerable<IModule> processorSources = Modules.Where(m => (m is AudioProcessorSource || m is VideoProcessorSource));
            foreach (IModule module in processorSources)
            {
                IInModule source = module as IInModule;
                // A null In fails every type test, so an unconnected source is reported the same
                // as a wrongly connected one.
                if (source is AudioProcessorSource ax)
                {
                    if (!(ax.In is AudioCapture) && !(ax.In is AnalogAudioCapture) && !(ax.In is MicrophoneCapture))
                    {
                        success = false;
                        violations.Add(new PipelineViolation(PipelineRule.AudioProcessorSourceNeedsCapture, ax.ModuleID));
                    }
                }
                else if (source is VideoProcessorSource vx)
                {
                    if (!(vx.In is VideoCapture))
                    {
                        success = false;
                        violations.Add(new PipelineViolation(PipelineRule.VideoProcessorSourceNeedsCapture, vx.ModuleID));
                    }
                }
            }

            return success;
        }

        // // Validation of processor connected downstream rule
        /// @param[in] ref violations : Reference to the collection of violations to be updated by this rule.
        /// @retval true if the check has not failed
        private bool CheckProcessorsAreConnectedDownstream(ref List<PipelineViolation> violations)
        {
            bool success = true;

            IEnumerable<IModule> processors = Modules.Where(m => m is AVProcessor);
            foreach (IModule module in processors)
            {
                AVProcessor avProcessor = module as AVProcessor;
                // A null Outs list counts the same as an empty one.
                if ((avProcessor.Outs?.Count ?? 0) == 0)
                {
                    success = false;
                    violations.Add(new PipelineViolation(PipelineRule.NeedsEncoder, module.ModuleID));
                }
            }

            return success;
        }

        // // Validation of HDCP compatibility for recorders or streamers rule
        /// @param[in] ref violations : Reference to the collection of violations to be updated by this rule.
        /// @retval true if the check has not failed
        private bool CheckHDCPCompatibilityForRecordersOrStreamers(ref List<PipelineViolation> violations)
        {
            bool success = true;

            IEnumerable<IModule> streamers = Modules.Where(m => StreamerHelper.IsAStreamerModule(m));
            foreach (IModule module in streamers)
            {
                // Only MPEG2TS, SRT, RTMP and HLS streamers are flagged. Other streamer types,
                // such as Streamer<RTSPSettings> and Streamer<RTPSettings>, pass.
                if(module is Streamer<MPEG2TSSettings>)
                {
                    success = false;
                    violations.Add(new PipelineViolation(PipelineRule.NotHDCPCompatible, module.ModuleID));
                }
                else if (module is Streamer<SRTSettings>)
                {
                    success = false;
                    violations.Add(new PipelineViolation(PipelineRule.NotHDCPCompatible, module.ModuleID));
                }
                else if (module is Streamer<RTMPSettings>)
                {
                    success = false;
                    violations.Add(new PipelineViolation(PipelineRule.NotHDCPCompatible, module.ModuleID));
                }
                else if (module is Streamer<HLSSettings>)
                {
                    success = false;
                    violations.Add(new PipelineViolation(PipelineRule.NotHDCPCompatible, module.ModuleID));
                }
            }

            IEnumerable<IModule> recorders = Modules.Where(m => m is Recorder);
            foreach (IModule module in recorders)
            {
                // Every recorder is flagged, whatever its settings or connections.
                success = false;
                violations.Add(new PipelineViolation(PipelineRule.NotHDCPCompatible, module.ModuleID));
            }

            return success;
        }

        // // Validation of encoders have recorders or streamers rule
        /// @param[in] ref violations : Reference to the collection of violations to be updated by this rule.
        /// @retval true if the check has not failed
        private bool CheckEncodersHaveRecordersOrStreamers(ref List<PipelineViolation> violations)
        {
            bool success = true;

            IEnumerable<IModule> encoders = Modules.Where(m => m is Encoder);
            foreach (IModule module in encoders)
            {
                Encoder encoder = module as Encoder;
                // A null Outs list counts the same as an empty one.
                if ((encoder.Outs?.Count ?? 0) == 0)
                {
                    success = false;
                    violations.Add(new PipelineViolation(PipelineRule.NeedsRecorderOrStreamer, module.ModuleID));
                }
            }

            return success;
        }

        // // Validation of processors have no more than one Audio processor source rule
        /// @param[in] ref violations : Reference to the collection of violations to be updated by this rule.
        /// @retval true if the check has not failed
        private bool CheckProcessorsHaveNoMoreThanOneAudioProcessorSource(ref List<PipelineViolation> violations)
        {
            bool success = true;

            IEnumerable<IModule> processors = Modules.Where(m => m is AVProcessor);
            foreach (IModule module in processors)
            {
                AVProcessor avProcessor = module as AVProcessor;
                // A null Ins list counts as no audio sources. Any number of video sources is
                // allowed.
                int audioProcessorSources = avProcessor.Ins?.Where(m => m is AudioProcessorSource).Count() ?? 0;
                if (audioProcessorSources > 1)
                {
                    success = false;
                    violations.Add(new PipelineViolation(PipelineRule.NoMoreThanOneAudioProcessorSource, module.ModuleID));
                }
            }

            return success;
        }

        // // Validation of video captures use valid pixel format
        // Pixel format does not support 4:0:0
        /// @param[in] ref violations : Reference to the collection of violations to be updated by this rule.
        /// @retval true if the check has not failed
        private bool CheckVideoCapturesUseValidPixelFormat(ref List<PipelineViolation> violations)
        {
            bool success = true;

            IEnumerable<IModule> captures = Modules.Where(m => m is VideoCapture);
            foreach (IModule module in captures)
            {
                VideoCapture capture = module as VideoCapture;
                // Both the 8-bit and the 10-bit 4:0:0 formats are rejected, whether or not the
                // capture is connected.
                if (capture.Settings.PixelFormat == PixelFormat.YUV400_8bits || capture.Settings.PixelFormat == PixelFormat.YUV400_10bits)
                {
                    success = false;
                    violations.Add(new PipelineViolation(PipelineRule.VideoCapturePixelFormatAllowed, module.ModuleID));
                }
            }

            return success;
        }

        // // Validation of recording options constraints
        // fMP4 recording is impossible if GOP IFrameInterval is too long (more than 3 mins)
        /// @param[in] ref violations : Reference to the collection of violations to be updated by this rule.
        /// @retval true if the check has not failed
        private bool CheckRecordingOptionsConstraints(ref List<PipelineViolation> violations)
        {
            bool success = true;

            IEnumerable<IModule> encoders = Modules.Where(m => m is Encoder);
            foreach (IModule module in encoders)
            {
                Encoder encoder = module as Encoder;
                // Only recorders directly on an encoder's Outs are checked. A null Outs list
                // counts as none.
                IEnumerable<IModule> recorders = encoder.Outs?.Where(m => m is Recorder) ?? Enumerable.Empty<IModule>();
                foreach (IModule recorderModule in recorders)
                {
                    Recorder recorder = recorderModule as Recorder;
                    // The comparison is strictly greater, so an interval equal to the maximum is
                    // allowed. Only IFrameInterval, in frames, is compared; TemporalIFrameInterval
                    // is not looked at.
                    if (recorder.Settings.Fmp4Requested && encoder.Settings.Video.GOP.IFrameInterval > RecorderSettings.MaxFmp4IFrameInterval) //3mins
                    {
                        success = false;
                        // The violation carries the encoder's ID and is added once per offending
                        // recorder. Two fMP4 recorders on one encoder give two violations.
                        violations.Add(new PipelineViolation(PipelineRule.IFrameIntervalTooHighForFmp4Option, module.ModuleID));
                    }
                }
            }

            return success;
        }
    }
}
