// Stand-in for the Study Server's finder, which can't be had here: only what the program calls.
// It listens on one UDP port of the loopback address for servers announcing their names.
using System;
using System.Collections;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace Roundabout
{
	/// <summary>
	/// Collects the names of the classroom servers that announce themselves while it runs.
	/// </summary>
	public class Finder
	{
		/// <summary>
		/// The UDP port that the servers announce their names to, one name a datagram.
		/// </summary>
		public const int Port = 47113;

		private UdpClient m_Client;
		private Thread m_Listener;
		private ArrayList m_Names = new ArrayList();

		/// <summary>
		/// One server that was heard.
		/// </summary>
		public class LookupItem
		{
			private string m_Name;

			public LookupItem( string a_Name )
			{
				m_Name = a_Name;
			}

			public string Name
			{
				get
				{
					return m_Name;
				}
			}
		}

		/// <summary>
		/// True starts listening in the background; false stops it and frees the port.
		/// </summary>
		public bool Run
		{
			set
			{
				if( value && m_Client == null )
				{
					m_Client = new UdpClient( new IPEndPoint( IPAddress.Loopback, Port ) );
					m_Listener = new Thread( new ParameterizedThreadStart( Listen ) );
					m_Listener.IsBackground = true;
					m_Listener.Start( m_Client );
				}
				else if( !value && m_Client != null )
				{
					m_Client.Close();
					m_Listener.Join();
					m_Client = null;
				}
			}
		}

		/// <summary>
		/// The servers heard so far, each name once.
		/// </summary>
		public LookupItem[] GetServerList()
		{
			lock( m_Names )
			{
				LookupItem[] items = new LookupItem[ m_Names.Count ];
				for( int i = 0; i < m_Names.Count; i++ )
				{
					items[ i ] = new LookupItem( (string)m_Names[ i ] );
				}
				return items;
			}
		}

		/// <summary>
		/// Receives announcements until the client is closed.
		/// </summary>
		private void Listen( object a_Client )
		{
			UdpClient client = (UdpClient)a_Client;
			IPEndPoint sender = null;
			try
			{
				while( true )
				{
					string name = Encoding.UTF8.GetString( client.Receive( ref sender ) );
					lock( m_Names )
					{
						if( !m_Names.Contains( name ) )
							m_Names.Add( name );
					}
				}
			}
			catch( SocketException )
			{
			}
			catch( ObjectDisposedException )
			{
			}
		}
	}
}
