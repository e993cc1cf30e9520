/*
 * Downloads a file over HTTPS into a local folder from a Unity component, resuming a partial file
 * when the server allows byte ranges. DownloadFile makes two GET round trips whose first buffer of
 * response is parsed only for headers: the first applies a Location redirect to host and request,
 * the second reads Content-Length and Accept-Ranges. It then picks the file name and opens the
 * output stream, and a coroutine transfers the body one buffer per frame while reporting progress.
 * host, request, contentLength, resumable, existLength, the shared 4 KB buffer and saveFileStream
 * carry state between these steps, so they must run in this order.
 */
using System;
using System.IO;
using System.Net.Security;
using System.Net.Sockets;
using System.Text;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class RM_HttpFileDownloader : MonoBehaviour
{
	public delegate void CompletedEvent(bool result, string reason);
	public delegate void ProgressEvent(long totalBytes, long currentBytes);

	/// <summary>
	/// Receives success or failure plus the same text stored in reason; it is checked for null
	/// before each call.
	/// </summary>
	public CompletedEvent OnComplatedEvent = null;
	public ProgressEvent OnProgressEvent = null;

	string host = null;
	string request = null;
	string savePath;

	public string reason;
	public long contentLength;

	bool resumable;
	string target;
	public string targetFilePath;
	long existLength;
	long totalReceivedLength;
	/// <summary>
	/// Shared receive buffer for the header probes and the body transfer, so it also caps how much
	/// of a response header can be parsed.
	/// </summary>
	byte[] data = new byte[1024 * 4];

	public void DownloadFile(string url, string savePath)
	{
		this.savePath = savePath;
		reason = string.Empty;
		totalReceivedLength = 0;

		_parseUrl( url, out host, out request );

		// A false return has already reported the failure through OnComplatedEvent, so returning
		// is enough here.
		if (!getDownloadInfo(_getRequestInfo))
			return;

		// The name comes from request after any redirect, so it must run after the first probe.
		getTargetFile();

		if (!getDownloadInfo(_getFileInfo))
			return;
		
		if (contentLength <= 0)
		{
			reason = "Unknown content length: " + host;
			if (OnComplatedEvent != null)
				OnComplatedEvent (false, reason);
			return;
		}

		if (!setupTargetFile())
			return;
		
		// Already downloaded, invoke OnProgressEvent and OnComplatedEvent directly
		if (existLength >= contentLength)
		{
			if (OnProgressEvent != null)
				OnProgressEvent(contentLength, existLength);
			reason = "target alreay existed";
			if (OnComplatedEvent != null)
				OnComplatedEvent (true, reason);
			return;
		}
		
		StartCoroutine(downloadFile());
	}

	/// <summary>
	/// Keys keep their trailing colon because _parseHeader splits each line at its first space.
	/// </summary>
	void _getRequestInfo(ref Dictionary<string, string> headerDic)
	{
		if (headerDic.ContainsKey("Location:"))
			_parseUrl(headerDic["Location:"], out host, out request);
	}

	void _getFileInfo(ref Dictionary<string, string> headerDic)
	{
		// A missing Content-Length leaves 0, which DownloadFile reports as an unknown length.
		contentLength = 0;
		if (headerDic.ContainsKey("Content-Length:"))
			contentLength = Int64.Parse(headerDic["Content-Length:"]);

		resumable = false;
		if (headerDic.ContainsKey("Accept-Ranges:") && 
		    String.Equals(headerDic ["Accept-Ranges:"], "bytes", StringComparison.OrdinalIgnoreCase))
			resumable = true;
	}

	delegate void ConditionChecker(ref Dictionary<string, string> headerDic);

	/// <summary>
	/// Connects on port 443 with TLS and sends a GET with only a Host header. It reads a single
	/// chunk of up to 4 KB, parses its headers and passes them to checkerFunction. Connect or
	/// handshake exceptions are swallowed, and the IsAuthenticated test below turns them into a
	/// reported failure.
	/// </summary>
	bool getDownloadInfo(ConditionChecker checkerFunction)
	{
		TcpClient client = new TcpClient ();
		SslStream ns = null;
		try
		{
			client.Connect (host, 443);
			ns = new SslStream (client.GetStream ());
			ns.AuthenticateAsClient (host);
		}
		catch (Exception)
		{
		}
		
		if (ns == null || !ns.IsAuthenticated) {
			reason = "Can't connect: " + host;
			if (OnComplatedEvent != null)
				OnComplatedEvent (false, reason);
			client.Close ();
			return false;
		}

		StringBuilder stringBuilder = new StringBuilder();
		stringBuilder.Append("GET ");
		stringBuilder.Append(request);
		stringBuilder.Append(" HTTP/1.1\r\n");
		stringBuilder.Append("Host: ");
		stringBuilder.Append(host);
		stringBuilder.Append("\r\n\r\n");
		
		byte[] requestBytes = Encoding.UTF8.GetBytes(stringBuilder.ToString());
		ns.Write(requestBytes, 0, requestBytes.Length);
		
		int receivedBytes = ns.Read (data, 0, data.Length);
		if (receivedBytes <= 0) {
			reason = "Received 0 bytes from host: " + host;
			if (OnComplatedEvent != null)
				OnComplatedEvent (false, reason);
			ns.Close ();
			client.Close ();
			return false;
		}
		
		Dictionary<string, string> headerDic = new Dictionary<string, string>();
		_parseHeader (data, ref headerDic);
		
		checkerFunction(ref headerDic);
		
		ns.Close();
		client.Close ();
		return true;
	}

	void getTargetFile()
	{
		target = "temp.apk";		
		// For example, request "/a/b.apk" gives "b.apk", while an empty request finds no slash and
		// keeps "temp.apk".
		int index = request.LastIndexOf("/");
		if (index != -1)
			target = request.Substring(index + 1);
	}

	bool setupTargetFile()
	{
		existLength = 0;
		targetFilePath = savePath + "/" + target;
		
		try
		{
			// try to ReOpen FileStream
			if (resumable && File.Exists (targetFilePath))
			{
				FileInfo fileInfo = new FileInfo (targetFilePath);
				existLength = fileInfo.Length;
				// Invalid target file, delete it and redownload
				if (contentLength < existLength)
				{
					File.Delete (targetFilePath);
					existLength = 0;
				}
			}

			// Setup FileStream if neccessary
			if (existLength < contentLength)
			{
				FileMode fileMode = (existLength > 0) ? FileMode.Append : FileMode.Create;
				saveFileStream = new FileStream (targetFilePath, fileMode, FileAccess.Write, FileShare.ReadWrite);
			}
		}
		catch(Exception e)
		{
			reason = e.Message;
			if (OnComplatedEvent != null)
				OnComplatedEvent (false, reason);
			return false;
		}
		
		return true;
	}

	// Real File Downloader
	FileStream saveFileStream;
	IEnumerator downloadFile()
	{
		TcpClient client = new TcpClient ();
		SslStream ns = null;
		try
		{
			client.Connect (host, 443);
			ns = new SslStream (client.GetStream ());
			ns.AuthenticateAsClient (host);
		}
		catch (Exception)
		{
		}

		if (ns == null || !ns.IsAuthenticated) {
			saveFileStream.Close ();
			saveFileStream = null;
			client.Close ();
			reason = "Can't connect: " + host;
			if (OnComplatedEvent != null)
				OnComplatedEvent (false, reason);
			yield break;
		}

		StringBuilder stringBuilder = new StringBuilder();
		stringBuilder.Append("GET ");
		stringBuilder.Append(request);
		stringBuilder.Append(" HTTP/1.1\r\n");
		// Asks only for the missing tail. For example, with 1000 bytes on disk and contentLength
		// 5000 it sends "Range: bytes=1000-", and the counter starts at 1000 so progress and the
		// final check cover the whole file.
		if (existLength > 0)
		{
			stringBuilder.Append("Range: bytes=");
			stringBuilder.Append(existLength.ToString());
			stringBuilder.Append("-\r\n");
			totalReceivedLength = existLength;
		}
		stringBuilder.Append("Host: ");
		stringBuilder.Append(host);
		stringBuilder.Append("\r\n\r\n");

		byte[] requestBytes = Encoding.UTF8.GetBytes(stringBuilder.ToString());
		ns.Write(requestBytes, 0, requestBytes.Length);

		int receivedBytes = ns.Read (data, 0, data.Length);

		// Parse HTTP response Header
		Dictionary<string, string> headerDic = new Dictionary<string, string>();
		int headerLength = _parseHeader(data, ref headerDic);
		// Keeps appending reads after the bytes already held until the blank line ending the
		// header arrives, the stream ends, or the buffer is full.
		while ((headerLength == -1 || headerLength > receivedBytes) && receivedBytes > 0 && receivedBytes < data.Length)
		{
			int moreBytes = ns.Read (data, receivedBytes, data.Length - receivedBytes);
			if (moreBytes <= 0)
				break;
			receivedBytes += moreBytes;
			headerLength = _parseHeader(data, ref headerDic);
		}
		if (headerLength == -1 || headerLength > receivedBytes)
		{
			saveFileStream.Close ();
			saveFileStream = null;
			ns.Close ();
			client.Close ();
			reason = "Invalid response header from host: " + host;
			if (OnComplatedEvent != null)
				OnComplatedEvent (false, reason);
			yield break;
		}
		// Body bytes that arrived in the same reads as the header are written before the main
		// loop.
		int dataLength = receivedBytes - headerLength;

		// Save received data, without HTTP response header
		totalReceivedLength += dataLength;
		saveFileStream.Write (data, headerLength, dataLength);
		
		// Step 2: Download the stuff
		while (totalReceivedLength < contentLength)
		{
			receivedBytes = ns.Read (data, 0, data.Length);
			if (receivedBytes <= 0)
				break;
			totalReceivedLength += receivedBytes;

			saveFileStream.Write (data, 0, receivedBytes);

			if (OnProgressEvent != null)
				OnProgressEvent(contentLength, totalReceivedLength);

			// Yields after each chunk so a download spreads over frames instead of blocking one.
			yield return null;
		}

		saveFileStream.Close ();
		saveFileStream = null;
		
		ns.Close ();
		client.Close ();

		if (OnComplatedEvent != null)
		{
			// A stream that ends early leaves the total short, which is reported as interrupted.
			if (totalReceivedLength == contentLength)
			{
				reason = "ok";
				OnComplatedEvent (true, reason);
			}
			else
			{
				reason = "interrupted";
				OnComplatedEvent (false, reason);
			}
		}
	}

	// Parse URL to Host and Request
	void _parseUrl(string url, out string host, out string request)
	{
		host = String.Empty;
		request = String.Empty;
		
		int index = url.IndexOf ("://");
		if (index != -1)
			url = url.Substring (index + 3);
		
		index = url.IndexOf ("/");
		if (index == -1)
		{
			host = url;
			return;
		}
		
		host = url.Substring (0, index);
		request = url.Substring (index);
	}

	// Parse Http Response Header, return Header total length
	int _parseHeader(byte[] data, ref Dictionary<string, string> headerDic)
	{
		// Decodes the whole buffer. The returned value is the end of the blank line, or -1 when
		// none is found, and callers compare it with the byte count.
		string headerString = Encoding.UTF8.GetString(data);
		int index = headerString.IndexOf ("\r\n\r\n");
		
		if (index != -1)
		{
			index += 4;
			string headerData = headerString.Substring(0, index);		
			while (true)
			{				
				int endIndex = headerData.IndexOf ("\r\n");
				if (endIndex == -1)
					break;
				
				string item = headerData.Substring(0, endIndex);				
				// Each line is split at its first space, so "Content-Length: 1024" stores key
				// "Content-Length:" with value "1024", and the status line "HTTP/1.1 200 OK"
				// stores key "HTTP/1.1".
				int spacerIndex = item.IndexOf(" ");				
				if (spacerIndex != -1)
				{
					string name = item.Substring(0, spacerIndex);
					string value = item.Substring(spacerIndex + 1);
					headerDic[name] = value;
				}				
				headerData = headerData.Substring (endIndex + 2);
			}
		}
		
		return index;
	}	
}
