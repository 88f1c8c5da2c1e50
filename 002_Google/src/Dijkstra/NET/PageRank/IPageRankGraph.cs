using System.Collections.Generic;

namespace Dijkstra.NET.PageRank
{
    /// <summary>
    /// Graph required to compute PageRanks.
    /// </summary>
    public interface IPageRankGraph : IEnumerable<uint>
    {
        int NodesCount { get; }

        int EdgesCount(uint node);

        /// <summary>
        /// Takes a node key, as yielded by enumerating this graph.
        /// </summary>
        IEnumerable<uint> Parents(uint node);
    }
}
