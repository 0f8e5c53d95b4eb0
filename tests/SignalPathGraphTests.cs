using System.Collections.Generic;
using System.Reflection;
using System.Windows.Forms;
using Xunit;
using zalbeLia;
using zalbeLia.SignalPathGraph;

namespace Tests
{
	public class SignalPathGraphTests
	{
		static Node N(string name)
		{
			Node n = new Node();
			n.Name = name;
			return n;
		}

		static void Link(GraphNode g, Node from, Node to)
		{
			Link<Node> l = new Link<Node>();
			l.From = from;
			l.To = to;
			g.Links.Add(l);
		}

		[Fact]
		public void GraphNodeRootsChildrenSizesAndSubgraph()
		{
			// t1, t2, t4 -> bus -> master <- t3
			Node master = N("master"), bus = N("bus"), t1 = N("t1"), t2 = N("t2"), t3 = N("t3"), t4 = N("t4");
			GraphNode g = new GraphNode();
			Link(g, bus, master);
			Link(g, t1, bus);
			Link(g, t2, bus);
			Link(g, t3, master);
			Link(g, t4, bus);

			// The link target is the parent: only the master has none.
			Assert.Equal(new List<Node> { master }, g.GetRootNodes());
			Assert.Equal(new List<Node> { bus, t3 }, g.GetChildren(master));
			Assert.Equal(new List<Node> { t1, t2, t4 }, g.GetChildren(bus));
			Assert.Empty(g.GetChildren(t1));

			// Width is the largest child count anywhere below, depth counts nodes on the longest chain.
			Assert.Equal(3, GraphNode.GetSubtreeMaxWidth(g, master));
			Assert.Equal(1, GraphNode.GetSubtreeMaxWidth(g, t3));
			// master -> bus -> t1 is the longest chain, though the shorter t3 branch is listed last.
			Assert.Equal(3, GraphNode.GetSubtreeMaxDepth(g, master));
			Assert.Equal(1, GraphNode.GetSubtreeMaxDepth(g, t3));

			// A subgraph keeps every link touching the chosen nodes; the outside end becomes null.
			GraphNode sub = GraphNode.CreateSubgraph(g, new List<Node> { bus, t1 });
			Assert.Equal(4, sub.Links.Count);
			Assert.Same(bus, sub.Links[0].From);
			Assert.Null(sub.Links[0].To);
			Assert.Equal(new List<Node> { bus }, sub.GetRootNodes());
			Assert.Equal(new List<Node> { t1, null, null }, sub.GetChildren(bus));
			Assert.Equal(2, GraphNode.GetSubtreeMaxDepth(sub, bus));
		}

		[Fact]
		public void SignalPathSizedBeforeItsGraphTakesAPressWithNoHandler()
		{
			using (var path = new syriVo.SignalPath())
			{
				// A docked window can be sized before it has a graph.
				path.Size = new System.Drawing.Size(300, 200);
				Node master = N("master"), t1 = N("t1");
				master.Id = new ManagedStripeID(MStripeID.StripeMode.Master, 0);
				t1.Id = new ManagedStripeID(MStripeID.StripeMode.Track, 0);
				GraphNode g = new GraphNode();
				Link(g, t1, master);
				path.Graph = g;
				// A press on the master's box, with nobody listening for the selection.
				typeof(Control).GetMethod("OnMouseDown", BindingFlags.NonPublic | BindingFlags.Instance)
					.Invoke(path, new object[] { new MouseEventArgs(MouseButtons.Left, 1, 150, 50, 0) });
			}
		}
	}
}
