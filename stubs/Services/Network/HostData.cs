// Stand-in for UnityEngine.HostData (no Unity here): a master-server game entry; the scripts only declare a field of it, there is no master server.
namespace UnityEngine
{
    public sealed class HostData
    {
    }
}
