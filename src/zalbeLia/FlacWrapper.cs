/*
 * Declares a class that exposes a settable progress callback field.
 */
namespace zalbeLia
{
    public class FlacWrapper
    {
        public ProgressEvent progressEvent;

        public FlacWrapper()
        {
        }

        /// <summary>
        /// Callback signature that receives one float progress value.
        /// </summary>
        public delegate void ProgressEvent(float progress);
    }
}
