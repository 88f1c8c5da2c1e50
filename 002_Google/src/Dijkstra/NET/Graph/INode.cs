namespace Dijkstra.NET.Graph
{
    /// <summary>
    /// Basic Node interface with only a Key value.
    /// </summary>
    public interface INode
    {
        /// <summary>
        /// Unique key value of a node.
        /// </summary>
        uint Key { get; }
    }
}
