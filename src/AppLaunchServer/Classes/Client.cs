using System;
using System.Diagnostics;
using System.Linq;
using System.Net.Sockets;
using System.Threading;
using AppLaunchServer.Classes.DB;

namespace AppLaunchServer.Classes
{
	/// <summary>
	/// The connection of one device: answers its requests for the list of programs and to launch one
	/// </summary>
	public class Client
	{
		#region	Constants

		public const byte kOpcodeList = 1;
		public const byte kOpcodeLaunch = 2;
		private const int kReadSize = 4096;

		#endregion


		#region	Members

		private TcpClient _tcpClient;
		private DbConnector _dbConnector;
		private FrmServer _server;
		private NetworkStream _stream;
		private ReceiveBuffer _receiveBuffer;
		private bool _closed;

		#endregion


		#region	Constructor

		public Client(TcpClient tcpClient, DbConnector dbConnector, FrmServer server)
		{
			_tcpClient = tcpClient;
			_dbConnector = dbConnector;
			_server = server;
			// The buffer keeps a reference to this client.
			_receiveBuffer = new ReceiveBuffer(this);

			// A background thread does not keep the process alive once the form has closed.
			Thread thread = new Thread(Read);
			thread.IsBackground = true;
			thread.Start();
		}
		#endregion


		#region	Connection

		public void Close()
		{
			// Set before closing the socket, so the read thread's failure on the closed stream is
			// not logged as an error.
			_closed = true;
			_tcpClient.Close();
		}

		/// <summary>
		/// Reads the device's messages until it leaves or the connection is closed
		/// </summary>
		private void Read()
		{
			try {
				_stream = _tcpClient.GetStream();
			}
			catch (Exception) {
				_server.Log(Properties.Resources.ErrorGetNetworkStream);
				Close();
				return;
			}

			try {
				byte[] data = new byte[kReadSize];
				int read;
				// Read gives 0 once the device has closed its end, which ends the loop.
				while ((read = _stream.Read(data, 0, data.Length)) > 0) {
					byte[] remaining = new byte[read];
					Buffer.BlockCopy(data, 0, remaining, 0, read);
					// Append returns the bytes after a completed message, so one read that holds
					// several messages handles each of them.
					while (remaining != null) {
						remaining = _receiveBuffer.Append(remaining);
						if (_receiveBuffer.isCompleted) {
							HandleMessage(_receiveBuffer.opcode, _receiveBuffer.buffer);
							_receiveBuffer.Reset();
						}
					}
				}
			}
			catch (Exception) {
				if (!_closed)
					_server.Log(Properties.Resources.ErrorReadNetworkStream);
			}
			Close();
		}

		#endregion


		#region	Messages

		private void HandleMessage(byte opcode, byte[] data)
		{
			byte[] reply = null;
			// An unknown opcode gets no reply.
			if (opcode == kOpcodeList)
				reply = Util.SetMessageData(kOpcodeList, ListApps());
			else if (opcode == kOpcodeLaunch)
				reply = Util.SetMessageData(kOpcodeLaunch, new byte[] { LaunchApp(data) });

			if (reply != null)
				_stream.Write(reply, 0, reply.Length);
		}

		/// <summary>
		/// Int32 count, then for each enabled program: Int32 id, Int32 length + UTF-8 name, Int32 length + PNG icon
		/// </summary>
		private byte[] ListApps()
		{
			var apps = _dbConnector.GetDbApps().Where(app => app.Enabled).ToList();
			byte[] data = BitConverter.GetBytes(apps.Count);
			foreach (DBApps app in apps) {
				byte[] name = Util.StringToByte(app.Name);
				// A missing icon is sent with length 0.
				byte[] icon = app.Icon ?? new byte[0];
				data = Util.AppendData(data, BitConverter.GetBytes(app.Id));
				data = Util.AppendData(data, BitConverter.GetBytes(name.Length));
				data = Util.AppendData(data, name);
				data = Util.AppendData(data, BitConverter.GetBytes(icon.Length));
				data = Util.AppendData(data, icon);
			}
			return data;
		}

		/// <summary>
		/// Starts the enabled program whose Int32 id the data holds
		/// </summary>
		/// <returns>1 when it was started, else 0</returns>
		private byte LaunchApp(byte[] data)
		{
			try {
				// Data shorter than 4 bytes throws and is answered with 0, like any other failure.
				int id = BitConverter.ToInt32(data, 0);
				// Only an id from the database is launched, and only if it is enabled.
				DBApps app = _dbConnector.GetDbApps().FirstOrDefault(tmp => tmp.Id == id && tmp.Enabled);
				if (app != null) {
					Process.Start(app.Url);
					return 1;
				}
			}
			catch (Exception) {
			}
			return 0;
		}

		#endregion
	}
}
