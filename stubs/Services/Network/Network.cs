// Stand-in for UnityEngine.Network (no Unity here): the legacy networking over plain TCP; its messages go to every script in the scene on the main thread.
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Threading.Tasks;

namespace UnityEngine
{
    /// <summary>A server listens on TCP and answers each connecting client with one byte: 0 taken, 1 full. One
    /// process may be the server and a client at once (a LAN game on this machine). OnServerInitialized,
    /// OnPlayerConnected(NetworkPlayer), OnConnectedToServer and OnFailedToConnect(NetworkConnectionError)
    /// are sent from StandInFrame, before the frame's Update.</summary>
    public static class Network
    {
        const int kConnectTimeoutSeconds = 5;

        static TcpListener sListener;
        static int sMaxConnections;
        static bool sIsServerInitPending;
        static readonly List<TcpClient> sPlayers = new List<TcpClient>();
        static int sLastPlayer;

        static TcpClient sClient;
        static CancellationTokenSource sClientCancel;
        static Task sConnecting;
        static Task<int> sAnswer;
        static readonly byte[] sAnswerByte = new byte[1];

        /// <summary>Listens on listenPort on every local address for up to connections clients; OnServerInitialized
        /// follows on the next frame. NAT punchthrough (useNat) is not needed on a LAN and not done.</summary>
        public static NetworkConnectionError InitializeServer(int connections, int listenPort, bool useNat)
        {
            if(sListener != null)
            {
                return NetworkConnectionError.AlreadyConnectedToServer;
            }
            try
            {
                sListener = new TcpListener(IPAddress.Any, listenPort);
                sListener.Start();
            }
            catch(SocketException e)
            {
                sListener = null;
                Debug.LogError("Failed to initialize network interface. Is the listen port already in use? " + e.Message);
                return NetworkConnectionError.CreateSocketOrThreadFailure;
            }
            sMaxConnections = connections;
            sIsServerInitPending = true;
            return NetworkConnectionError.NoError;
        }

        /// <summary>Starts connecting; OnConnectedToServer or OnFailedToConnect follows once the server has
        /// answered, failed or not answered within 5 seconds.</summary>
        public static NetworkConnectionError Connect(string IP, int remotePort)
        {
            if(string.IsNullOrEmpty(IP))
            {
                return NetworkConnectionError.EmptyConnectTarget;
            }
            if(sClient != null)
            {
                return NetworkConnectionError.AlreadyConnectedToServer;
            }

            sClient = new TcpClient();
            sClientCancel = new CancellationTokenSource(TimeSpan.FromSeconds(kConnectTimeoutSeconds));
            sConnecting = sClient.ConnectAsync(IP, remotePort, sClientCancel.Token).AsTask();
            return NetworkConnectionError.NoError;
        }

        /// <summary>False: the stand-in plays on the local network only (no master server or NAT facilitator).</summary>
        public static bool HavePublicAddress()
        {
            return false;
        }

        internal static void StandInFrame()
        {
            if(sIsServerInitPending)
            {
                sIsServerInitPending = false;
                SendToAll("OnServerInitialized", null);
            }

            while(sListener != null && sListener.Pending())
            {
                TcpClient player = sListener.AcceptTcpClient();
                bool isFull = sPlayers.Count >= sMaxConnections;
                try
                {
                    player.GetStream().WriteByte(isFull ? (byte)1 : (byte)0);
                }
                catch(Exception)
                {
                    isFull = true;
                }
                if(isFull)
                {
                    player.Close();
                    continue;
                }
                sPlayers.Add(player);
                IPEndPoint end = (IPEndPoint)player.Client.RemoteEndPoint;
                SendToAll("OnPlayerConnected", new NetworkPlayer(++sLastPlayer, end.Address.ToString(), end.Port));
            }

            if(sConnecting != null && IsDone(sConnecting))
            {
                if(sConnecting.Status == TaskStatus.RanToCompletion)
                {
                    sAnswer = sClient.GetStream().ReadAsync(sAnswerByte.AsMemory(0, 1), sClientCancel.Token).AsTask();
                }
                else
                {
                    FailConnect(NetworkConnectionError.ConnectionFailed);
                }
                sConnecting = null;
            }

            if(sAnswer != null && IsDone(sAnswer))
            {
                bool isAnswered = sAnswer.Status == TaskStatus.RanToCompletion && sAnswer.Result == 1;
                sAnswer = null;
                if(isAnswered && sAnswerByte[0] == 0)
                {
                    SendToAll("OnConnectedToServer", null);
                }
                else
                {
                    FailConnect(isAnswered ? NetworkConnectionError.TooManyConnectedPlayers : NetworkConnectionError.ConnectionFailed);
                }
            }
        }

        /// <summary>A player's frame takes real time and the stand-in's need not, so a pending connection gets a
        /// frame's worth (1/30 s) to go on.</summary>
        static bool IsDone(Task task)
        {
            Task.WaitAny(new[] { task }, 33);
            return task.IsCompleted;
        }

        static void FailConnect(NetworkConnectionError error)
        {
            sClient.Close();
            sClient = null;
            SendToAll("OnFailedToConnect", error);
        }

        /// <summary>As Unity's network messages: to every script of every active object in the scene.</summary>
        static void SendToAll(string method, object arg)
        {
            List<GameObject> objects = new List<GameObject>();
            foreach(MonoBehaviour behaviour in Engine.Active<MonoBehaviour>())
            {
                if(!objects.Contains(behaviour.gameObject))
                {
                    objects.Add(behaviour.gameObject);
                }
            }
            foreach(GameObject go in objects)
            {
                if(go != null)
                {
                    Engine.Send(go, method, arg);
                }
            }
        }

        /// <summary>Closes every socket.</summary>
        internal static void StandInReset()
        {
            if(sListener != null)
            {
                sListener.Stop();
                sListener = null;
            }
            foreach(TcpClient player in sPlayers)
            {
                player.Close();
            }
            sPlayers.Clear();
            if(sClient != null)
            {
                sClient.Close();
                sClient = null;
            }
            sIsServerInitPending = false;
            sConnecting = null;
            sAnswer = null;
            sLastPlayer = 0;
        }
    }
}
