/*
 * Identifies a mixer stripe by two values: a mode and an order number. The abstract base exposes
 * both read-only, and ManagedStripeID stores them and compares them by value against any
 * MStripeID, whatever its concrete class.
 */
using System;

namespace zalbeLia
{
    [Serializable]
	public abstract class MStripeID
	{
		// StripeMode indicates the serial's source type: track, master, aux...
        // Theese two members are enough to identify each serial
        [Serializable()]
		public enum StripeMode { Invalid = -1, Track = 0, Master, Aux, Group, Allstripes, StripeModesCount};
        public abstract StripeMode Mode { get;}
        public abstract int Order { get;}
	}

    [Serializable]
    public class ManagedStripeID: MStripeID
    {
        protected StripeMode mode;
        protected int order;
        public override StripeMode Mode { get { return mode; }}


        public ManagedStripeID()
        {
            // Invalid mode with order -1 marks an identity that was never set.
            mode = StripeMode.Invalid;
            order = -1;
        }

		public ManagedStripeID (StripeMode mode,int order)
		{
			this.mode = mode;
			this.order = order;
		}


        public override int Order { get { return order; }}

        private bool DoEquals (MStripeID i)
        {
            return i.Mode == Mode && i.Order == Order;
        }

        public bool Equals (MStripeID i) 
        {
            if ( i == null ) return false;
            return DoEquals (i);
        }

        public override bool Equals (object obj)
		{
            if ( obj == null ) return false;
            MStripeID m = obj as MStripeID;
            if ( m == null ) return false;
            return DoEquals (m);
		}

		public override int GetHashCode ()
		{
            // The order and the mode's value are summed, so for example (Track, 2) and (Master, 1)
            // both hash to 2; Equals still tells them apart.
            return Order.GetHashCode () + Mode.GetHashCode ();
		}
    }
}
