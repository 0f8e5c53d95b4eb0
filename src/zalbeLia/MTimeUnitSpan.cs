/*
 * Holds a time span as a start and an end unit, or an empty span built by the parameterless
 * constructor. Length is derived on each read by subtracting start from end.
 */
using System;

namespace zalbeLia
{
    [Serializable()]
    public class MTimeUnitSpan:ITimeUnitSpan
	{
        protected bool isEmpty;
        protected ITimeUnit start, end;
        
        public bool IsEmpty()
        {
            return isEmpty;
        }

        public MTimeUnitSpan( ITimeUnit start, ITimeUnit end )
        {
            this.start = start;
            this.end = end;
            isEmpty = false;
        }

        public MTimeUnitSpan()
        {
            isEmpty = true;
        }

        public ITimeUnit Start { get { return start; } }
        public ITimeUnit End { get { return end; } }

        /// <summary>
        /// An empty span has null start and end, so IsEmpty must be checked before reading Length.
        /// </summary>
        public ITimeUnit Length { get { return end.Subtract( start); } }
    }
}
