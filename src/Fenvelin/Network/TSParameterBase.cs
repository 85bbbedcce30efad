// TSParameterBase: base of a game's parameter items, the entries TSGameParameter holds.
namespace Fenvelin.Network
{
    public class TSParameterBase
    {
    }
}
