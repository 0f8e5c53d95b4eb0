/*
 * Stores a name given at construction and exposes it read-only through Name.
 */
using zalbeLia;

class GCIOSubChannel : IOSubChannel
{
    string name;
    public virtual string Name { get => name;}

    public GCIOSubChannel(string name)
    {
        this.name = name;
    }
}
