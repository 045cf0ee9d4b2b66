// Stand-in for the game server's host list download (Hosts.csv): the client finds the socket server through it.
using System;
using System.IO;
using System.Linq;
using System.Text;

namespace GameServer
{
	/// <summary>
	/// Hosts.csv rows are "version,address" after a header row. Served from the data folder with each address on this
	/// machine (127.0.0.1 or localhost) turned into this server's own URL, so a server on any port sends its clients
	/// to itself; without the file, one row for the client's version 1.0.5.
	/// </summary>
	public static class HostsFile
	{
		public const string Name = "Hosts.csv";

		public static byte[] PointedAt(string file, string url)
		{
			if (!File.Exists(file))
				return Encoding.UTF8.GetBytes("version,host\n1.0.5," + url + "\n");

			string[] lines = File.ReadAllText(file).Replace("\r\n", "\n").Split('\n');
			for (int i = 1; i < lines.Length; i++)
			{
				int comma = lines[i].IndexOf(',');
				if (comma < 0)
					continue;
				string address = lines[i].Substring(comma + 1).Trim();
				if (IsLocal(address))
					lines[i] = lines[i].Substring(0, comma + 1) + url;
			}
			return Encoding.UTF8.GetBytes(string.Join("\n", lines));
		}

		static bool IsLocal(string address)
		{
			Uri uri;
			return Uri.TryCreate(address, UriKind.Absolute, out uri) && (uri.Host == "127.0.0.1" || uri.Host == "localhost");
		}
	}
}
