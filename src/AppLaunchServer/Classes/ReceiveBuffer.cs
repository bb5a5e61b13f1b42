/*
 * Reassembles one framed message from received chunks: a 1-byte opcode, a 4-byte length in
 * BitConverter byte order, then that many payload bytes. Append is called once per chunk under the
 * lock. It grows the buffer and sets isCompleted once length bytes are stored. It returns any
 * bytes beyond the message so the caller can pass them to the next Append.
 */
using System;



namespace AppLaunchServer.Classes
{
	public class ReceiveBuffer
	{
		#region	Properties

		public byte opcode;
		public uint length;
		public byte[] buffer;
		public bool isCompleted;
		public object _lock;
		private Client _client;
		public Client Client {
			get { return _client; }
			set { _client = value; }
		}
		#endregion


		#region	Constructor

		public ReceiveBuffer(Client client)
		{
			 Client = client;
			 opcode = 0;
			 length = 0;
			 _lock = new object();
		}
		#endregion


		#region	Control buffer

		public byte[] Append(byte[] data)
		{			
			byte[] remaining = null;
			uint dataLength = 0;
			uint append = 0;
			uint position = 0;
			lock(_lock) {
				
				// A new message needs the whole 5-byte header in a single chunk; a shorter chunk
				// is ignored and null is returned. For example, an 8-byte chunk with length 10
				// stores 3 payload bytes.
				if (data.Length >= ((opcode == 0 || isCompleted) ? 5 : 1)) {
					if (isCompleted)
						Reset();
					if (opcode == 0) {
						opcode = data[0];
						dataLength = BitConverter.ToUInt32(data, 1);
						position = 5;
					}
					if (dataLength > 0 && length == 0)
						length = dataLength;
					append = (uint)data.Length - position;
					var total = (uint)(buffer != null ? buffer.Length : 0);
					// Clamps the copy to the bytes still missing. With length 10, 7 bytes already
					// stored and a 6-byte chunk, only 3 are copied and the other 3 are returned as
					// remaining.
					append = (append + total) > length ? (length - total) : append;
					if (buffer == null) {
						buffer = new byte[append];
						
					}
					else {
						var grown = new byte[total + append];
						Buffer.BlockCopy(buffer, 0, grown, 0, (int)total);
						buffer = grown;
					}
					Buffer.BlockCopy(data, (int)position, buffer, (int)total, (int)append);
					if (buffer.Length < length)
						isCompleted = false;
					else {
						isCompleted = true;
						if ((append + position) < data.Length) {
							 remaining = new byte[data.Length - position - append];
							 Buffer.BlockCopy(data, (int)(position + append), remaining, 0, remaining.Length);
						 }
					}
				}
			}
			return remaining;
		}
		public void Reset()
		{
			lock(_lock) {
				buffer = null;
				opcode = 0;
				length = 0;
				isCompleted = false;
			}
		}

		#endregion
	}
}
