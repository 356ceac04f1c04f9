/*
 * Graph node component holding a list of outgoing edges, each a neighbour node and a stored
 * distance. addNode appends in one direction only and does not check for duplicates, and
 * distanceToSqr skips the square root for comparisons.
 */
using System.Collections;
using UnityEngine;

public class Node : MonoBehaviour {
    public ArrayList edges = new ArrayList();

    public void addNode(Node otherNode, float distance)
    {
        Edge edge = new Edge(otherNode, distance);
        edges.Add(edge);
    }

    public void removeAllNodes()
    {
        edges.Clear();
    }

    public float distanceTo(Node otherNode)
    {
        return (otherNode.transform.position - transform.position).magnitude;
    }

    public float distanceToSqr(Node otherNode)
    {
        return (otherNode.transform.position - transform.position).sqrMagnitude;
    }

    public class Edge
    {
        public Node otherNode;
        /// <summary>
        /// Stored as given, not recomputed from the nodes' positions.
        /// </summary>
        public float distance;

        public Edge(Node inOtherNode, float inDistance)
        {
            distance = inDistance;
            otherNode = inOtherNode;
        }
    }
}
