using System.Linq;
using EOCConstructionTool.Core.Definitions;

namespace EOCConstructionTool.Helpers
{
    public static class EOCCodeClusterHelper
    {
        /// <summary>
        /// Returns the cluster name if the code is listed in that cluster, otherwise the code
        /// itself. A result equal to the cluster name therefore also matches a code equal to that
        /// name.
        /// </summary>
        public static string CodeClusterLookup(string codeCluster, string code, DefinitionsDataStore data)
        {
            var codeCluster1 = data.EOCCodeClusters.FirstOrDefault(x => x.CodeCluster == codeCluster && x.Code == code);
            return codeCluster1?.CodeCluster ?? code;
        }
    }
}
