using System;
using System.Linq;

namespace Common.Infrastructure
{
    /// <summary>
    /// Tells camera raw formats from common image files by their extension.
    /// </summary>
    public static class ImageFileTypes
    {
        internal static readonly string[] RawExtensions =
        {
            "3FR", "ARW", "CR2", "CR3", "CRW", "DCR", "DNG", "ERF", "K25", "KDC", "MEF", "MOS", "MRW", "NEF",
            "NRW", "ORF", "PEF", "RAF", "RAW", "RW2", "RWL", "SR2", "SRF", "SRW", "X3F"
        };

        /// <summary>
        /// Takes the extension without its dot, in any case.
        /// </summary>
        public static bool IsRaw(string extension)
        {
            return RawExtensions.Contains(extension, StringComparer.OrdinalIgnoreCase);
        }
    }
}
