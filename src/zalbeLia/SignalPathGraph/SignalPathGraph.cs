using System;
using System.Collections.Generic;

namespace zalbeLia.SignalPathGraph
{
	/// <summary>
	/// Compared by reference, because Equals and GetHashCode are not overridden. Two nodes with the
	/// same Id are distinct.
	/// </summary>
	public class Node
	{
		public MStripeID Id = new ManagedStripeID();
		
		private string name;
		public string Name
		{
			set
			{
				name = value;
			}
			get {return name;}
		}
		
	}
	
	public class SuperNode : Node
	{
		public List<Node> children = new List<Node>();
	}
	
	
	/// <summary>
	/// A null end marks a neighbour left outside a subgraph, as produced by CreateSubgraph.
	/// </summary>
	public class Link <NodeType>
	{
		public NodeType To;
		public NodeType From;
	}
	
	public class GraphNode {
		
		/// <summary>
		/// Gets all nodes that don't have any parents.
		/// </summary>
		public List<Node> GetRootNodes()
		{
			// GetChildren treats To as the parent. So a node is a root unless it is the From of a
			// link whose To is not null.
			List<Node> rootNodes = GetAllNodes();
		
			// For each link from one node to another, remove the children from rootNodes.
			foreach (Link<Node> l in Links)
			{
				if (l.To != null && rootNodes.Contains(l.From))
				{
					rootNodes.Remove(l.From);
				}
			}
		
			return rootNodes;
		}
		
		/// <summary>
		/// Returns a dynamic list of all nodes.
		/// </summary>
		public List<Node> GetAllNodes()
		{
			// The dictionary keeps each node once, even when it appears in many links. Null ends
			// are skipped.
			Dictionary<Node, bool> dictNodes = new Dictionary<Node, bool>();
			
			// Find all nodes that are involved in links.
			foreach (Link<Node> l in Links)
			{
				if (l.From != null)
					dictNodes[l.From] = true; // Store as value to be able to lookup fast.
				if (l.To != null)
					dictNodes[l.To] = true;
			}
			
			// Create a dynamic array of the keys (node pointers).
			List<Node> listNodes = new List<Node>();
			foreach (Node n in dictNodes.Keys)
			{
				listNodes.Add(n);
			}
			
			return listNodes;
		}

		public List<Node> GetChildren(Node n)
		{
			List<Node> children = new List<Node>();
			
			foreach (Link<Node> l in Links)
			{
				Node to = l.To;
				if (to != null && to.Equals(n))
				{
					// From can be null in a subgraph link, so the result may contain null entries.
					children.Add(l.From);
				}
			}
			
			return children;
		}

		public static int GetSubtreeMaxWidth(GraphNode graphNode, Node s)
		{
		    // The largest child count anywhere in the subtree, and at least 1. A node with three
		    // children, one of which has four, gives 4. The links must not form a cycle, or the
		    // recursion never ends.
		    int maxWidth = Math.Max(1, graphNode.GetChildren(s).Count);
		    
		    // Check the children's width to the widest yield.
		    foreach (Node n in graphNode.GetChildren(s))
		    {
		        maxWidth = Math.Max(maxWidth, GetSubtreeMaxWidth(graphNode, n));
		    }

		    return maxWidth;
		}

		public static int GetSubtreeMaxDepth(GraphNode graphNode, Node s)
		{
		    // Counts nodes along the longest chain: a leaf is 1 and the parent of a leaf is 2.
		    // Null children are skipped.
		    int myDepth = 1; // Count this node.
		    int maxDepth = myDepth; // Default, no child is accounted for.
		    
		    foreach (Node n in graphNode.GetChildren(s))
		    {
		    	if (n != null)
		        	maxDepth = Math.Max(maxDepth, myDepth+GetSubtreeMaxDepth(graphNode, n));
		    }
		    
		    return maxDepth;
		}

		public List<Link<Node>> Links = new List<Link<Node>>();

		
		public static GraphNode CreateSubgraph(GraphNode source, List<Node> elementsToInclude)
		{
		    // Keeps every link with at least one end in the list and sets the other end to null.
		    // Link objects are new, but node objects are shared with the source.
		    GraphNode g = new GraphNode();
		    
			// Filter by links containing exclusively selected nodes, since we don't include system I/O.
			foreach (Link<Node> link in source.Links)
			{
			    // Either end has to be in the included list. Otherwise, ignore.
			    if (elementsToInclude.Contains(link.From) || elementsToInclude.Contains(link.To))
			    {
			        Link<Node> l = new Link<Node>();

			        // But if only one is included, we should still draw something.
			        if (elementsToInclude.Contains(link.From))
			            l.From = link.From;
			        else
			            l.From = null;

			        if (elementsToInclude.Contains(link.To))
			            l.To = link.To;
			        else
			            l.To = null;

			        g.Links.Add(l);
			    }
			}
			
			return g;
		}		
	}
}
