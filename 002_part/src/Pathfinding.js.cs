using UnityEngine;
using System.Collections;

/// <summary>
/// Owns the route graph: nodes placed on the water, edges between nearby visible nodes, and a
/// bounded best-first search that returns jittered waypoint positions.
/// </summary>
public class Pathfinding : MonoBehaviour 
{
	private const int maxPathFindingIterations = 128;
	
	public bool PathFinished = false;
	
	public ArrayList nodes = new ArrayList();
	
	// The graph and the "Respawn" points must exist before any agent's Start looks for them.
	void Awake()
	{
		createNodes();
		UpdateEdges();
	}
	
	void createNodes()
	{
		RaycastHit hit = new RaycastHit();
		// Samples a 31 by 31 grid at 100-unit spacing, x from j and z from i, both running 100 to
		// 3100.
		for( int i=1; i < 32; i++)
		{
			for(int j=1; j < 32; j++)
			{
				Vector3 position;
				Vector3 raycastDirection = new Vector3(j * 100, 100, i * 100);
				// Casts down from height 100 for up to 150 units, so only ground whose top lies
				// between y 100 and y -50 is seen.
				if( Physics.Raycast(raycastDirection, -Vector3.up, out hit, 150))
				{
					// A node is placed only where the first hit is the water plane at or below
					// height 10, so land or objects above the water block a node.
					if(hit.point.y <= 10 && hit.collider == GameObject.Find("WaterPlane").collider)
					{
						position = new Vector3(j * 100, 10, i * 100);
					
						GameObject node = (GameObject)Instantiate(Resources.Load("Prefabs/AstarNode"), position, Quaternion.identity);
					
						node.transform.parent = transform;
						// Cells on the outer ring of the grid also get a spawn point, giving boats
						// entry points only along the edge.
						if(i == 1 || j == 1 || i == 31 || j == 31)
						{
							GameObject respawnPoint= (GameObject)Instantiate(Resources.Load("Prefabs/RespawnPoint"), position, Quaternion.identity);
							respawnPoint.transform.parent = GameObject.Find("SpawnPoints").transform;
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// Rebuilds every edge from scratch; nodes are gathered by tag, so each node prefab must carry
	/// both the tag and a Node component.
	/// </summary>
	public void UpdateEdges()
	{
		GameObject[] allNodes = GameObject.FindGameObjectsWithTag("AstarNode");
		
		// Clearing first keeps repeated calls from listing a node twice, which findClosestNode
		// would otherwise scan again.
		nodes.Clear();
		
		int edgeCount = 0;
		foreach(GameObject aNode in allNodes)
		{
			if(aNode.transform)
			{
				Node nodeComponent = (Node)aNode.GetComponent(typeof(Node));
					
				nodeComponent.removeAllNodes();
				
				nodes.Add(nodeComponent);
			
				foreach(GameObject possibleConnection in allNodes)
				{
					if(possibleConnection != aNode)
					{
						
						float distanceToCheckNode = (possibleConnection.transform.position - aNode.transform.position).magnitude;
						// Only nodes within 150 units are joined; with 100-unit spacing that links
						// straight neighbours (100) and diagonals (about 141), but not two cells
						// away (200).
						if(distanceToCheckNode > 150)
							continue;
						
						// An edge is added only when nothing lies between the two nodes; each
						// direction is tested on its own, so a one-sided hit can leave a one-way
						// edge.
						if(!Physics.Raycast(aNode.transform.position, possibleConnection.transform.position - aNode.transform.position, distanceToCheckNode ))
						{
							if(nodeComponent)
							{
								Node possibleConnectionNode = (Node)possibleConnection.GetComponent(typeof(Node));
								
								if(possibleConnectionNode != null)
								{
									nodeComponent.addNode(possibleConnectionNode, distanceToCheckNode);
									edgeCount++;
								}
							}
						}
						
					}
				}
			}
		}
	}
	
	/// <summary>
	/// Compares squared distances, which keeps the same order as real distances without a square
	/// root; returns null when there are no nodes.
	/// </summary>
	public Node findClosestNode(Vector3 position)
	{
		Node closestNode = null;
		float currentDistance = Mathf.Infinity;
		
		foreach(Node aNode in nodes)
		{
			float ssqDistance = (aNode.transform.position - position).sqrMagnitude;
			if(ssqDistance < currentDistance)
			{
				closestNode = aNode;
				currentDistance = ssqDistance;
			}
		}
		
		return closestNode;
	}
	
	 
	/// <summary>
	/// Both ends snap to the closest nodes first, so UpdateEdges must have run or the start node is
	/// null.
	/// </summary>
	public Vector3[] pathfindWithPosition(Vector3 startPosition, Vector3 goalPosition)
	{
		ArrayList path = new ArrayList();
		 		
	    // Find and store start and goal nodes
	    var startNode = findClosestNode(startPosition);
	    var goalNode = findClosestNode(goalPosition);
        
        
        // Create the frontier, which will act as our min priority queue
        ArrayList frontier = new ArrayList();
        
        // Initialize our start node and give it an initial cost of 0 and a heuristic cost of the distance from start to goal
        var startPathNode = new PathNode(startNode, null, 0, startNode.distanceTo(goalNode));
        var iterations = 0;
        
        // Throw the start node into the frontier to kick off our pathfinding AI
        frontier.Add(startPathNode);
        
        // The loop stops after 128 expansions even short of the goal, and the walk back then
        // yields a route to the cheapest frontier node found so far.
        while(startPathNode.node != goalNode && iterations < maxPathFindingIterations )
        {
        	iterations++;
           // Remove node that we're exploring. Don't worry, if it leads to a better path, it will be reinserted.
           frontier.Remove(startPathNode);
			
            foreach(Node.Edge edge in startPathNode.node.edges)
            {
                // Get the cost for this node and make sure we don't add it if we've already visited it
                var frontierCount = frontier.Count;
                var exploredAlready = false;

                for(var i = 0; i < frontierCount; i++)
                {
                    // A neighbour is skipped only if it is already queued from this same parent;
                    // reaching it again through another parent adds another entry.
                    if(((PathNode)frontier[i]).node == edge.otherNode && ((PathNode)frontier[i]).parent.node == startPathNode.node)
                    {
						exploredAlready = true;
                        break;
                    }
                }

				// If we've explored this node already, don't add it
                if(!exploredAlready)
                {
                    //create a new node and add it to our min priority queue frontier
                    var newNode = new PathNode(edge.otherNode, startPathNode, startPathNode.pathCost + edge.distance, edge.otherNode.distanceTo(goalNode));
                    frontier.Add(newNode);
                }
            }
            
            // A full sort each step makes index 0 the lowest cost, path cost plus straight-line
            // distance to the goal.
            frontier.Sort(new PathNodeComparer());
            
            if(frontier.Count > 0)
                startPathNode = (PathNode)frontier[0];
            else
                break;
        
        }
        
        // We've reached our goal: Now let's track the nodes that we visited so we can extract the edges to monkey around in
        while( startPathNode.node != startNode)
        {
            path.Add(startPathNode.node);
            startPathNode = startPathNode.parent;
        }
        
        path.Add(startNode);
        // Parents were collected goal first, so reversing gives start-to-goal order.
        path.Reverse();
        
        //temporary path to clean up positions
        Vector3[] currentpath = new Vector3[path.Count];
        
        //for smoothening out the points
		for(int i=0; i<path.Count; i++){
			Node n = (Node)path[i];
			
			// Each point is moved up to 50 units sideways, with y zeroed, so boats on the same
			// route do not line up exactly.
			Vector3 randomCircleLoc = Random.insideUnitSphere*50;
			randomCircleLoc.y = 0;
			currentpath[i] = n.transform.position+randomCircleLoc;
		}
        
        // We did it, Morty!
        return currentpath;
	}
	
	/// <summary>
	/// One search entry; cost is pathCost plus heuristicCost, fixed when it is built.
	/// </summary>
	public class PathNode
	{
		public float pathCost;
		public float heuristicCost;
		public float cost;
		public PathNode parent;
		public Node node;
		
		public PathNode(Node fromNode, PathNode inParent, float inPathCost, float inHeuristicCost)
		{
			node = fromNode;
			parent = inParent;
			pathCost = inPathCost;
			heuristicCost = inHeuristicCost;
			
			cost = inPathCost + inHeuristicCost;
		}
	}
	
	public class PathNodeComparer : IComparer
	{
		int IComparer.Compare(System.Object a, System.Object b)
		{
			PathNode nodeA = (PathNode)a;
			PathNode nodeB = (PathNode)b;
			
			// Nulls compare as equal so that sorting never throws on them.
			if(nodeA == null || nodeB == null)
				return 0;
			
			return nodeA.cost.CompareTo(nodeB.cost);
		}
	}
	
}
