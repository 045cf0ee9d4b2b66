// Stand-in for the game server's socket side: the events the client sends and answers them (see stubs/UnitySocketIO/Client.cs for the frames).
using System.Net;
using System.Threading.Tasks;

namespace GameServer
{
	public static class Sockets
	{
		public static async Task Serve(HttpListenerContext context)
		{
			var socket = (await context.AcceptWebSocketAsync(null)).WebSocket;
			await socket.CloseAsync(System.Net.WebSockets.WebSocketCloseStatus.NormalClosure, "not served yet", System.Threading.CancellationToken.None);
		}
	}
}
