// Test helpers: a fresh engine with the host's scenes and actions, the console captured, and a web server on 127.0.0.1 that every download goes to.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public static class Play
{
	static StringWriter output;

	// pages: what the server answers from the scene's start on, by path.
	public static void Start(string scene, string url = "", params (string path, string body)[] pages)
	{
		Server.Clear();
		foreach (var page in pages)
			Server.Page(page.path, page.body);
		Host.Reset();
		Scenes.Register();
		Application.absoluteURL = url;
		output = new StringWriter();
		Console.SetOut(output);
		Host.Load(scene);
		Host.Frame();
	}

	public static void Do(params string[] lines)
	{
		foreach (string line in lines)
			Program.Play(line);
	}

	public static string Output => output.ToString();

	public static T Get<T>(string name) where T : Component => Scenes.Find(name).GetComponent<T>();
}

// Answers every request (the proxy points all URLs here) from the pages a test serves; unknown paths get 404.
public static class Server
{
	static readonly Dictionary<string, (int status, string body)> pages = new Dictionary<string, (int, string)>();
	static readonly TcpListener listener = new TcpListener(IPAddress.Loopback, 0);

	static Server()
	{
		listener.Start();
		HttpClient.DefaultProxy = new WebProxy("http://127.0.0.1:" + ((IPEndPoint)listener.LocalEndpoint).Port);
		new Thread(Serve) { IsBackground = true }.Start();
	}

	public static void Clear()
	{
		lock (pages)
			pages.Clear();
	}

	// path: the URL's path and query, e.g. "/list.json"
	public static void Page(string path, string body, int status = 200)
	{
		lock (pages)
			pages[path] = (status, body);
	}

	static void Serve()
	{
		while (true)
		{
			using TcpClient client = listener.AcceptTcpClient();
			NetworkStream stream = client.GetStream();
			var reader = new StreamReader(stream);
			string[] request = (reader.ReadLine() ?? "GET / x").Split(' ');
			while (!string.IsNullOrEmpty(reader.ReadLine()))
			{
			}
			(int status, string body) page;
			lock (pages)
				if (!pages.TryGetValue(new Uri(new Uri("http://localhost"), request[1]).PathAndQuery, out page))
					page = (404, "");
			byte[] body = Encoding.UTF8.GetBytes(page.body);
			byte[] head = Encoding.ASCII.GetBytes("HTTP/1.1 " + page.status + " X\r\nContent-Length: " + body.Length + "\r\nConnection: close\r\n\r\n");
			stream.Write(head);
			stream.Write(body);
		}
	}
}
