// Stand-in for the game server: the place where the socket server (built on the project's TSServerHandlerEx) is started from the servers program.
using System;
using System.Threading;

namespace T2048Servers
{
    public static class GameServer
    {
        // Starts the game server on 127.0.0.1:settings.GamePort. Not written yet: the next helper
        // puts the TSServerHandlerEx-based server here.
        public static void Start(Settings settings, CancellationToken stop)
        {
            Console.WriteLine("[game] no game server yet (port " + settings.GamePort + " is not listened on)");
        }
    }
}
