// Dijkstra.NET replacement (not the library): a graph node with its outgoing edges.
using System;
using System.Collections;
using System.Collections.Generic;

namespace Dijkstra.NET.Graph
{
    public class Node<T, TEdgeCustom> : INode<T, TEdgeCustom> where TEdgeCustom : IEquatable<TEdgeCustom>
    {
        private readonly List<Edge<T, TEdgeCustom>> m_Edges = new List<Edge<T, TEdgeCustom>>();

        public Node(uint key, T value)
        {
            Key = key;
            Item = value;
        }

        public uint Key { get; }

        public T Item { get; }

        internal void AddEdge(Edge<T, TEdgeCustom> edge)
        {
            m_Edges.Add(edge);
        }

        public IEnumerator<Edge<T, TEdgeCustom>> GetEnumerator()
        {
            return m_Edges.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
