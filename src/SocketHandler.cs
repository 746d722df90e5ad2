/*
 * Keeps one websocket session at a time. Create drops any old socket and connects to
 * Casino_Config's URL. The socket-thread callbacks only enqueue raw packets, and Update drains the
 * queue on the main thread: it answers the open packet with a namespace connect, starts heartbeats
 * on connect, answers pings, closes on close packets and passes events on. Outgoing messages are
 * wrapped as a req event.
 */
using System.Collections.Concurrent;
using UnityEngine;
using WebSocketSharp;

public enum SocketState
{
    None,
    Connecting,
    Open,
    Running,
    Close
}

/// <summary>
/// The live connection: websocket-sharp with Engine.IO 4 / Socket.IO framing. Messages arrive on
/// the socket's own thread, are queued and are handed on in Update on the main thread, each to
/// SocketEventReceiver and to SocketResponse.
/// </summary>
public class SocketHandler : MonoBehaviour
{
    public static SocketHandler Inst;

    /// <summary>
    /// None until the first Create, then Close after any close.
    /// </summary>
    internal SocketState _socketState = SocketState.None;
    internal bool isPongReceived;

    [SerializeField] private SocketResponse _socketResponse;
    [SerializeField] private float HeartbeatTime = 5f;

    private WebSocket socket;
    /// <summary>
    /// Filled on the socket's thread and drained only in Update, so the handlers run on the main
    /// thread.
    /// </summary>
    private readonly ConcurrentQueue<string> ReceivedQueue = new ConcurrentQueue<string>();

    private void Awake()
    {
        Inst = this;
    }

    internal void Create()
    {
        // Closing first cancels the old heartbeat and detaches the old socket.
        CloseSocket();
        _socketState = SocketState.Connecting;
        WebSocket ws = new WebSocket(Casino_Config.Inst.SocketServerURL);
        ws.OnMessage += (sender, e) => ReceivedQueue.Enqueue(e.Data);
        // The ws == socket check ignores close events from sockets that have already been
        // replaced. A real close queues "1", the same as an Engine.IO close packet, so Update
        // handles both the same way.
        ws.OnClose += (sender, e) => { if (ws == socket) ReceivedQueue.Enqueue("1"); };
        socket = ws;
        ws.ConnectAsync();
    }

    private void Update()
    {
        string packet;
        while (ReceivedQueue.TryDequeue(out packet))
        {
            // Engine.IO packet types: 0 open, 1 close, 2 ping; Socket.IO: 40 connect, 42 event.
            if (packet.StartsWith("0"))
            {
                // The handshake JSON after the 0 is not read; it is only answered with a Socket.IO
                // connect.
                socket.Send("40");
            }
            else if (packet.StartsWith("40"))
            {
                _socketState = SocketState.Open;
                // Heartbeats start at once and repeat every HeartbeatTime seconds (5 by default)
                // until CloseSocket cancels them.
                InvokeRepeating("SEND_HB", 0f, HeartbeatTime);
            }
            else if (packet == "2")
            {
                // Only an exact "2" counts as a ping; longer packets such as "2probe" match no
                // branch and are dropped.
                socket.Send("3");
            }
            else if (packet == "1" || packet.StartsWith("41"))
            {
                Debug.Log("Socket closed");
                CloseSocket();
            }
            else if (packet.StartsWith("42"))
            {
                // The payload is an event array; element 1 is the message object, and the name at
                // element 0 is not read.
                JSONObject message = new JSONObject(packet.Substring(2))[1];
                HandOn(message);
            }
        }
    }

    private void HandOn(JSONObject message)
    {
        // Each consumer runs in its own try, so an exception in one still lets the other see the
        // message and keeps the queue loop running.
        try
        {
            SocketEventReceiver.Ints.DataReceive(message);
        }
        catch (System.Exception e)
        {
            Debug.LogException(e);
        }
        try
        {
            _socketResponse.ResponseData(new SocketIO.SocketIOEvent(message.GetField("en").ToString().Trim('"'), message));
        }
        catch (System.Exception e)
        {
            Debug.LogException(e);
        }
    }

    private void SEND_HB()
    {
        JSONObject hb = new JSONObject();
        hb.AddField("en", "hb");
        hb.AddField("data", "");
        // Reset before each heartbeat is sent.
        isPongReceived = false;
        SendData(hb);
    }

    internal void SendData(JSONObject data)
    {
        // Anything sent while the socket is connecting or closed is logged and dropped, not
        // queued.
        if (socket == null || socket.ReadyState != WebSocketState.Open)
        {
            Debug.Log("Socket not connected, not sent :" + data);
            return;
        }
        if (data.GetField("en").ToString().Trim('"') != "hb")
        {
            Debug.Log("SEND ::" + data);
        }
        // A message {"en":"x"} goes out as 42["req",{"en":"x"}].
        socket.Send("42[\"req\"," + data + "]");
    }

    internal void CloseSocket()
    {
        CancelInvoke("SEND_HB");
        _socketState = SocketState.Close;
        if (socket != null)
        {
            // Nulling socket before CloseAsync makes the later OnClose fail the ws == socket
            // check, so no extra close packet is queued.
            WebSocket ws = socket;
            socket = null;
            ws.CloseAsync();
        }
    }
}
