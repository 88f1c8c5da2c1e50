// Dijkstra.NET replacement (not the library): the result of a shortest-path search.
using System.Collections.Generic;

namespace Dijkstra.NET.ShortestPath
{
    public class ShortestPathResult
    {
        private readonly uint m_From;
        private readonly uint m_To;
        private readonly Dictionary<uint, uint> m_Previous;

        public ShortestPathResult(uint from, uint to, bool found, Dictionary<uint, uint> previous)
        {
            m_From = from;
            m_To = to;
            IsFounded = found;
            m_Previous = previous;
        }

        /// <summary>Whether the target can be reached.</summary>
        public bool IsFounded { get; }

        /// <summary>Node keys from start to target, both included; empty when not found.</summary>
        public IEnumerable<uint> GetPath()
        {
            List<uint> path = new List<uint>();
            if (!IsFounded)
            {
                return path;
            }
            for (uint node = m_To; node != m_From; node = m_Previous[node])
            {
                path.Add(node);
            }
            path.Add(m_From);
            path.Reverse();
            return path;
        }
    }
}
