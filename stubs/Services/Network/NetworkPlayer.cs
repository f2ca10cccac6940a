// Stand-in for UnityEngine.NetworkPlayer (no Unity here): a peer of the legacy Network; the server is 0, clients count from 1.
namespace UnityEngine
{
    public struct NetworkPlayer
    {
        readonly int mIndex;
        readonly string mIpAddress;
        readonly int mPort;

        internal NetworkPlayer(int index, string ipAddress, int port)
        {
            mIndex = index;
            mIpAddress = ipAddress;
            mPort = port;
        }

        public string ipAddress
        {
            get { return mIpAddress; }
        }

        public int port
        {
            get { return mPort; }
        }

        public override string ToString()
        {
            return mIndex.ToString();
        }
    }
}
