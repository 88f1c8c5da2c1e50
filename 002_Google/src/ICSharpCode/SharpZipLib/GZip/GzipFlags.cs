using System;

namespace ICSharpCode.SharpZipLib.GZip
{
    /// <summary>
    /// Flags found in the header of a GZip stream
    /// </summary>
    [Flags]
    public enum GZipFlags : byte
    {
        /// <summary>
        /// Indicates the content is probably text
        /// </summary>
        FTEXT = 0x1,
        
        /// <summary>
        /// Indicates a CRC checksum of the header is present
        /// </summary>
        FHCRC = 0x2,

        /// <summary>
        /// Indicates extra header data is present
        /// </summary>
        FEXTRA = 0x4,
        
        /// <summary>
        /// Indicates the filename is present in the header
        /// </summary>
        FNAME = 0x8,

        /// <summary>
        /// Indicates the comment is present in the header
        /// </summary>
        FCOMMENT = 0x10,
    }

}
