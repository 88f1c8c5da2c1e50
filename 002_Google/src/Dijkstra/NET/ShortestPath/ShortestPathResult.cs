namespace Dijkstra.NET.ShortestPath
{
    /// <summary>
    /// Contains a node and its associated cost/weight.
    /// </summary>
    /// <param name="node">Node key to add.</param>
    /// <param name="cost">Cost/weight of the node.</param>
    public delegate void Edge(uint node, int cost);

    /// <summary>
    /// Graph required to run the Dijkstra algorithm.
    /// </summary>
    public interface IDijkstraGraph
    {
        ///<summary>
        ///Invokes the Edge delegate with the cost to a specific node.
        ///<param name="node">Get neighbors of specified node</param>
        ///<param name="Edge">The lamda expression to evaluate for each Node</param>
        ///</summary>
        System.Action<Edge> this[uint node] { get; }
    }
}
