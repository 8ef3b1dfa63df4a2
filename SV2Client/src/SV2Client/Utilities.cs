/*
 * Loads a fixed list of video modes of type T from an XML file on first access and serves it as a
 * read-only collection. The getter takes a lock and calls EnsureListIsLoaded, which deserializes
 * the file into the nested ModeList and copies its array, so concurrent first reads load the file
 * once.
 */
using System;
using System.Collections.ObjectModel;
using System.Runtime.InteropServices;
using Utilities.Internal.Shared;

namespace SV2Client
{
    public class FixedVideoModeList<T>
        where T : new()
    {
        private bool isLoadDone;
        private string filePath;
        private object syncLock = new object();
        private T[] modes = new T[0];

        public FixedVideoModeList(string filePath)
        {
            this.filePath = filePath;
        }

        /// <summary>
        ///     Gets ReadOnlyCollection of video modes.
        /// </summary>
        public ReadOnlyCollection<T> VideoModes
        {
            get
            {
                lock (syncLock)
                {
                    EnsureListIsLoaded();
                    return new ReadOnlyCollection<T>(modes);
                }
            }
        }

        private void EnsureListIsLoaded()
        {
            if (!isLoadDone)
            {
                ModeList modes = (ModeList)SimpleXmlSerializer.Load(filePath, typeof(ModeList));
                if (modes != null)
                {
                    this.modes = new T[modes.Modes.Length];
                    Array.Copy(modes.Modes, this.modes, modes.Modes.Length);
                }

                // Set even when Load returns null, which keeps the empty array without reloading;
                // an exception from Load leaves it false so the next read tries again.
                isLoadDone = true;
            }
        }

        /// <summary>
        /// Serializable container for the list of modes.
        /// </summary>
        [Serializable]
        [StructLayout(LayoutKind.Sequential)]
        public class ModeList
        {
            public T[] Modes
            {
                get;
                set;
            }
        }
    }
}
