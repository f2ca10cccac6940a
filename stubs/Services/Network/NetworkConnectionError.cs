// Stand-in for UnityEngine.NetworkConnectionError (no Unity here): the legacy Network's results, with Unity's values.
namespace UnityEngine
{
    public enum NetworkConnectionError
    {
        NoError = 0,
        ConnectionFailed = 15,
        AlreadyConnectedToServer = 16,
        TooManyConnectedPlayers = 18,
        CreateSocketOrThreadFailure = -2,
        EmptyConnectTarget = -4
    }
}
