/*
 * Stores an undirected graph as a node list and an edge list, and answers neighbour and cost
 * queries by scanning every edge, so each edge links its two nodes in both directions.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class Graph {

	public List<object> nodes;
	public List<Edge> edges;

	public Graph(List<object> nodes, List<Edge> edges) {
		this.nodes = nodes;
		this.edges = edges;
	}

	public Graph(IEnumerable<object> nodes, List<Edge> edges) {
		this.nodes = nodes.ToList();
		this.edges = edges;
	}

	public List<object> GetNeighbours(object node) {
		List<object> neighbours = new List<object>();
		// A node missing from the node list gets no neighbours, even if an edge names it.
		if(!nodes.Contains(node)) {
			return neighbours;
		}

		foreach(Edge edge in edges) {
			if(edge.nodeA.Equals(node)) {
				neighbours.Add(edge.nodeB);
			} else if(edge.nodeB.Equals(node)) {
				neighbours.Add(edge.nodeA);
			}
		}
		return neighbours;
	}

	public float GetCost(object nodeA, object nodeB) {
		Edge edge = edges.Find(x => x.nodeA.Equals(nodeA) && x.nodeB.Equals(nodeB) || x.nodeA.Equals(nodeB) && x.nodeB.Equals(nodeA));
		if(edge != null) {
			return edge.cost;
		}
		// A result of -1 means the two nodes share no edge.
		return -1;
	}
}
