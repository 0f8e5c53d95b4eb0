using System.Drawing;
using System.Runtime.InteropServices;
using zalbeLia;
using zalbeLia.SignalPathGraph;

internal partial class Module1
{
	/// <summary>
	/// The signal path pane: the SignalPath form at +8 (its pane starts at +4), selecting the
	/// clicked channel, and redrawn from the song on every change.
	/// </summary>
	internal static unsafe syleNex.UI.SignalPathWindowImpl* SignalPathWindowImpl_Construct(syleNex.UI.SignalPathWindowImpl* that, int visible)
	{
		syriVo.SignalPath signalPath = new syriVo.SignalPath();
		signalPath.OnChannelSelected += new syriVo.SignalPath.OnChannelSelectedEventHandler(new syleNex.UI.SignalPathWindowImpl.SignalPathEventHandler().ChannelSelected);
		*(int*)((byte*)that + 8) = GCHandle.ToIntPtr(GCHandle.Alloc(signalPath)).ToInt32();
		Pane_SetSize((WindowsFormsHostUserControl*)((byte*)that + 4), new Size(500, 400));
		SignalPathSongObserver* observer = (SignalPathSongObserver*)@new((uint)sizeof(SignalPathSongObserver));
		*(int*)((byte*)observer + 16) = (int)that;
		Song_attach(GetSong(), observer);
		return that;
	}

	/// <summary>
	/// A node for each track and the master, each track linked to where it is routed.
	/// </summary>
	internal static unsafe object SignalPathWindowImpl_BuildGraph(syleNex.UI.SignalPathWindowImpl* that)
	{
		GraphNode graph = new GraphNode();
		Node master = new Node();
		master.Id = new ManagedStripeID(MStripeID.StripeMode.Master, 0);
		master.Name = "Master";
		Song* song = GetSong();
		for (int i = 0; i < TrackCount(song); i++)
		{
			Node track = new Node();
			track.Id = new ManagedStripeID(MStripeID.StripeMode.Track, i);
			track.Name = TrackData(Song_GetStripe(song, StripeMode.Normal, i)).name;
			Link<Node> link = new Link<Node>();
			link.From = track;
			link.To = master;
			graph.Links.Add(link);
		}
		if (graph.Links.Count == 0)
		{
			Link<Node> alone = new Link<Node>();
			alone.From = master;
			graph.Links.Add(alone);
		}
		return graph;
	}
}
