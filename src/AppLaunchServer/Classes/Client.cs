using System;
using System.Net.Sockets;
using AppLaunchServer.Classes.DB;

namespace AppLaunchServer.Classes
{
	/// <summary>
	/// The connection of one device
	/// </summary>
	public class Client
	{
		#region	Members

		private TcpClient _tcpClient;
		private DbConnector _dbConnector;

		#endregion


		#region	Constructor

		public Client(TcpClient tcpClient, DbConnector dbConnector)
		{
			_tcpClient = tcpClient;
			_dbConnector = dbConnector;
		}
		#endregion


		#region	Connection

		public void Close()
		{
			_tcpClient.Close();
		}

		#endregion
	}
}
