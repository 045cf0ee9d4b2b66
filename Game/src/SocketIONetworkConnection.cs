/*
 * Keeps a single static UnitySocketIO client for the game. On startup it downloads a CSV of host
 * URLs into a static table. InitConnect then pings the host stored under the key "1.0.5" and, if
 * the ping answers, creates or reuses the client and connects it. Client callbacks are forwarded
 * to static events, so other code can subscribe without holding the client. Attempts are
 * rate-limited, and received messages are dequeued from Update; the table and client outlive any
 * single instance.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using ReadWriteCsv;
using UnitySocketIO;
using UnitySocketIO.Events;
using UnityDebugging;
using UnityEngine;
using UnitySocketIO.Messages;
using WebSocketSharp;

public class SocketIONetworkConnection : SingletonMonoBehaviour<SocketIONetworkConnection> 
{
	[SerializeField]
	private string testHost = "http://192.168.1.64:1234";

	[SerializeField]
	private bool useTestHost = true;

	[SerializeField]
	private float delayBetweenTryConnect = 5f;

	/// <summary>
	/// Number of successful pings allowed before InitConnect starts waiting for
	/// delayBetweenTryConnect.
	/// </summary>
	[SerializeField]
	private int tryConnectCount = 5;

    public static event Action<Client> OnWorkClientChanged;
    
    public static event Action<Client> OnConnectionOpened; 

    public static event Action<Client> OnConnectionClosed;

    public static event Action<Client, IMessage> OnMessageReceived;

    private float lastTryConnectTime;

    private int connectAttempts;

    /// <summary>
    /// Result of the most recent ping; it stays false until a ping succeeds, and IsServerAvaliable,
    /// IsConnected and EmitAll all depend on it.
    /// </summary>
    static bool lastServerAvaliableFlag;
    
    private bool connectProcessing;

    private bool loadingHosts;

    private string Url
    {
        get { return HostExist ? hosts["1.0.5"] : string.Empty; }
    }

    private string PingUrl
    {
        get { return HostExist ? hosts["1.0.5"] + "/ping" : string.Empty; }
    }

	private static Dictionary<string, string> hosts = new Dictionary<string,string>();

    private static Client workClient;

    protected override void Awake() 
    {
        LoadHosts();
        base.Awake();
    }

    private void LoadHosts()
    {
        if (!loadingHosts)
        {
            loadingHosts = true;

            StartCoroutine(LoadHostsData());
        }
    }

    IEnumerator LoadHostsData()
    {
        // Builds the CSV location from the shared path format and encodes spaces as %20 so the
        // request URL stays valid.
        var request = new WWW(string.Format(LoadFromWWWManager.wwwPath, 
            string.Empty, 
            "1", 
            "Hosts.csv").Replace(" ", "%20"));

        yield return request;

        if(request.error == null)
        {
            if (!request.text.IsNullOrEmpty())
            {
                using (var memStream = new System.IO.MemoryStream(request.bytes))
                {
                    using (CsvFileReader reader = new CsvFileReader(memStream))
                    {
                        CsvRow row = new CsvRow();

                        // The first row is read and discarded as the header; the loop then reuses
                        // the same row object for each data row.
                        reader.ReadRow(row);

                        while (reader.ReadRow(row))
                        {
                            // Column 0 is the key and column 1 the URL; when a key repeats, the
                            // last row's URL wins.
                            if (!hosts.ContainsKey(row[0]))
                            {
                                hosts.Add(row[0], row[1]);
                            }
                            else
                            {
                                hosts[row[0]] = row[1];
                            }

                            Debugging.DebugLog("SocketIONetworkConnection", "LoadHostsData()", "Add to host list", row[0], row[1]);
                        }
                    }
                }
            }
            else
            {
                Debugging.DebugLogError("SocketIONetworkConnection", "LoadHostsData()", "File", request.url, "is empty or doesn'e exist");
            }
        }
        else
        {
            Debugging.DebugLogError("SocketIONetworkConnection", "LoadHostsData()", request.error);
        }

        request.Dispose();

        // Cleared on every path, errors included, so a later InitConnect can start a new download.
        loadingHosts = false;
    }

    private void Update() 
    {
        if(workClient != null)
        {
            // Messages the client has queued are taken off here, from Unity's frame loop, with 20
            // passed as the argument.
            workClient.DequeuReceivedMessages(20);
        }
    }

    private void OnApplicationQuit() 
    {
        if(workClient != null)
        {
            // Handlers are removed before Disconnect, so any close reported while quitting is not
            // forwarded to OnConnectionClosed.
            workClient.ConnectionOpened -= ConnectionOpened;
            workClient.ConnectionClosed -= ConnectionClosed;
            workClient.MessageReceived -= MessageReceived;
            workClient.Disconnect();
            workClient.Dispose();
            workClient = null;
        }
    }

    protected override void OnDestroy()
    {
        OnWorkClientChanged = null;
        OnConnectionOpened = null;
        OnConnectionClosed = null;
        OnMessageReceived = null;

        base.OnDestroy();
    }

    private static void ConnectionOpened(Client client)
    {
        Debugging.DebugLog("Connected to", client.Url);

        if(OnConnectionOpened != null)
            OnConnectionOpened(client);
    }

    private static void ConnectionClosed(Client client)
    {
        Debugging.DebugLog("Connection closed");

        if(OnConnectionClosed != null)
            OnConnectionClosed(client);
    }

    private static void MessageReceived(Client client, IMessage msg)
    {
        Debugging.DebugLog("Received unbinding message: type -", !string.IsNullOrEmpty(msg.EventName) ? string.Concat(msg.Type, "; name: ", msg.EventName) : msg.Type.ToString());

        if(OnMessageReceived != null)
            OnMessageReceived(client, msg);
    }

    private static bool HostExist
    {
        get { return hosts.ContainsKey("1.0.5"); }
    }

    public static bool NeedUpdateClient
    {
        get
        {
            // True only when hosts were loaded but none is under "1.0.5" and no ping has
            // succeeded; for example, a CSV listing only other keys gives Count > 0 with HostExist
            // false.
            return !IsServerAvaliable && !HostExist && hosts.Count > 0;
        }
    }

    public static bool IsConnected
    {
        get
        {
            // IsServerAvaliable checks workClient for null first, so the ReadyState reads are
            // reached only when a client exists.
            return IsServerAvaliable && workClient.ReadyState != WebSocketState.Closed && workClient.ReadyState != WebSocketState.Closing;
        }
    }

    public static bool IsServerAvaliable
    {
        get { return workClient != null && lastServerAvaliableFlag; }
    }

    public static WebSocketState ReadyState
    {
        get { return IsServerAvaliable ? workClient.ReadyState : WebSocketState.Closed; }
    }

    public static void EmitAll(List<EmitItem> emitItems)
    {
        if(IsServerAvaliable)
        {
            // Items are sent only after a successful ping; otherwise the list is left untouched so
            // the caller can send it later.
            foreach (var item in emitItems)
            {
                workClient.Emit(item.EmiteName, item.ProtoObject, item.Priority);
            }
            emitItems.Clear();
        }
    }

    public bool InitConnect()
    {
        if (connectProcessing)
            return false;

        if(loadingHosts)
            return false;

        if(!HostExist)
        {
            if(hosts.Count == 0)
            {
                LoadHosts();
            }
            
            return false;
        }

        // Example with the defaults 5 and 5: after five successful pings, calls return false until
        // more than 5 seconds have passed since the fifth one, and then the count resets to 0.
        if(connectAttempts >= tryConnectCount)
        {
            if(Time.realtimeSinceStartup - lastTryConnectTime > delayBetweenTryConnect)
            {
                connectAttempts = 0;
            }
            else
            {
                return false;
            }
        }

        connectProcessing = true;

        StartCoroutine(TryConnect());

        // True means an attempt was started, not that the connection is open; the outcome arrives
        // later through OnConnectionOpened or the error log.
        return true;
    }

    public void Disconnect()
    {
        if(workClient != null)
        {
            workClient.Disconnect();
        }
    }

    IEnumerator TryConnect()
    {
        var request = new WWW(PingUrl);

        yield return request;

        // The ping result is stored in lastServerAvaliableFlag and tested in the same expression;
        // the attempt count and time are updated only for successful pings.
        if((lastServerAvaliableFlag = request.error == null))
        {
            lastTryConnectTime = Time.realtimeSinceStartup;

            connectAttempts++;

            // The client is built once, with Url and 3, and subscribed; later attempts only call
            // Connect on it, so a host change after creation does not reach the client.
            if (workClient == null)
            {
                workClient = new Client(Url, 3);

                workClient.ConnectionOpened += ConnectionOpened;
                workClient.ConnectionClosed += ConnectionClosed;
                workClient.MessageReceived += MessageReceived;

                if(OnWorkClientChanged != null)
                    OnWorkClientChanged(workClient);
            }

            workClient.Connect();
        }
        else
        {
            Debugging.DebugLogError("SocketIONetworkConnection", "PingServer()", "Server method", PingUrl, "doesn't pinging.", "Error -", request.error);
        }

        // Reached on success and failure alike, so the next InitConnect is not blocked.
        connectProcessing = false;
    }
}
