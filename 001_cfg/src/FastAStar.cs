using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A* over the cells of a map in eight directions (a diagonal step needs both side cells free),
/// every step costing 1. hitData: 0 walkable, anything else blocked.
/// </summary>
public class FastAStar
{
    /// <summary>
    /// A found path: the cells after the start up to the end, and its length in steps; distance 0
    /// when no path was found or start and end are the same cell.
    /// </summary>
    public struct PathResult
    {
        public int distance;
        public List<Vector2Int> path;
    }

    private static readonly int[] s_DX = { 1, -1, 0, 0, 1, 1, -1, -1 };
    private static readonly int[] s_DY = { 0, 0, 1, -1, 1, -1, 1, -1 };

    private int m_Width;
    private int m_Height;
    private byte[,] m_HitData;

    public void InitializePathfinder(int width, int height, byte[,] hitData)
    {
        m_Width = width;
        m_Height = height;
        m_HitData = hitData;
    }

    public bool IsWalkable(int x, int y)
    {
        return x >= 0 && y >= 0 && x < m_Width && y < m_Height && (m_HitData == null || m_HitData[x, y] == 0);
    }

    public PathResult FindPath(int startX, int startY, int endX, int endY)
    {
        PathResult result = new PathResult() { path = new List<Vector2Int>() };
        if ((startX == endX && startY == endY) || !IsWalkable(endX, endY) || startX < 0 || startY < 0 || startX >= m_Width || startY >= m_Height)
        {
            return result;
        }
        int count = m_Width * m_Height;
        int[] cost = new int[count];
        int[] from = new int[count];
        for (int i = 0; i < count; i++)
        {
            cost[i] = int.MaxValue;
        }
        int start = startY * m_Width + startX;
        int end = endY * m_Width + endX;
        cost[start] = 0;
        from[start] = -1;
        var open = new PriorityQueue<int, int>();
        open.Enqueue(start, Heuristic(startX, startY, endX, endY));
        while (open.Count > 0)
        {
            int cur = open.Dequeue();
            if (cur == end)
            {
                break;
            }
            int cx = cur % m_Width;
            int cy = cur / m_Width;
            for (int d = 0; d < 8; d++)
            {
                int nx = cx + s_DX[d];
                int ny = cy + s_DY[d];
                if (!IsWalkable(nx, ny) || (d >= 4 && (!IsWalkable(nx, cy) || !IsWalkable(cx, ny))))
                {
                    continue;
                }
                int next = ny * m_Width + nx;
                int newCost = cost[cur] + 1;
                if (newCost < cost[next])
                {
                    cost[next] = newCost;
                    from[next] = cur;
                    open.Enqueue(next, newCost + Heuristic(nx, ny, endX, endY));
                }
            }
        }
        if (cost[end] == int.MaxValue)
        {
            return result;
        }
        for (int node = end; node != start; node = from[node])
        {
            result.path.Add(new Vector2Int(node % m_Width, node / m_Width));
        }
        result.path.Reverse();
        result.distance = cost[end];
        return result;
    }

    private static int Heuristic(int x, int y, int endX, int endY)
    {
        return Mathf.Max(Mathf.Abs(endX - x), Mathf.Abs(endY - y));
    }
}
