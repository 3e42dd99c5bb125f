/*
 * Sends and receives length-prefixed messages over a TCP socket, with every byte XOR-encoded,
 * driven by a NetworkUpdate call each frame. Outgoing CMsg objects wait in a linked queue, are
 * encoded into a send buffer and flushed with non-blocking sends. Incoming bytes are decoded in
 * place in a receive buffer, cut into packets by their length prefix and queued for PopMsg. Each
 * direction keeps a running key that changes with every byte, so bytes must pass through PushByte
 * and Decode exactly once and in stream order. Clean resets both keys for a new connection.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Net.Sockets;

public class CNetwork
{
    /// <summary>
    /// Singly linked FIFO threaded through each CMsg's m_Next, so a message can sit in only one
    /// queue at a time.
    /// </summary>
    private class Queue
    {
        public CMsg m_First;
        public CMsg m_Last;
        public uint m_usCount;

        public Queue() { }

        public void Push( CMsg t )
        {
            if ( m_Last != null )
            {
                m_Last.m_Next = t;
            }

            m_Last = t;

            if ( m_First == null )
            {
                m_First = t;
            }
        }

        public CMsg Pop()
        {
            if ( m_First == null )
            {
                return null;
            }

            CMsg t = m_First;
            m_First = m_First.m_Next;
            return t;
        }
    }

    //*********************************************************
    public delegate void DisconnectCallBack();

    /// <summary>
    /// Fixed-size byte window: bytes between m_Head and m_Tail are pending, writes land at m_Tail
    /// and readers advance m_Head.
    /// </summary>
    public class CByteBuffer
    {
        public byte[] m_Buffer;
        public int m_Size;

        public int m_Tail;
        public int m_Head;

        /// <summary>
        /// m_Key changes with each byte; m_OriginalKey is kept so Clear can restart the sequence,
        /// and a zero original key makes PushByte copy bytes unchanged.
        /// </summary>
        public byte m_OriginalKey;
        public byte m_Key;

        private byte[] m_HeadBuf;

        public CByteBuffer( int bufsize , byte key )
        {
            this.m_OriginalKey = key;
            this.m_Key = key;

            this.m_Head = 0;
            this.m_Tail = 0;
            this.m_Size = bufsize;
            this.m_Buffer = new byte[ this.m_Size ];
            this.m_HeadBuf = new byte[ CMsg.LengthSize ];
        }

        /// <summary>
        /// Decodes in place the length bytes just received at m_Tail, then commits them by
        /// advancing m_Tail. Each byte is XORed with the key, and the key is then XORed with the
        /// encoded byte, the same update PushByte uses; e.g. key 0x10 and encoded 0x35 give the
        /// byte 0x25 and the next key 0x25.
        /// </summary>
        public void Decode( int length )
        {
            for ( int i = 0; i < length; i++ )
            {
                byte curByte = this.m_Buffer[ m_Tail + i ];
                this.m_Buffer[ m_Tail + i ] = (byte)( curByte ^ this.m_Key );
                this.m_Key = (byte)( this.m_Key ^ curByte );
            }

            this.m_Tail += length;
        }

        // 加密 + 拷贝
        public int PushByte( byte[] SrcBuffer , int iOffset , int ilength )
        {
            // Takes at most the free space before the end of the array and returns the count
            // taken, e.g. 100 free bytes and a 150-byte request return 100.
            if ( this.m_Tail + ilength > this.m_Buffer.Length )
            {
                ilength = this.m_Buffer.Length - this.m_Tail;
            }

            if ( m_OriginalKey != 0 )
            {
                for ( int i = 0; i < ilength; i++ )
                {
                    this.m_Buffer[ m_Tail + i ] = (byte)( SrcBuffer[ iOffset + i ] ^ m_Key );
                    this.m_Key = (byte)( this.m_Key ^ m_Buffer[ m_Tail + i ] );
                }
            }
            else
            {
                Buffer.BlockCopy( SrcBuffer , iOffset , m_Buffer , m_Tail , ilength );
            }

            this.m_Tail += ilength;
            return ilength;
        }

        /// <summary>
        /// Restoring the original key matters as much as emptying the window, because a stale key
        /// would garble every later byte.
        /// </summary>
        public void Clear()
        {
            this.m_Key = this.m_OriginalKey;

            this.m_Head = 0;
            this.m_Tail = 0;
        }

        /// <summary>
        /// Returns 0 until at least CMsg.LengthSize bytes are pending, otherwise the unsigned value
        /// BitConverter reads at m_Head in the machine's byte order, which the caller uses as the
        /// packet's whole size.
        /// </summary>
        public int GetPacketLength()
        {
            if ( this.m_Tail - this.m_Head < CMsg.LengthSize )
            {
                return 0;
            }

            return (int)BitConverter.ToUInt32( m_Buffer , m_Head );
        }

        /// <summary>
        /// Shifts the pending bytes to index 0 so the next Receive can fill the rest of the array;
        /// e.g. head 4090 and tail 4094 move 4 bytes to 0..3 and set tail to 4.
        /// </summary>
        public void MoveFront()
        {
            int iNew = 0;
            for ( int i = this.m_Head; i < this.m_Tail; i++ )
            {
                this.m_Buffer[ iNew ] = this.m_Buffer[ i ];
                iNew++;
            }
            this.m_Head = 0;
            this.m_Tail = iNew;
        }
    }
    //*********************************************************

    private Socket m_Socket;

    private CMsg m_SendMsg;
    private CMsg m_RecvMsg;
    private CByteBuffer m_SendBuffer;
    private CByteBuffer m_RecvBuffer;

    private Queue m_SendQueue = new Queue();
    private Queue m_RecvQueue = new Queue();

    private ArrayList m_ReadList = new ArrayList();
    private ArrayList m_WriteList = new ArrayList();

    public DisconnectCallBack m_DisCallBack;

    public CNetwork()
    {
        m_SendBuffer = new CByteBuffer( 4096 , 201 );
        m_RecvBuffer = new CByteBuffer( 4096 , 102 );
    }

    /// <summary>
    /// Blocking connect. The SDK manager may supply a different address and the address family to
    /// use, and a non-empty address replaces strIP. Any connect failure returns false; on success
    /// the socket becomes non-blocking with Nagle disabled, which PrepareSend and PrepareRecv rely
    /// on.
    /// </summary>
    public bool Connect( string strIP , int nPort )
    {
        MGUtility.CloseConnected();

        string defaultServerIp = string.Empty;

        AddressFamily defaultProtocolFamily = AddressFamily.InterNetwork;

        GameMain.GetSDKManager().getIPType( strIP , nPort.ToString() , out defaultServerIp , out defaultProtocolFamily );


        if ( !string.IsNullOrEmpty( defaultServerIp ) )
        {
            strIP = defaultServerIp;
        }

        this.m_Socket = new Socket( defaultProtocolFamily , SocketType.Stream , ProtocolType.Tcp );

        try
        {
            this.m_Socket.Blocking = true;
            m_Socket.Connect( strIP , nPort );

        }
        catch
        {
            return false;
        }
        this.m_Socket.Blocking = false;
        this.m_Socket.NoDelay = true;

        return true;
    }

    /// <summary>
    /// Starts a non-blocking connect and returns at once, so true only means the attempt began;
    /// obj, if it is a CMsg, is queued for sending once the connect completes.
    /// </summary>
    public bool Connect( string strIP , int port , object obj )
    {
        this.m_Socket = new Socket( AddressFamily.InterNetwork , SocketType.Stream , ProtocolType.Tcp );
        try
        {
            m_Socket.BeginConnect( strIP , port , ConnectCallback , obj );
            return true;
        }
        catch
        {
            return false;
        }
    }

    /// <summary>
    /// EndConnect throws when the connect failed, and the empty catch then means the pending
    /// message is never queued.
    /// </summary>
    void ConnectCallback( IAsyncResult ar )
    {
        try
        {
            m_Socket.EndConnect( ar );
            CMsg pReturnMsg = ar.AsyncState as CMsg;
            if ( pReturnMsg != null )
            {
                PushMsg( pReturnMsg );
            }
        }
        catch { }
    }

    public bool IsConnect()
    {
        if ( this.m_Socket == null )
        {
            return false;
        }
        return this.m_Socket.Connected;
    }

    public void PushMsg( CMsg msg )
    {
        msg.m_iHead = 0;
        this.m_SendQueue.Push( msg );
    }

    public CMsg PopMsg()
    {
        return this.m_RecvQueue.Pop();
    }

    /// <summary>
    /// Puts a message into the receive queue as if it had arrived, with the read position at 12
    /// like every packet PrepareRecvPacket completes.
    /// </summary>
    public void DebugLocalMessage( CMsg msg )
    {
        msg.m_iHead = 12;
        this.m_RecvQueue.Push( msg );
    }

    /// <summary>
    /// Receives and parses before sending, and does nothing while there is no socket or it reports
    /// not connected.
    /// </summary>
    public void NetworkUpdate()
    {
        if ( IsConnect() )
        {
            PrepareRecv();

            PrepareSend();
        }
    }

    /// <summary>
    /// Copies queued messages into the send buffer until one does not fit, keeping the rest in
    /// m_SendMsg with an advanced m_iHead, then makes one non-blocking Send of all pending bytes.
    /// </summary>
    public void PrepareSend()
    {
        if ( m_SendMsg == null )
        {
            m_SendMsg = m_SendQueue.Pop();
        }

        while ( m_SendMsg != null )
        {
            int length = m_SendMsg.m_iTail - m_SendMsg.m_iHead;
            int MovedLength = m_SendBuffer.PushByte( m_SendMsg.m_Buffer , m_SendMsg.m_iHead , length );

            if ( length == MovedLength )
            {
                m_SendMsg = m_SendQueue.Pop();
            }
            else
            {
                m_SendMsg.m_iHead += MovedLength;
                break;
            }
        }

        if ( m_SendBuffer.m_Tail > m_SendBuffer.m_Head )
        {
            try
            {
                int count = this.m_Socket.Send( this.m_SendBuffer.m_Buffer , this.m_SendBuffer.m_Head , this.m_SendBuffer.m_Tail - this.m_SendBuffer.m_Head , SocketFlags.None );

                // Send may take only part of the bytes; m_Head tracks what went out, and the
                // window rewinds to 0 only when everything is sent.
                if ( count > 0 )
                {
                    this.m_SendBuffer.m_Head += count;
                    if ( this.m_SendBuffer.m_Head == this.m_SendBuffer.m_Tail )
                    {
                        this.m_SendBuffer.m_Head = this.m_SendBuffer.m_Tail = 0;
                    }
                }

            }
            catch ( SocketException ex )
            {
                // WouldBlock only means the socket cannot take data yet; other errors go to
                // m_DisCallBack when one is set.
                if ( ex.SocketErrorCode == SocketError.WouldBlock )
                {
                    return;
                }
                if (m_DisCallBack != null)
                {
                    this.m_DisCallBack();
                }
            }
        }
    }

    /// <summary>
    /// Cuts the decoded bytes into complete messages. m_RecvMsg holds a packet that has only partly
    /// arrived. Each pass either starts a packet from the length prefix at m_Head or adds to the
    /// pending one, and the loop ends when the window is empty or holds only part of a prefix.
    /// </summary>
    public void PrepareRecvPacket()
    {
        while ( true )
        {
            if ( m_RecvMsg == null )
            {
                int len = m_RecvBuffer.GetPacketLength();

                if ( len > 0 )
                {
                    // The message is sized to the whole packet, prefix included, because len bytes
                    // are copied starting at m_Head.
                    m_RecvMsg = new CMsg( len );

                    int iLeft = this.m_RecvBuffer.m_Tail - this.m_RecvBuffer.m_Head;

                    // Example: len 40 with 100 bytes pending completes this packet and loops on to
                    // the next; with only 25 pending, those 25 are stored and the rest waits for
                    // later receives.
                    if ( iLeft >= len )
                    {
                        m_RecvMsg.PushMsgData( m_RecvBuffer , len );
                        m_RecvMsg.m_iHead = 12;
                        m_RecvQueue.Push( m_RecvMsg );
                        m_RecvMsg = null;
                    }
                    else
                    {
                        len = iLeft;
                        m_RecvMsg.PushMsgData( m_RecvBuffer , len );
                    }

                    if ( this.m_RecvBuffer.m_Head == this.m_RecvBuffer.m_Tail )
                    {
                        this.m_RecvBuffer.m_Head = this.m_RecvBuffer.m_Tail = 0;
                        break;
                    }
                }
                else
                {
                    // Fewer bytes than a length prefix remain, so they are kept and slid to the
                    // front to make room for the next Receive.
                    this.m_RecvBuffer.MoveFront();
                    break;
                }
            }
            else
            {
                // Bytes still missing from the pending packet: its capacity minus what it already
                // holds.
                int length = m_RecvMsg.m_Buffer.Length - m_RecvMsg.m_iTail;
                int iLeft = this.m_RecvBuffer.m_Tail - this.m_RecvBuffer.m_Head;

                if ( iLeft >= length )
                {
                    m_RecvMsg.PushMsgData( m_RecvBuffer , length );
                    m_RecvMsg.m_iHead = 12;
                    m_RecvQueue.Push( m_RecvMsg );
                    m_RecvMsg = null;
                }
                else
                {
                    length = iLeft;
                    m_RecvMsg.PushMsgData( m_RecvBuffer , length );
                }

                if ( this.m_RecvBuffer.m_Head == this.m_RecvBuffer.m_Tail )
                {
                    this.m_RecvBuffer.m_Head = this.m_RecvBuffer.m_Tail = 0;
                    break;
                }
            }
        }
    }

    /// <summary>
    /// Polls with a zero timeout so it never waits, receives into the free space after m_Tail,
    /// decodes exactly the bytes received, then parses packets.
    /// </summary>
    public void PrepareRecv()
    {
        try
        {
            if ( m_Socket.Poll( 0 , SelectMode.SelectRead ) )
            {
                int count = this.m_Socket.Receive( this.m_RecvBuffer.m_Buffer , this.m_RecvBuffer.m_Tail , this.m_RecvBuffer.m_Buffer.Length - this.m_RecvBuffer.m_Tail , SocketFlags.None );
                // A readable socket that returns 0 bytes means the peer closed the connection,
                // which is reported through m_DisCallBack.
                if ( count > 0 )
                {
                    this.m_RecvBuffer.Decode( count );
                    PrepareRecvPacket();
                }
                else if ( count == 0 && m_DisCallBack != null )
                {
                    this.m_DisCallBack();
                }
            }
        }
        catch ( SocketException ex )
        {
            if ( ex.SocketErrorCode == SocketError.WouldBlock )
            {
                return;
            }
            if (m_DisCallBack != null)
            {
                this.m_DisCallBack();
            }
        }
    }

    /// <summary>
    /// Drops queued and half-processed messages and resets both windows and keys, so a new
    /// connection starts both key sequences from the beginning.
    /// </summary>
    public void Clean()
    {
        for ( m_SendMsg = m_SendQueue.Pop(); m_SendMsg != null; m_SendMsg = m_SendQueue.Pop() ) { }

        for ( m_RecvMsg = m_RecvQueue.Pop(); m_RecvMsg != null; m_RecvMsg = m_RecvQueue.Pop() ) { }

        m_SendMsg = null;
        m_RecvMsg = null;
        m_RecvBuffer.Clear();
        m_SendBuffer.Clear();

        m_ReadList.Clear();
        m_WriteList.Clear();
    }

    /// <summary>
    /// Shuts down both directions before closing, swallows any error, then forces a full garbage
    /// collection.
    /// </summary>
    public void CloseSocket()
    {
        if (this.m_Socket != null)
        {
            try
            {
                this.m_Socket.Shutdown( SocketShutdown.Both );
                this.m_Socket.Close();
                this.m_Socket = null;
            }
            catch { }
        }

        System.GC.Collect();
    }
}
