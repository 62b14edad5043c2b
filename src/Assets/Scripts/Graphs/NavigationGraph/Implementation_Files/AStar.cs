/*
 * Finds a lowest-cost route between two nodes of a Graph. The route runs from start to
 * destination, or is an empty list when a node is unknown or no route exists. Before Bake,
 * FindShortestPath searches by cost so far, with no heuristic term. Bake runs that search for
 * every ordered pair of distinct nodes and keeps each route's second node. Once baked is set,
 * FindShortestPath only chains those stored next steps, so the graph must stay unchanged after
 * baking.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;

public class AStar
{
    #region Variables
    Graph graph;
    /// <summary>
    /// Next-step table indexed by positions in graph.nodes: entry [i, j] holds the node after node
    /// i on the route to node j, and stays null when no route was found.
    /// </summary>
    object[,] bakedMap;
    bool baked;
    #endregion

    #region Main Methods
    public AStar(Graph graph)
    {
        this.graph = graph;
        bakedMap = new object[graph.nodes.Count, graph.nodes.Count];
    }

    public void Bake()
    {
        Stopwatch sw = Stopwatch.StartNew();

        for (int i = 0; i < graph.nodes.Count; i++)
        {
            for (int j = 0; j < graph.nodes.Count; j++)
            {
                if (i == j)
                    continue;

                List<object> shortestPath = FindShortestPath(graph.nodes[i], graph.nodes[j]);
                if (shortestPath.Count > 0)
                {
                    // A non-empty route between distinct nodes has at least two entries, and only
                    // the second, the next step from node i, is stored; the route A, B, C makes
                    // [A, C] hold B.
                    bakedMap[i, j] = shortestPath[1];
                }
            }
        }
        sw.Stop();
        UnityEngine.Debug.Log("Baked map in " + sw.ElapsedMilliseconds + "ms");
        baked = true;
    }

    public List<object> FindShortestPath(object start, object destination)
    {
        //Check nodes are actually in the graph
        if (!graph.nodes.Contains(start))
        {
            UnityEngine.Debug.LogError("ERROR: AStar network does not know supplied start node " + start);
            return new List<object>();
        }
        if (!graph.nodes.Contains(destination))
        {
            UnityEngine.Debug.LogError("ERROR: AStar network does not know supplied destination node " + destination);
            return new List<object>();
        }
        if (baked)
        {
            List<object> shortestPath = new List<object>();
            int destinationIndex = graph.nodes.IndexOf(destination);

            object startingNode = start;
            shortestPath.Add(startingNode);

            // Follows stored next steps one at a time. A null entry or an already visited node
            // ends the walk with an empty list, so a cyclic table cannot loop forever.
            while (!startingNode.Equals(destination))
            {
                int nodeIndex = graph.nodes.IndexOf(startingNode);
                startingNode = bakedMap[nodeIndex, destinationIndex];
                if (startingNode == null || shortestPath.Contains(startingNode))
                    return new List<object>();
                shortestPath.Add(startingNode);
            }
            return shortestPath;
        }


        //Setup used ad hoc strucures
        Dictionary<object, object> cameFrom = new Dictionary<object, object>();
        Dictionary<object, float> costSoFar = new Dictionary<object, float>();
        PriorityQueue<object, float> frontier = new PriorityQueue<object, float>();

        //Add start node
        costSoFar.Add(start, 0);
        frontier.Enqueue(start, 0);

        while (frontier.Count > 0)
        {
            object current = frontier.Dequeue();

            if (current == destination)
            {
                //we've found our solution!
                break;
            }

            foreach (object next in graph.GetNeighbours(current))
            {
                // For edges A-B cost 1, B-C cost 1 and A-C cost 5, C is first reached from A at
                // cost 5, then lowered to 2 through B, so cameFrom[C] becomes B.
                float newCost = costSoFar[current] + graph.GetCost(current, next);

                if (!costSoFar.ContainsKey(next) || newCost < costSoFar[next])
                {
                    costSoFar[next] = newCost;
                    cameFrom[next] = current;
                    frontier.Enqueue(next, newCost);
                }
            }
        }
        //Reconstruct Path

        List<object> currentPath = new List<object>();

        object step = destination;

        currentPath.Add(destination);
        // Walks cameFrom back from the destination, and a node with no predecessor means the
        // destination was never reached. When start equals destination, the result is just that
        // one node.
        while (step != start)
        {
            if (!cameFrom.TryGetValue(step, out step))
            {
                return new List<object>();
            }

            currentPath.Add(step);
        }

        currentPath.Reverse();

        return currentPath;
    }
    #endregion
}
