global using Literals = EmbeddedAssemblies;
using System.Collections.Generic;

namespace EmbeddedAssemblies
{
    // The library's string pool: an id is the entry's byte offset; Get of an id the pool lacks throws
    public static class StringTable
    {
        private static readonly Dictionary<int, string> moTexts = new Dictionary<int, string>
        {
            { 78138, "" }
        };

        public static string Get(int tnId)
        {
            return moTexts[tnId];
        }
    }
}
