/*
 * A single test outcome that only reports whether it succeeded.
 */
namespace draviTra
{
    public interface InordeTixResult
    {
        bool Success();
    }
}
