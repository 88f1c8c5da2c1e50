// Dijkstra.NET replacement (not the library): the directed graph behind the interfaces in 002_Google/src/Dijkstra/NET; compiled into 002_Google.
using System;
using System.Collections.Generic;
using Dijkstra.NET.ShortestPath;

namespace Dijkstra.NET.Graph
{
    /// <summary>
    /// Directed graph with int edge costs. Node keys are given out from 1 in the order of AddNode.
    /// </summary>
    public class Graph<T, TEdgeCustom> : IGraph<T, TEdgeCustom>, IDijkstraGraph where TEdgeCustom : IEquatable<TEdgeCustom>
    {
        private readonly List<Node<T, TEdgeCustom>> m_Nodes = new List<Node<T, TEdgeCustom>>();

        public uint AddNode(T value)
        {
            Node<T, TEdgeCustom> node = new Node<T, TEdgeCustom>((uint)m_Nodes.Count + 1, value);
            m_Nodes.Add(node);
            return node.Key;
        }

        /// <summary>Adds the edge node1 -> node2; false when either key is unknown.</summary>
        public bool Connect(uint node1, uint node2, int cost, TEdgeCustom custom)
        {
            if (!Contains(node1) || !Contains(node2))
            {
                return false;
            }
            m_Nodes[(int)node1 - 1].AddEdge(new Edge<T, TEdgeCustom>(m_Nodes[(int)node2 - 1], cost, custom));
            return true;
        }

        /// <summary>The node of a key; an unknown key throws.</summary>
        public INode<T, TEdgeCustom> this[uint node]
        {
            get
            {
                if (!Contains(node))
                {
                    throw new KeyNotFoundException("no node " + node);
                }
                return m_Nodes[(int)node - 1];
            }
        }

        Action<ShortestPath.Edge> IDijkstraGraph.this[uint node]
        {
            get
            {
                return edge =>
                {
                    foreach (Edge<T, TEdgeCustom> e in m_Nodes[(int)node - 1])
                    {
                        edge(e.Node.Key, e.Cost);
                    }
                };
            }
        }

        private bool Contains(uint node)
        {
            return node >= 1 && node <= m_Nodes.Count;
        }
    }
}
