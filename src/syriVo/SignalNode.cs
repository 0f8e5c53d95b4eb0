using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using zalbeLia.SignalPathGraph;

namespace syriVo
{
	/// <summary>
	/// The box drawn for one graph node. position is the box centre; a group's sub-channel boxes
	/// are kept in children and placed inside the group's box, but each box has its own position.
	/// </summary>
	public class SignalNode
	{
		private static readonly Font nameFont = new Font(FontFamily.GenericSansSerif, 8f);

		public Node node;
		public List<SignalNode> children = new List<SignalNode>();
		public PointF position;

		public SizeF Size { get; set; }
		public bool IsSelected { get; set; }

		/// <summary>
		/// Box of Size centred on position.
		/// </summary>
		public RectangleF Rect
		{
			get { return new RectangleF(position.X - Size.Width / 2, position.Y - Size.Height / 2, Size.Width, Size.Height); }
		}

		/// <summary>
		/// Fills the box with color and writes the node name in it: centred, or at the top when the
		/// box holds sub-channel boxes that would cover the middle. A selected box is lighter and
		/// has a thick gold border.
		/// </summary>
		public void Draw(Graphics g, Color color)
		{
			RectangleF r = Rect;
			Color fill = color;
			if (IsSelected)
			{
				HLSRGB hls = new HLSRGB(color);
				hls.LightenColor(0.1f);
				fill = hls.Color;
			}
			using (Brush brush = new SolidBrush(fill))
				g.FillRectangle(brush, r);
			if (IsSelected)
			{
				using (Pen pen = new Pen(Color.Gold, 3))
					g.DrawRectangle(pen, r.X, r.Y, r.Width, r.Height);
			}
			else
				g.DrawRectangle(Pens.Black, r.X, r.Y, r.Width, r.Height);

			if (node == null || node.Name == null)
				return;
			using (StringFormat format = new StringFormat())
			{
				format.Alignment = StringAlignment.Center;
				format.LineAlignment = children.Count > 0 ? StringAlignment.Near : StringAlignment.Center;
				format.Trimming = StringTrimming.EllipsisCharacter;
				g.DrawString(node.Name, nameFont, Brushes.Black, r, format);
			}
		}

		/// <summary>
		/// Draws an arrow from the edge of this box to the edge of parent's box, along the line
		/// joining their centres.
		/// </summary>
		public void DrawConnectionToParent(Graphics g, SignalNode parent)
		{
			PointF from = EdgePoint(Rect, parent.position);
			PointF to = EdgePoint(parent.Rect, position);
			using (Pen pen = new Pen(Color.Gainsboro, 2))
			{
				pen.CustomEndCap = new AdjustableArrowCap(4, 4);
				g.DrawLine(pen, from, to);
			}
		}

		/// <summary>
		/// Where the line from the centre of r towards target leaves r.
		/// </summary>
		private static PointF EdgePoint(RectangleF r, PointF target)
		{
			float cx = r.X + r.Width / 2;
			float cy = r.Y + r.Height / 2;
			float dx = target.X - cx;
			float dy = target.Y - cy;
			if (dx == 0 && dy == 0)
				return new PointF(cx, cy);
			float tx = dx == 0 ? float.MaxValue : (r.Width / 2) / Math.Abs(dx);
			float ty = dy == 0 ? float.MaxValue : (r.Height / 2) / Math.Abs(dy);
			float t = Math.Min(1f, Math.Min(tx, ty));
			return new PointF(cx + dx * t, cy + dy * t);
		}
	}
}
