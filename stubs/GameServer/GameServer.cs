// Stand-in for the game server, which is not rebuilt: an HTTP listener on this machine that answers
// every packet with a Protocol header (the client's Pack=1 layout: tag, size, version, opcode,
// clientType, guid, token, state, compressed flag, uncompressed size, timestamp) whose state is
// non-zero, and no content, so each online request runs to the client's refusal path.
using System;
using System.IO;
using System.Net;
using System.Threading;

public class GameServer : IDisposable
{
	/// <summary>The state every reply carries.</summary>
	public const int RefusedState = 1;
	const int HeaderSize = 35;

	readonly HttpListener listener = new HttpListener();

	/// <summary>Each packet received, in order: its opcode and its content (the bytes after the header).</summary>
	public readonly System.Collections.Generic.List<(short opcode, byte[] content)> packets = new System.Collections.Generic.List<(short opcode, byte[] content)>();

	public string Url { get; private set; }

	/// <summary>Listens on 127.0.0.1 at the given port (0: a free one).</summary>
	public GameServer(int port = 0)
	{
		if (port == 0)
		{
			var probe = new System.Net.Sockets.TcpListener(IPAddress.Loopback, 0);
			probe.Start();
			port = ((IPEndPoint)probe.LocalEndpoint).Port;
			probe.Stop();
		}
		Url = "http://127.0.0.1:" + port + "/";
		listener.Prefixes.Add(Url);
		listener.Start();
		new Thread(Serve) { IsBackground = true }.Start();
	}

	void Serve()
	{
		while (listener.IsListening)
		{
			HttpListenerContext context;
			try
			{
				context = listener.GetContext();
			}
			catch (Exception)
			{
				return;
			}
			var body = new MemoryStream();
			context.Request.InputStream.CopyTo(body);
			byte[] request = body.ToArray();
			short opcode = request.Length >= HeaderSize ? BitConverter.ToInt16(request, 10) : (short)0;
			byte[] content = request.Length >= HeaderSize ? request[HeaderSize..] : new byte[0];
			lock (packets)
				packets.Add((opcode, content));

			byte[] reply = new byte[HeaderSize];
			if (request.Length >= HeaderSize)
				Array.Copy(request, reply, 14);
			BitConverter.GetBytes(HeaderSize).CopyTo(reply, 4);
			BitConverter.GetBytes(RefusedState).CopyTo(reply, 22);
			BitConverter.GetBytes((int)DateTimeOffset.UtcNow.ToUnixTimeSeconds()).CopyTo(reply, 31);
			try
			{
				context.Response.ContentLength64 = reply.Length;
				context.Response.OutputStream.Write(reply, 0, reply.Length);
				context.Response.Close();
			}
			catch (Exception)
			{
				// the listener was closed while answering
				return;
			}
		}
	}

	public void Dispose()
	{
		listener.Close();
	}
}
