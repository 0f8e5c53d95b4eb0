/*
 * Shows a signal graph in a form, groups nodes that share an Id into super nodes, and lets the
 * user drag them with the mouse. Setting Graph builds a grouped graph whose links join super
 * nodes. GraphLayout then turns that grouped graph into positioned SignalNode boxes, and each
 * super node's member nodes are laid out inside its own box. Paint draws those boxes, then lines
 * that follow the links of the ungrouped graph. Mouse events go to the current state object: the
 * rest state waits for a press on a node, and the drag state moves the hit boxes until the button
 * is released.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;
using zalbeLia;
using System.Drawing.Drawing2D;
using zalbeLia.SignalPathGraph;
using System.Linq;


namespace syriVo
{
	public class SignalPath : SdkHostedForm
	{
		private IContainer components;
		public delegate void OnChannelSelectedEventHandler(MStripeID id);
		/// <summary>
		/// Raised as a side effect of each successful hit test in CheckNodeSelected, which runs
		/// whenever the mouse is pressed over a node.
		/// </summary>
		public event OnChannelSelectedEventHandler OnChannelSelected;

		/// <summary>
		/// Current state that the three mouse handlers forward to; it is either mouseStateRest or
		/// mouseStateDrag, and only the states themselves switch it.
		/// </summary>
		private MouseState<SignalPath> mouseState;
		private MouseState<SignalPath> mouseStateRest;
		private MouseStateDrag mouseStateDrag;

		/// <summary>
		/// superGraph stays null until Graph is set, which is why Resize checks it before
		/// rebuilding the layout.
		/// </summary>
		private GraphNode graph;
		private GraphNode superGraph;
		private GraphLayout superLayout = new GraphLayout();
		private bool AutoLayout = true;

		public SignalPath()
		{
			this.InitializeComponent();
			this.SetStyle(ToolWindowUtils.GetStyle(), true);
			CreateMouseStates();

		}

		/// <summary>
		/// Hit test for one box that also raises OnChannelSelected with the node's Id when the
		/// point lies inside its Rect.
		/// </summary>
		bool CheckNodeSelected(SignalNode n, PointF position)
		{
			if (n.Rect.Contains(position))
			{
				OnChannelSelected?.Invoke(n.node.Id);
				return true;
			}
			return false;
		}

		/// <summary>
		/// Member boxes of each top-level box are tested before the box itself, so a hit member
		/// comes back alone. A hit on the top-level box returns it followed by all its members, so
		/// they move together. Top-level boxes are tried in list order and the first hit wins.
		/// </summary>
		List<SignalNode> MouseOverNode(PointF position)
		{
			List<SignalNode> list = new List<SignalNode>();
			foreach (SignalNode sn in superLayout.signalNodes)
			{
				foreach (SignalNode child in sn.children)
				{
					if (CheckNodeSelected(child, position))
					{
						list.Add(child);
						return list;
					}
				}
				if (CheckNodeSelected(sn, position))
				{
					list.Add(sn);
					foreach (SignalNode child in sn.children)
						list.Add(child);
					return list;
				}
			}
			// Returns null rather than an empty list when nothing was hit; MouseStateRest tests
			// for that null.
			if (list.Count == 0)
				return null;
			return list;
		}

		/// <summary>
		/// Both states get this form as parent before use, and the form starts at rest.
		/// </summary>
		private void CreateMouseStates()
		{
			mouseStateDrag = new MouseStateDrag();
			mouseStateDrag.SetParent(this);
			mouseStateRest = new MouseStateRest();
			mouseStateRest.SetParent(this);

			mouseState = mouseStateRest;
		}

		public GraphNode Graph
		{
			set
			{
				this.graph = value;
				CreateSupernodesGraph();
				CreateSuperLayout();
				
			
			}
		}


		/// <summary>
		/// Builds one SuperNode per distinct Id, holding every ungrouped node with that Id, and one
		/// super link per ungrouped link. For example, the links A1→B and A2→A3, where A1, A2 and
		/// A3 share Id A, give the super links A→B and A→null.
		/// </summary>
		private void CreateSupernodesGraph()
		{
			superGraph = new GraphNode();
			List<Link<Node>> links = graph.Links;
			Dictionary<MStripeID, SuperNode> superNodes = new Dictionary<MStripeID, SuperNode>();
			foreach (Link<Node> l in links)
			{
				AddSuperNodeFromNode(superNodes, l.From);
				AddSuperNodeFromNode(superNodes, l.To);

				Link<Node> superLink = new Link<Node>();
				superLink.From = superNodes[l.From.Id];
				// A missing target, or a link between two nodes with the same Id, becomes a link
				// with no target, since both ends fall in one super node.
				if (l.To != null && l.From.Id.Equals(l.To.Id) == false)
				{
					superLink.To = superNodes[l.To.Id];
				}
				else
				{
					superLink.To = null;
				}
				superGraph.Links.Add(superLink);
			}

		}

		/// <summary>
		/// Creates the super node with the node's Id and Name the first time that Id is seen; a
		/// null node is ignored, and the same node object is never added twice.
		/// </summary>
		private static void AddSuperNodeFromNode(Dictionary<MStripeID, SuperNode> superNodes, Node node)
		{
			if (node == null)
				return;

			if (superNodes.ContainsKey(node.Id) == false)
			{
				SuperNode superNode = new SuperNode();
				superNode.Id = node.Id;
				superNode.Name = node.Name;
				superNodes[node.Id] = superNode;
			}
			if (superNodes[node.Id].children.Contains(node) == false)
			{
				superNodes[node.Id].children.Add(node);
			}
		}

		private float Zoom { get { return 1.0f; } }


		/// <summary>
		/// Yields the layout box of each member of each super node, in super node order, looked up
		/// through GetSignalNodeForGraphNode.
		/// </summary>
		private IEnumerable<SignalNode> EnumerateSubchannelNodes()
		{
			foreach (SignalNode sn in superLayout.signalNodes)
			{
				if (sn.node is SuperNode)
				{
					SuperNode superNode = sn.node as SuperNode;
					foreach (Node n in superNode.children)
					{
						yield return superLayout.GetSignalNodeForGraphNode(n);
					}
				}
			}
		}

		/// <summary>
		/// Draws the background first, then top-level boxes, then member boxes over them, then the
		/// connecting lines, so each pass paints over the earlier ones.
		/// </summary>
		private void SignalPath_Paint(object sender, PaintEventArgs e)
		{
			Graphics g = e.Graphics;
			using (Brush background = new SolidBrush(ToolWindowUtils.GetBackgroundColor()))
				g.FillRectangle(background, new Rectangle(0, 0, Width, Height));
			g.SmoothingMode = SmoothingMode.HighQuality;
			{
				foreach (SignalNode n in superLayout.signalNodes)
				{
					n.Draw(g, Color.CornflowerBlue);
				}
				foreach (SignalNode n in EnumerateSubchannelNodes())
				{
					n.Draw(g, Color.OldLace);
				}
				// Lines follow the ungrouped graph, so they join member boxes rather than super
				// node boxes.
				foreach (SignalNode n in EnumerateSubchannelNodes())
				{
					foreach (Node child in graph.GetChildren(n.node))
					{
						SignalNode childSignalNode = superLayout.GetSignalNodeForGraphNode(child);
						childSignalNode.DrawConnectionToParent(g, n);
					}
				}
			}
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Idle state: a press on any node hands over to the drag state, and presses on empty space
		/// do nothing.
		/// </summary>
		private class MouseStateRest : MouseState<SignalPath>
		{
			public override void MouseDown(MouseEventArgs e)
			{
				if (parent.MouseOverNode(new PointF(e.X, e.Y)) != null)
					parent.mouseStateDrag.Enter(e);
			}
		}

		/// <summary>
		/// Moves each grabbed box to its position at the press plus the mouse offset from the press
		/// point, so every move sets absolute positions.
		/// </summary>
		private class MouseStateDrag : MouseState<SignalPath>
		{
			private PointF mouseStartDragPoint = new PointF();
			List<SignalNode> nodeDragging;
			List<PointF> originalPosition = new List<PointF>();

			public void Enter(MouseEventArgs e)
			{
				parent.mouseState = this;
				mouseStartDragPoint = new PointF(e.X, e.Y);
				// Clears the selection flag on the boxes from the previous drag before the new
				// ones are selected.
				if (nodeDragging != null)
					foreach (SignalNode n in nodeDragging)
						n.IsSelected = false;

				nodeDragging = parent.MouseOverNode(mouseStartDragPoint);
				foreach (SignalNode n in nodeDragging)
					n.IsSelected = true;

				// originalPosition is kept index-aligned with nodeDragging, and MouseMove pairs
				// the two lists by index.
				originalPosition.Clear();
				foreach (SignalNode n in nodeDragging)
				{
					originalPosition.Add(n.position);
				}
				parent.Invalidate();
			}

			/// <summary>
			/// Release ends the drag but leaves the boxes selected until the next drag starts.
			/// </summary>
			public override void MouseUp(MouseEventArgs e)
			{
				parent.mouseState = parent.mouseStateRest;
			}

			public override void MouseMove(MouseEventArgs e)
			{
				for (int i = 0; i < nodeDragging.Count; i++)
				{
					PointF point = originalPosition[i];
					// Example: a press at (100,50) followed by a move to (130,40) shifts every box
					// by (30,-10) from where it was at the press.
					float dx = e.X - mouseStartDragPoint.X;
					point.X += dx;
					float dy = e.Y - mouseStartDragPoint.Y;
					point.Y += dy;

					nodeDragging[i].position = point;
				}
				parent.Invalidate();

			}
		}

		private void SignalPath_MouseDown(object sender, MouseEventArgs e)
		{
			this.Focus();
			mouseState.MouseDown(e);
		}

		private void SignalPath_MouseMove(object sender, MouseEventArgs e)
		{
			mouseState.MouseMove(e);
		}

		private void SignalPath_MouseUp(object sender, MouseEventArgs e)
		{
			mouseState.MouseUp(e);
		}

		private void CreateSuperLayout()
		{
			superLayout.RecreateLayout(superGraph, graph);
		}


	

		/// <summary>
		/// The layout area always follows the form's size. Rebuilding replaces every SignalNode,
		/// which discards dragged positions and selection.
		/// </summary>
		private void SignalPath_Resize(object sender, EventArgs e)
		{
			superLayout.Rect = new RectangleF(0, 0, this.Width, this.Height);
			if (AutoLayout && superGraph != null)
				CreateSuperLayout();

			Invalidate();
		}

		/// <summary>
		/// signalNodes has one box per node reached from the grouped graph's roots, and each box
		/// has a children list of boxes for its members. Rect is the area to fill.
		/// </summary>
		private class GraphLayout
		{
			public RectangleF Rect;

			/// <summary>
			/// Rebuilds all boxes from scratch: it first creates them by walking from each root,
			/// then sizes and places them inside Rect.
			/// </summary>
			public void RecreateLayout(zalbeLia.SignalPathGraph.GraphNode graph, zalbeLia.SignalPathGraph.GraphNode ungroupedGraph)
			{
				this.graph = graph;
				this.ungroupedGraph = ungroupedGraph;
				signalNodes.Clear();
				List<Node> roots = graph.GetRootNodes();
				foreach (Node n in roots)
				{
					DoRecreateLayout(graph, n, this.signalNodes, true);
				}
				AssignPositionsToNodes(graph, roots, Rect);
			}

			/// <summary>
			/// Creates a box for n unless one already exists, which happens when n is reached
			/// through more than one parent. Graph children go into the list passed in, while
			/// members of a super node go into that super node's own children list.
			/// </summary>
			private void DoRecreateLayout(GraphNode graph, Node n, List<SignalNode> signalNodesList, bool firstLevel)
			{
				
					SignalNode signalNode = GetSignalNodeForGraphNode(n);
					if (signalNode == null)
					{
						signalNode = new SignalNode();
						signalNode.node = n;

						signalNodesList.Add(signalNode);
					}

				foreach (Node child in graph.GetChildren(n))
				{
					DoRecreateLayout(graph, child, signalNodesList, true);
				}
				SuperNode superNode = n as SuperNode;
				if (superNode != null)
				{
					foreach (Node child in superNode.children)
					{
						DoRecreateLayout(graph, child, signalNode.children, false);
					}
				}
			}

			/// <summary>
			/// Splits rect across the roots in proportion to subtree width, and into equal rows by
			/// the deepest subtree. Example: a 284x264 rect with two roots of widths 2 and 1 and
			/// depth 2 gives rows of 132. The first root gets width 189.3, is centred at (94.7, 66)
			/// with size 132.5 by 92.4, and its children share the rect (0, 132, 189.3, 132).
			/// </summary>
			private void AssignPositionsToNodes(GraphNode graphNode, List<Node> roots, RectangleF rect)
			{
				List<int> subtreeWidths = new List<int>();
				foreach (Node n in roots)
					subtreeWidths.Add(GraphNode.GetSubtreeMaxWidth(graphNode, n));

				int totalWidth = 0;
				foreach (int width in subtreeWidths)
					totalWidth += width;

				int maxDepth = 0;
				foreach (Node n in roots)
					maxDepth = Math.Max(maxDepth, GraphNode.GetSubtreeMaxDepth(graphNode, n));

				float nodeHeight = rect.Height / maxDepth;

				float left = rect.Left;
				float top = rect.Top;

				for (int i = 0; i < roots.Count; i++)
				{
					Node node = roots[i];
					if (node != null)
					{
						float width_percent = (float)subtreeWidths[i] / totalWidth;
						float width = rect.Width * width_percent;

						SignalNode n = GetSignalNodeForGraphNode(node);
						n.position = new PointF(left + width / 2, top + nodeHeight/2);
						// Each box takes 70% of its cell in both directions, which leaves a gap
						// around it.
						n.Size = new SizeF(width*0.7f, nodeHeight*0.7f);

						RectangleF subtreeRect = new RectangleF(left, top + nodeHeight, width, rect.Height - nodeHeight);
						List<Node> children = graphNode.GetChildren(node);
						if (!(children.Count == 1 && children[0] == null)) // this is so that there's not empty space when last node is missing
							AssignPositionsToNodes(graphNode, children, subtreeRect);

						// Members are placed inside their super node's box, using the part of the
						// ungrouped graph made from just those members.
						if (node is SuperNode)
						{
							SuperNode superNode = node as SuperNode;
							GraphNode subGraph = GraphNode.CreateSubgraph(ungroupedGraph, superNode.children);
							AssignPositionsToNodes(subGraph, subGraph.GetRootNodes(), n.Rect);
						}

						// Moves to the next column, since roots are laid out left to right in list
						// order.
						left += width;
					}
				}
			}

			/// <summary>
			/// Linear search over the top-level boxes and one level of their children, comparing
			/// node references; returns null if no box holds n.
			/// </summary>
			public SignalNode GetSignalNodeForGraphNode(Node n)
			{
				foreach (SignalNode sn in signalNodes)
				{
					if (sn.node == n)
						return sn;
					foreach (SignalNode child in sn.children)
					{
						if (n == child.node)
							return child;
					}
				}
				return null;
			}

			private GraphNode ungroupedGraph;

			private GraphNode graph;

			public List<SignalNode> signalNodes = new List<SignalNode>();
		}


		#region Windows Form Designer generated code

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.SuspendLayout();
			//
			// SignalPath
			//
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(284, 264);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
			this.Name = "SignalPath";
			this.Text = "SignalPath";
			this.Paint += new System.Windows.Forms.PaintEventHandler(this.SignalPath_Paint);
			this.Resize += new System.EventHandler(this.SignalPath_Resize);
			this.MouseUp += new System.Windows.Forms.MouseEventHandler(this.SignalPath_MouseUp);
			this.MouseMove += new System.Windows.Forms.MouseEventHandler(this.SignalPath_MouseMove);
			this.MouseDown += new System.Windows.Forms.MouseEventHandler(this.SignalPath_MouseDown);
			this.ResumeLayout(false);

		}
		#endregion
	}
}
