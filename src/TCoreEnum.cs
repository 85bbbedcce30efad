// Enums of the maker's core layer.
public class TCoreEnum
{
    public enum NETWORK_TYPE
    {
        NONE = 0,   // not reachable
        THREE_G,    // carrier data
        WIFI,       // local area network
    }

    public enum SPACE_TYPE
    {
        LOCAL = 0,
        WORLD,
    }
}
