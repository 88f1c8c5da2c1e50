using System;
using System.Collections.Generic;

namespace Dijkstra.NET.Graph
{
    /// <summary>
    /// Generic Graph interface. Includes definition of Node.
    /// </summary>
    /// <typeparam name="T">Type of the0 node.</typeparam>
    /// <typeparam name="TEdgeCustom">Custom weight for each node.</typeparam>
    public interface IGraph<T, TEdgeCustom> where TEdgeCustom : IEquatable<TEdgeCustom>
    {
        /// <summary>
        /// Looks up a node by its uint Key. What an absent key returns or throws is left to the
        /// implementing graph.
        /// </summary>
        INode<T, TEdgeCustom> this[uint node] { get; }

    }

    /// <summary>
    /// Generic node interface.
    /// </summary>
    /// <typeparam name="T">Type of the node.</typeparam>
    /// <typeparam name="TEdgeCustom">Custom cost/weight for each node.</typeparam>
    public interface INode<T, TEdgeCustom> : INode, IEnumerable<Edge<T, TEdgeCustom>> where TEdgeCustom : IEquatable<TEdgeCustom>
    {
        /// <summary>
        /// Node value
        /// </summary>
        T Item { get; }
    }
}
