// Dijkstra.NET replacement (not the library): Dijkstra's shortest path over an IDijkstraGraph.
using System.Collections.Generic;

namespace Dijkstra.NET.ShortestPath
{
    public static class DijkstraExtensions
    {
        /// <summary>The cheapest path from one node to another (edge costs must not be negative).</summary>
        public static ShortestPathResult Dijkstra(this IDijkstraGraph graph, uint from, uint to)
        {
            Dictionary<uint, int> distance = new Dictionary<uint, int>();
            Dictionary<uint, uint> previous = new Dictionary<uint, uint>();
            HashSet<uint> done = new HashSet<uint>();
            SortedSet<(int cost, uint node)> open = new SortedSet<(int cost, uint node)>();
            distance[from] = 0;
            open.Add((0, from));
            while (open.Count > 0)
            {
                (int cost, uint node) current = open.Min;
                open.Remove(current);
                if (current.node == to)
                {
                    break;
                }
                done.Add(current.node);
                graph[current.node]((next, edgeCost) =>
                {
                    int old;
                    int cost = current.cost + edgeCost;
                    bool known = distance.TryGetValue(next, out old);
                    if (done.Contains(next) || (known && old <= cost))
                    {
                        return;
                    }
                    if (known)
                    {
                        open.Remove((old, next));
                    }
                    distance[next] = cost;
                    previous[next] = current.node;
                    open.Add((cost, next));
                });
            }
            return new ShortestPathResult(from, to, distance.ContainsKey(to), previous);
        }
    }
}
