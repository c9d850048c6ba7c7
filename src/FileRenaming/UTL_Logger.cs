using System.Windows.Forms;
using System.Collections;

namespace FileRenaming
{
	/// <summary>
	/// Singleton for applications output messages logging
	/// </summary>
	public class UTL_Logger
	{
		/// <summary>
		/// nReference counts Instance calls not yet matched by Release. Neither the count nor the
		/// instance is synchronised.
		/// </summary>
		public static UTL_Logger s_pUTL_Logger = null;
		public static int nReference = 0;
		
		/// <summary>
		/// Singleton Acess to the UTL_Logger object
		/// </summary>
		public static UTL_Logger Instance()
		{
			nReference++;
			if( s_pUTL_Logger == null )
			{
				s_pUTL_Logger = new UTL_Logger();
			}
			return s_pUTL_Logger;
		}

		public static void Release()
		{
			nReference--;
			// At zero the instance and its TextBox are dropped. A later Instance builds a fresh
			// logger with no TextBox, so AddMessage reaches the log box only while another holder
			// keeps its reference unreleased.
			if( nReference <= 0 )
			{
				s_pUTL_Logger = null;
			}
		}

		public static bool AddMessage( string a_szMessage )
		{
			UTL_Logger pLogger = UTL_Logger.Instance();
			pLogger.AppendMessage( a_szMessage );
			Release();
			return true;
		}
    
		/// <summary>
		/// Append a message and sends it to the associated text bloc
		/// </summary>
		public void AppendMessage( string a_szMessage )
		{
			// A call from another thread, such as ImageHelper's on a worker thread, is handed to
			// the thread that owns the TextBox. SetLogingChannel must have been called first.
			if( m_Texbox.InvokeRequired )
			{
				m_Texbox.Invoke( new System.Action<string>( AppendMessage ), a_szMessage );
				return;
			}
			m_Texbox.AppendText( a_szMessage );
			m_Queue.Enqueue( a_szMessage );
		}
    
		/// <summary>
		/// Set the TextBox window associated with the message logging
		/// </summary>
		public void SetLogingChannel( TextBox a_TextBox)
		{
			m_Texbox = a_TextBox;
		}

		~UTL_Logger()
		{
			m_Queue.Clear();
			m_Queue = null;
		}
    
		private UTL_Logger() 
		{
			m_Queue = new Queue();
		}

		private TextBox m_Texbox;
		private Queue m_Queue;
	}
}
