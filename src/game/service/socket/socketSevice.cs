/*
 * Keeps one TCP connection to the game server as a lazily built singleton, with the work split
 * across threads. ConnectAsync's completion only records a state, and a per-frame EnterFrame poll
 * acts on it on the main loop. That poll either raises a retry message box or starts a background
 * thread, which reads raw bytes, reassembles them into command cells and queues them under a lock.
 * A second per-frame handler drains that queue and dispatches each cell by command ID to the
 * registered callbacks. Sends go out synchronously, and any send that throws is kept in a resend
 * pool.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;

using UnityEngine;

using game.service.data;
using teltabex.assistants.manager;
using teltabex.assistants.ui.layers;
using teltabex.assistants.ui;
using teltabex.assistants.ui.comps;

namespace game.service.socket
{
    //SocketSevice是Unity使用的socket服务
    public class SocketSevice
    {

        public delegate void SocketCallBackDelegate(SocketReceivedCommandCell cell);
        public delegate void SocketConnectedDelegate(bool beSuccessed);
        public delegate void SocketDisconnectedDelegate(string strMsg,string buttonLabel);
        /// <summary>
        /// Callbacks per command ID; addCallBack combines several handlers into one multicast
        /// delegate.
        /// </summary>
        private Dictionary<int,SocketCallBackDelegate> m_dicCallBacks;

        public enum ConnectionState
        {
            UNCONNECTING,
            FAILED,
            SUCCESS
        };
        private SocketConnectedDelegate connectedCallBack;
        private SocketDisconnectedDelegate disconnectedCallBack;

        /// <summary>
        /// Shared between the receive thread, which adds to it, and the per-frame dispatcher, which
        /// empties it, so both sides lock on it.
        /// </summary>
        private List<SocketReceivedCommandCell> m_listCellsReceived;

        /// <summary>
        /// Cells whose send threw, kept until resendPool is called.
        /// </summary>
        private List<SocketSendCommandCell> m_listResend;

        private Socket m_socket;
        private Thread m_threadReceived; 

        /// <summary>
        /// Written by the async connect completion and read each frame by _checkConnection.
        /// </summary>
        private ConnectionState m_connectionState = ConnectionState.UNCONNECTING;

        /// <summary>
        /// The cell still being filled, carried across reads so a command split over several
        /// receives is rebuilt. Only the receive thread touches it.
        /// </summary>
        private SocketReceivedCommandCell m_cellReceived;

        /// <summary>
        /// Command IDs that lock the screen when sent (if isLockScreenByCmds is set) and unlock it
        /// when a reply with the same ID arrives.
        /// </summary>
        private List<int> m_listLockScreenCmds;
        public bool isLockScreenByCmds = false;

        private static SocketSevice m_instance;
        /// <summary>
        /// Set only inside Instance around the constructor call, so a direct new SocketSevice()
        /// outside it throws.
        /// </summary>
        private static bool m_bBuildabled;

        private string m_ip;
        private int m_port;

        public SocketSevice()
        {
            if(m_bBuildabled)
            {
                m_instance = this;
                _init();
            }
            else
                throw new Exception("SocketSevice是单例模式，请使用SocketSevice.Instance获取该实例！");
        }

        public static SocketSevice Instance
        {   
            get
            {
                if (m_instance == null)
                {
                    m_bBuildabled = true;
                    m_instance = new SocketSevice();
                    m_bBuildabled = false;
                }
                return m_instance;
            }
        }

        private void _init()
        {
            m_listLockScreenCmds = new List<int>();
            m_dicCallBacks = new Dictionary<int, SocketCallBackDelegate>();
            m_listCellsReceived = new List<SocketReceivedCommandCell>();
            m_listResend = new List<SocketSendCommandCell>();
        }

        public void connect(string ip,int port)
        {
            m_ip = ip;
            m_port = port;
            try
            {
                connect();
            }
            catch(Exception e)
            {
                NGUIDebug.Log("链接游戏服务器出错:" + e.Message);
            }
        }
        
        /// <summary>
        /// Reconnects to the stored address. The earlier _checkConnection is removed first so a
        /// repeat call never leaves two pollers running. Throws when no ip was set or the port is
        /// 0.
        /// </summary>
        public void connect()
        {
            EnterFrame.Instance.remove(_checkConnection);

            m_connectionState = ConnectionState.UNCONNECTING;

            NGUIDebug.Log("链接游戏服务器" + m_ip + ":" + m_port);

            if (m_ip == null || m_port == 0)
            {
                throw new Exception("未指定服务器ip和端口");
            }

            if (m_socket != null && m_socket.Connected)
            {
                m_socket.Close();
                m_socket = null;
            }
            //建立SOCKET
            m_socket = new Socket(AddressFamily.InterNetwork,SocketType.Stream,ProtocolType.Tcp);

            // IPAddress.Parse accepts only a literal address, not a host name.
            IPAddress addr = IPAddress.Parse(m_ip);
            IPEndPoint ipe = new IPEndPoint(addr,m_port);

            //链接服务器
            SocketAsyncEventArgs ssae = new SocketAsyncEventArgs();
            ssae.Completed += new EventHandler<SocketAsyncEventArgs>(_onConnected);
            ssae.RemoteEndPoint = ipe;
            // Completion fires on a pool thread and only records the outcome in _onConnected;
            // nothing touches UI there.
            m_socket.ConnectAsync(ssae);

            EnterFrame.Instance.add(_checkConnection, null);
        }

        /// <summary>
        /// Runs each frame until the state leaves UNCONNECTING, then unregisters itself after
        /// showing the retry box or starting the receive loop.
        /// </summary>
        private void _checkConnection(object objParam)
        {
            switch(m_connectionState)
            {
                case SocketSevice.ConnectionState.FAILED:
                    MsgBoxUI msgBox = MsgBox.alert("链接服务器失败，请重新连接", "链接失败", _onDeicdeRetry);
                    msgBox.setOKLabel("重 试");
                    LockLayer.Instance.unlockAll();
                    EnterFrame.Instance.remove(_checkConnection);
                    break;
                case SocketSevice.ConnectionState.SUCCESS:
                    _onConnectSuccess();
                    EnterFrame.Instance.remove(_checkConnection);
                    break;
                default:break;
            }
        }

        private void _onConnected(object sender,SocketAsyncEventArgs e)
        {
            if (e.SocketError == SocketError.Success)
                m_connectionState = ConnectionState.SUCCESS;
            else
                m_connectionState = ConnectionState.FAILED;
        }

        private void _onDeicdeRetry(int button,object objParams)
        {
            // Only buttons 2 and 4 start a new attempt; any other choice leaves the service
            // unconnected.
            if(button == 2 || button == 4)
                connect();
        }

        private void _onConnectSuccess()
        {
            NGUIDebug.Log("_onConnectSuccess");
            if (connectedCallBack != null)
            {
                connectedCallBack(true);
            }
            _startReceive();
        }

        /// <summary>
        /// Aborts any receive thread left from an earlier connection before starting a new one, and
        /// registers the per-frame dispatcher that drains what that thread queues.
        /// </summary>
        private void _startReceive()
        {
            if(m_threadReceived != null)
            {
                m_threadReceived.Abort();
                m_threadReceived = null;
            }
            EnterFrame.Instance.add(_scopeCmdReceived, null);
            m_threadReceived = new Thread(_receiveData);
            m_threadReceived.Name = "DataReceivingThread";
            m_threadReceived.IsBackground = true;
            m_threadReceived.Start();
        }

        /// <summary>
        /// Blocks in Poll with no timeout until data is readable, then reads exactly the bytes
        /// available. A readable socket with nothing available ends the loop, as happens when the
        /// peer closes. Socket and disposal exceptions also end the thread quietly.
        /// </summary>
        private void _receiveData()
        {
            if (!m_socket.Connected)
            {
                _closeSocket();
                return;
            }
            // Keeps a local reference so the loop keeps reading from this socket even if m_socket
            // is later replaced or nulled.
            Socket socket = m_socket;
            while(true)
            {
                try
                {
                    if (!socket.Poll(-1, SelectMode.SelectRead) || socket.Available == 0)
                        return;
                    byte[] arrBytesTemp = new byte[socket.Available];
                    socket.Receive(arrBytesTemp);
                    _parsePackage(arrBytesTemp);
                }
                catch (SocketException)
                {
                    return;
                }
                catch (ObjectDisposedException)
                {
                    return;
                }
            }
        }

        /// <summary>
        /// appendBytes reports whether the current cell is complete and returns any bytes past its
        /// end. A complete cell is queued and the leftover is parsed recursively, so one read
        /// holding two and a half commands queues two and leaves the half in m_cellReceived.
        /// </summary>
        private void _parsePackage(byte[] bytes)
        {
            if (m_cellReceived == null)
            {
                m_cellReceived = new SocketReceivedCommandCell();
            }

            //如果命令包完成则返回true
            byte[] arUnParsedBytes = null;
            bool beCompeleted = m_cellReceived.appendBytes(bytes,out arUnParsedBytes);

            if (beCompeleted)
            {
                MonoBehaviour.print(DateTime.Now.ToLocalTime() + "收到服务器原始命令包:" + m_cellReceived.command);
                lock(m_listCellsReceived)
                {
                    m_listCellsReceived.Add(m_cellReceived);
                }
                m_cellReceived = null;

                if (arUnParsedBytes.Length > 0)
                {
                    _parsePackage(arUnParsedBytes);
                }
            }
        }

        /// <summary>
        /// The count is checked without the lock to skip empty frames cheaply. The queue is then
        /// copied and cleared, and the snapshot is dispatched in arrival order. Callbacks run while
        /// the lock is held, so the receive thread waits to queue until they finish.
        /// </summary>
        private void _scopeCmdReceived(object objParam)
        {
            if (m_listCellsReceived == null || m_listCellsReceived.Count == 0)
                return;
            lock (m_listCellsReceived)
            {
                SocketReceivedCommandCell[] arCells = new SocketReceivedCommandCell[m_listCellsReceived.Count];
                m_listCellsReceived.CopyTo(arCells);
                m_listCellsReceived.Clear();
                int lenArCell = arCells.Length;
                for (int i = 0; i < lenArCell; i++)
                {
                    SocketReceivedCommandCell cell = arCells[i];
                    MonoBehaviour.print(DateTime.Now.ToLocalTime() + "收到命令并转发给业务逻辑:" + cell.command);
                    if (m_listLockScreenCmds.Contains(cell.command))
                    {
                        LockLayer.Instance.unlockScreen();
                    }
                    SocketCallBackDelegate callBack = null;
                    // Commands without a handler, or whose handlers were all removed, leave
                    // callBack null and are dropped.
                    m_dicCallBacks.TryGetValue(cell.command, out callBack);
                    if (callBack != null)
                    {
                        callBack(cell);
                    }
                }
            }
        }

        public void addCallBack(int cmd,SocketCallBackDelegate fun)
        {
            if (m_dicCallBacks.ContainsKey(cmd))
                m_dicCallBacks[cmd] += fun;
            else
                m_dicCallBacks.Add(cmd, fun);
        }
        /// <summary>
        /// Subtracting the last handler leaves a null entry in the dictionary rather than removing
        /// the key; dispatch then skips it.
        /// </summary>
        public void removeCallBack(int cmd, SocketCallBackDelegate fun)
        {
            if(m_dicCallBacks.ContainsKey(cmd))
                m_dicCallBacks[cmd] -= fun;
        }

        public void send(int cmd,object objData)
        {
            MonoBehaviour.print(DateTime.Now.ToLocalTime() + "业务发送数据命令到服务器:" + cmd);
            SocketSendCommandCell cell = new SocketSendCommandCell(cmd,objData);
            _sendCell(cell);
        }

        /// <summary>
        /// Send is synchronous on the caller's thread. The screen is locked only after the bytes
        /// were handed to the socket, so a failed send never locks it.
        /// </summary>
        private void _sendCell(SocketSendCommandCell cell)
        {
            try
            {
                m_socket.Send(cell.packageData);
                NGUIDebug.Log("成功发送命令ID：" + cell.command);
                if (isLockScreenByCmds)
                {
                    if (m_listLockScreenCmds.Contains(cell.command))
                    {
                        LockLayer.Instance.lockScreen();
                    }
                }
            }
            catch(Exception)
            {
                LockLayer.Instance.unlockAll();
                // Only the first failure after a successful connect closes the socket and fires
                // the disconnect callback, because the state drops to UNCONNECTING. Later failures
                // just queue their cells.
                if (m_connectionState == ConnectionState.SUCCESS)
                {
                    m_connectionState = ConnectionState.UNCONNECTING;
                    if(m_socket != null)
                    {
                        m_socket.Close();
                        if (disconnectedCallBack != null)
                        {
                            disconnectedCallBack("网络连接失败，请重新连接", "重  连");
                        }
                    }
                }
                // Every failed cell is queued, whatever the connection state was.
                m_listResend.Add(cell);
            }
        }
        /// <summary>
        /// Swaps the pool out before sending, so cells that fail again are re-added by _sendCell to
        /// the now empty pool instead of being retried again within this loop.
        /// </summary>
        public void resendPool()
        {
            SocketSendCommandCell[] arRes = new SocketSendCommandCell[m_listResend.Count];
            m_listResend.CopyTo(arRes);
            m_listResend.Clear();
            foreach(SocketSendCommandCell cell in arRes)
            {
                _sendCell(cell);
            }
        }

        /// <summary>
        /// Stops per-frame dispatch, aborts the receive thread and closes the socket if still
        /// connected. It raises no callback itself, so close adds the notification.
        /// </summary>
        private void _closeSocket()
        {
            EnterFrame.Instance.remove(_scopeCmdReceived);
            if (m_threadReceived != null)
            {
                m_threadReceived.Abort();
                m_threadReceived = null;
            }

            if (m_socket != null)
            {
                if(m_socket.Connected)
                    m_socket.Close();
                m_socket = null;
            }
        }

        public void setConnectedCallBack(SocketConnectedDelegate func)
        {
            connectedCallBack = func;
        }

        public void setDisconnectedCallBack(SocketDisconnectedDelegate func)
        {
            disconnectedCallBack = func;
        }

        /// <summary>
        /// Unlike a failed send, this always notifies, using the default message when no reason is
        /// given.
        /// </summary>
        public void close(string reson = null)
        {
            LockLayer.Instance.unlockAll();
            _closeSocket();
            if (disconnectedCallBack != null)
            {
                disconnectedCallBack(reson == null ? "网络连接已经断开" : reson,"重新登录");
            }
        }

        public void addLockScreenCmd(int cmd)
        {
            m_listLockScreenCmds.Add(cmd);
        }

        /// <summary>
        /// Clearing the instance makes the next Instance access build a fresh service with empty
        /// callbacks and queues.
        /// </summary>
        public void dispose()
        {
            _closeSocket();
            m_instance = null;
        }
    }
}
