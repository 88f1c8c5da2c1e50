// Dijkstra.NET replacement (not the library): an outgoing edge: target node, cost, custom value.
using System;

namespace Dijkstra.NET.Graph
{
    public readonly struct Edge<T, TEdgeCustom> where TEdgeCustom : IEquatable<TEdgeCustom>
    {
        public Edge(Node<T, TEdgeCustom> node, int cost, TEdgeCustom custom)
        {
            Node = node;
            Cost = cost;
            Item = custom;
        }

        public Node<T, TEdgeCustom> Node { get; }

        public int Cost { get; }

        public TEdgeCustom Item { get; }
    }
}
