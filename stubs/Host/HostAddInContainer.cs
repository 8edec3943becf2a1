// Stand-in for the client's add-in container, which the add-in only keeps.
using BRITEZA.RENRILIN.AddIn;

namespace Host
{
    public class HostAddInContainer : IAddInContainer
    {
    }
}
