/*
 * Keeps a process-wide table of shared objects keyed by identifier and answers socket requests
 * against it through a single lazily created instance. Registering the first object starts the
 * inherited listener and waits until it is listening. Each incoming message is parsed as a series
 * of length-prefixed Unicode strings: a command, then one argument. The command is run against the
 * table, and the reply is written back as a fixed header followed by an optional payload. Caller
 * threads and the message-processing path share the table, so every access after construction
 * takes a lock on the dictionary itself.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Net.NetworkInformation;
using System.Text;
using System.Threading;

using Norrato.TOFDS.TracerUtils;

namespace Norrato.TOFDS.Interop
{
    public class SharedObjectManager : SocketComms
    {
        /// <summary>
        /// The single instance, created on the first read of Manager while lockManager is held.
        /// </summary>
        protected static SharedObjectManager m_Manager;
        protected static object lockManager = new object();
        /// <summary>
        /// Maps identifiers to registered objects; the dictionary also serves as the lock object
        /// for every access to it.
        /// </summary>
        protected Dictionary<string, SharedObjectInterface> m_localSharedObjects;
        /// <summary>
        /// Serializes the check-and-start of the listener in AddSharedObject, so two concurrent
        /// first registrations cannot both start it.
        /// </summary>
        protected Mutex m_mutAdd;

        /// <summary>
        /// Constructor
        /// </summary>
        protected SharedObjectManager()
            : base( "SharedObjectManager" )
        {
            m_localSharedObjects = new Dictionary<string, SharedObjectInterface>();
            m_mutAdd = new Mutex();
        }

        /// <summary>
        /// Gets the singleton instance of the SharedObjectManager.
        /// </summary>
        /// <remarks>
        /// Will instantiate the manager the first time it is accessed.
        /// </remarks>
        public static SharedObjectManager Manager
        {
            get
            {
                try
                {
                    // The null check and the construction happen under one lock, so concurrent
                    // first callers all receive the same instance.
                    System.Threading.Monitor.Enter( lockManager );

                    if ( m_Manager == null )
                    {
                        Tracer.Info( "Create shared object manager" );
                        m_Manager = new SharedObjectManager();
                    }
                }
                finally
                {
                    System.Threading.Monitor.Exit( lockManager );
                }

                return m_Manager;
            }
        }

        /// <summary>
        /// Processes the incoming message from the connected client 
        /// </summary>
        /// <param name="message"> messages sent by connected client </param>
        protected override void ProcessMessage( byte[] message )
        {
            byte[] response = null;

            uint status = 0;

            int offset = 0;

            String sCommand;

            // A bad command string answers with status 1, while a bad argument or a failed lookup
            // later answers with 0xffffffff.
            if ( !TryReadString( message, ref offset, out sCommand ) )
            {
                status = 1;
                response = Encoding.Unicode.GetBytes( "Malformed message" );
            }
            else if ( String.Compare( sCommand, "AddListener", true ) == 0 )
            {
                String sIdentifier;

                if ( !TryReadString( message, ref offset, out sIdentifier ) )
                {
                    status = 0xffffffff;
                    response = Encoding.Unicode.GetBytes( "Malformed message" );
                }
                else
                {
                    try
                    {
                        lock ( m_localSharedObjects )
                        if ( !m_localSharedObjects.ContainsKey( sIdentifier ) )
                        {
                            status = 0xffffffff;
                            response = Encoding.Unicode.GetBytes( "Shared object " + sIdentifier + " doesn't exist" );
                        }
                        else
                        {
                            // The string returned by the object is sent back as the Unicode
                            // payload with status 0.
                            String ep = m_localSharedObjects[ sIdentifier ].AddNewConnection( sIdentifier );
                            response = Encoding.Unicode.GetBytes( ep );
                        }
                    }
                    catch ( Exception ex )
                    {
                        status = 0xffffffff;
                        response = Encoding.Unicode.GetBytes( ex.Message );
                    }
                }
            }
            else if ( String.Compare( sCommand, "RemoveListener", true ) == 0 )
            {
                String sListener;

                if ( !TryReadString( message, ref offset, out sListener ) )
                {
                    status = 0xffffffff;
                    response = Encoding.Unicode.GetBytes( "Malformed message" );
                }
                else
                {
                    Tracer.Info( "Listener IP " + sListener );

                    try
                    {
                        // The default reply is a 4-byte integer 0. It becomes 1 at the first
                        // object whose RemoveConnection returns true, and the break stops the
                        // search there, so at most one object drops the listener.
                        response = BitConverter.GetBytes( 0 );

                        lock ( m_localSharedObjects )
                        foreach ( SharedObjectInterface obj in m_localSharedObjects.Values )
                        {
                            if ( obj.RemoveConnection( sListener ) )
                            {
                                response = BitConverter.GetBytes( 1 );
                                break;
                            }
                        }
                    }
                    catch ( Exception ex )
                    {
                        status = 0xffffffff;
                        response = Encoding.Unicode.GetBytes( ex.Message );
                    }
                }
            }
            else
            {
                // Unknown commands still receive a full reply frame, with status 1 and a text
                // payload.
                status = 1;
                response = Encoding.Unicode.GetBytes( "Unsupported command" );
            }

            // Send the response packet            
            byte[] version = Encoding.UTF8.GetBytes( "TOFDS_01" );
             
            // Reply frame: the 8 UTF-8 bytes of the version tag, a uint length, a uint status, a
            // uint payload size, then the payload. Integers are in machine byte order because
            // BitConverter is used.
            WriteSocket( version, 0 );

            // The length counts the status and size fields (4 bytes each) plus the payload. For
            // example, a RemoveListener reply has a 4-byte payload, so the length is 12, the size
            // is 4 and the status is 0.
            byte[] len = BitConverter.GetBytes( ( uint )( response.Length + 8 ) );

            WriteSocket( len, 0 );

            byte[] code = BitConverter.GetBytes( status );

            WriteSocket( code, 0 );

            byte[] size = BitConverter.GetBytes( ( uint )response.Length );

            WriteSocket( size, 0 );

            // An empty payload, such as an empty endpoint string, is left out, and the frame ends
            // after the size field.
            if ( response.Length > 0 )
            {
                WriteSocket( response, 0 );
            }
        }

        /// <summary>
        /// Reads a length-prefixed Unicode string from the message at the given offset
        /// </summary>
        private static bool TryReadString( byte[] message, ref int offset, out String value )
        {
            value = null;

            // At least 4 bytes must remain for the Int32 length prefix.
            if ( message == null || offset < 0 || message.Length - offset < 4 )
                return false;

            // The prefix counts bytes, not characters. For example, "AddListener" is 11 UTF-16
            // characters, so the prefix is 22 and offset advances by 26.
            int numBytes = BitConverter.ToInt32( message, offset );

            // A negative length, or one running past the end of the buffer, fails the read instead
            // of throwing.
            if ( numBytes < 0 || numBytes > message.Length - offset - 4 )
                return false;

            // Offset advances only on success, so the caller can read the next string from where
            // this one ended.
            value = Encoding.Unicode.GetString( message, offset + 4, numBytes );
            offset += 4 + numBytes;
            return true;
        }

        #region Configuration

        /// <summary>
        /// Get configured endpoint for listening
        /// </summary>
        /// <returns></returns>
        protected override IPEndPoint ServerEndPoint()
        {
            // This is the fallback endpoint, returned when the application key or the SharedObject
            // subkey is absent.
            IPEndPoint ep = new IPEndPoint( IPAddress.Parse( Preferences.LocalIP ), 6587 );

            Microsoft.Win32.RegistryKey tofdsKey = null;
            Microsoft.Win32.RegistryKey subKey = null;

            try
            {
                tofdsKey = Preferences.AppRegistryKey;

                if ( tofdsKey != null )
                {
                    subKey = tofdsKey.OpenSubKey( "SharedObject" );
                    if ( subKey != null )
                    {
                        String sIP = Preferences.LocalIP;
                        Object oValue = subKey.GetValue( "ConnectionInterfaceIP" );
                        // Only non-empty string-typed values override the address, so values of
                        // any other registry type are ignored.
                        if ( oValue != null && oValue is String && !String.IsNullOrEmpty( oValue.ToString() ) )
                        {
                            sIP = oValue.ToString();
                        }

                        int iPort = 6587;
                        oValue = subKey.GetValue( "ConnectionInterfacePort" );
                        if ( oValue != null && oValue is String && !String.IsNullOrEmpty( oValue.ToString() ) )
                        {
                            int iValue = 0;
                            // Port text that cannot be parsed falls back to 6587.
                            if ( Int32.TryParse( oValue.ToString(), out iValue ) )
                                iPort = iValue;
                            else
                                iPort = 6587;
                        }

                        // IPAddress.Parse throws on an invalid address. The exception leaves this
                        // method after the finally block has closed both keys.
                        ep = new IPEndPoint( IPAddress.Parse( sIP ), iPort );
                    }
                }
            }
            finally
            {
                // Both keys are released here whether or not reading them succeeded.
                if ( subKey != null )
                {
                    subKey.Close();
                    subKey.Dispose();
                }

                if ( tofdsKey != null )
                {
                    tofdsKey.Close();
                    tofdsKey.Dispose();
                }
            }

            return ep;
        }
        #endregion

        #region External Interface

        /// <summary>
        /// Adds a shared object to the the manager.  
        /// </summary>
        /// <remarks>
        /// Adding an object will start the connection thread if it has not yet been started.
        /// </remarks>
        public void AddSharedObject( string sIdentifier, SharedObjectInterface obj )
        {
            try
            {
                // m_evtReady.WaitOne(0) checks the ready event without blocking. The listener is
                // started and awaited only while that event is unset.
                m_mutAdd.WaitOne();

                // Check the manual event, non-blocking             
                if ( !m_evtReady.WaitOne( 0 ) )
                {
                    Tracer.Info( "Start SOM listener thread" );

                    // Start the listening tread
                    StartListening();

                    // Wait for listening thread to start
                    BlockUntilListening();
                }
            }
            finally
            {
                m_mutAdd.ReleaseMutex();
            }

            // An object is stored only after the listener is ready. Registering an existing
            // identifier replaces the previous object rather than throwing.
            lock ( m_localSharedObjects )
            if ( !m_localSharedObjects.ContainsKey( sIdentifier ) )
            {
                m_localSharedObjects.Add( sIdentifier, obj );
            }
            else
            {
                m_localSharedObjects[ sIdentifier ] = obj;
            }
        }

        /// <summary>
        /// Gets the shared object from manager get connections etc ...
        /// </summary>
        public SharedObjectInterface GetSharedObject( string sIdentifier )
        {
            // Returns null when no object is registered under the identifier.
            SharedObjectInterface obj = null;

            lock ( m_localSharedObjects )
            m_localSharedObjects.TryGetValue( sIdentifier, out obj );

            return obj;
        }

        #endregion
    }
}
