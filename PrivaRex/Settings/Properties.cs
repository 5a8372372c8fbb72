using System;

namespace PrivaRex.Settings
{
    /// <summary>
    /// Per-edition program settings; only this assembly can set them.
    /// </summary>
    public struct Properties
    {
        public eCompany Company { get; internal set; }
        public eProgramMode Mode { get; internal set; }
        public string DeviceName { get; internal set; }
        public string ProgramName { get; internal set; }
        public Uri WebSite { get; internal set; }
        /// <summary>
        /// Version is fixed and does not vary by edition.
        /// </summary>
        public Version Version { get { return new Version(3, 8, 0, 0); } }
    }
}
