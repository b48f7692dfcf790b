using UnityEngine;

namespace Player
{
    // Registers the scenes and the game prefabs that Unity's project would hold.
    public static class Scenes
    {
        public static void Register()
        {
            Host.RegisterScene("Loader", LoaderScene.Build);
            Host.RegisterScene("Lobby", LobbyScene.Build);
            TCPrefab.Register();
            DCPrefab.Register();
            STWPrefab.Register();
            RoulettePrefab.Register();
        }
    }
}
