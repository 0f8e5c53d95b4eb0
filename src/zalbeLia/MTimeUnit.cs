using System;

namespace zalbeLia
{
    [Serializable()]
    public class MTimeUnit: ITimeUnit
    {
        protected long time;

        public MTimeUnit( long time )
        {
            this.time = time;
        }

        public MTimeUnit( ITimeUnit t )
        {
            time = t.Time;
        }

        public long Time
        {
            get { return time; }
            set { time = value; }
        }

        public ITimeUnit Add( ITimeUnit a )
        {
            // Add and Subtract return new units and leave both operands unchanged; the long sum
            // can overflow without a check.
            return new MTimeUnit( Time + a.Time );
        }

        public ITimeUnit Subtract( ITimeUnit a )
        {
            return new MTimeUnit( Time - a.Time );
        }

        /// <summary>
        /// Casting to int keeps only the low 32 bits, so times differing by a multiple of 2^32
        /// share a hash.
        /// </summary>
        public override int GetHashCode() { return (int) Time; /* We will never have huge numbers so this will not hurt. */
        }

        /// <summary>
        /// Any ITimeUnit type is accepted; two units are equal when their Time is.
        /// </summary>
        public override bool Equals (object o)
        {
            if ( !( o is ITimeUnit)) return false;
            return Time == ((ITimeUnit) o).Time;
        }

        public override string ToString ()
        {
        	return Time.ToString ();
        }
    }
}
