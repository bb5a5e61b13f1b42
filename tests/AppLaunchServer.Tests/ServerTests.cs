/*
 * Drives a real FrmServer window and talks to it over loopback TCP as a device would. Each message
 * is framed as an opcode byte, a UInt32 length and the data. The helpers pump the window's
 * messages, pick a free port, and read replies exactly. They also send several requests in one
 * write, so the server must split them. The tests cover port checks, the program list, launching,
 * Bonjour discovery, and ReceiveBuffer's framing on its own.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Windows.Forms;
using AppLaunchServer.Classes;
using AppLaunchServer.Classes.DB;
using AppLaunchServer.Properties;
using Makaretu.Dns;
using Xunit;

namespace AppLaunchServer.Tests
{
    public class ServerTests
    {
        /// <summary>
        /// Runs the window's messages until the condition holds, ten seconds at most
        /// </summary>
        internal static void WaitFor(Func<bool> condition)
        {
            DateTime until = DateTime.Now.AddSeconds(10);
            while (!condition() && DateTime.Now < until)
            {
                // DoEvents runs the UI work queued by Log's Invoke on this thread, which is also
                // the form's UI thread.
                Application.DoEvents();
                Thread.Sleep(10);
            }
            // The condition is asserted once more, so a timeout fails the test instead of passing
            // silently.
            Assert.True(condition());
        }

        internal static int FreePort()
        {
            // Port 0 lets the system choose a port; the listener is stopped so the server can then
            // bind that port.
            TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }

        internal static string[] Log(FrmServer form)
        {
            return ((ListBox)form.Controls.Find("lstLog", true)[0]).Items.Cast<string>().ToArray();
        }

        internal static void Click(FrmServer form, string button)
        {
            ((Button)form.Controls.Find(button, true)[0]).PerformClick();
        }

        internal static FrmServer StartServer(string port)
        {
            FrmServer form = new FrmServer();
            form.Show();
            // The text is set before the click because the start handler reads it. PerformClick
            // runs that handler synchronously.
            form.Controls.Find("txtPort", true)[0].Text = port;
            Click(form, "bttnStart");
            return form;
        }

        internal static byte[] ReadExactly(NetworkStream stream, int count)
        {
            byte[] data = new byte[count];
            for (int read = 0; read < count; )
            {
                // Read can return fewer bytes than asked for, so this loops until count bytes have
                // arrived.
                int chunk = stream.Read(data, read, count - read);
                // A zero read means the server closed the connection; asserting here stops the
                // loop from spinning forever.
                Assert.NotEqual(0, chunk);
                read += chunk;
            }
            return data;
        }

        /// <summary>
        /// Sends the requests in one write and returns the data of each reply, after checking its opcode
        /// </summary>
        internal static byte[][] Ask(TcpClient device, byte opcode, params byte[][] requests)
        {
            NetworkStream stream = device.GetStream();
            // The timeout turns a missing reply into a failed read instead of a hang.
            device.ReceiveTimeout = 5000;
            // All requests go out as one buffer, so the server's reads can hold several messages
            // that it must separate.
            byte[] all = requests.Select(data => Util.SetMessageData(opcode, data)).Aggregate((first, second) => Util.AppendData(first, second));
            stream.Write(all, 0, all.Length);
            return requests.Select(request =>
            {
                byte[] header = ReadExactly(stream, 5);
                Assert.Equal(opcode, header[0]);
                // The header holds the opcode at byte 0 and the little-endian data length in bytes
                // 1 to 4.
                return ReadExactly(stream, (int)BitConverter.ToUInt32(header, 1));
            }).ToArray();
        }

        [Fact]
        public void StartRefusesAMissingOrBadOrBusyPort()
        {
            // A listener held open on this port makes the server's own Start fail.
            TcpListener busy = new TcpListener(IPAddress.Any, FreePort());
            busy.Start();
            // "70000" is a number but exceeds 65535, so it fails like "http". The busy port passes
            // the parse but fails when the listener starts.
            string[,] cases = { { "", Resources.ErrorPortNotSpecified }, { "http", Resources.ErrorOpenConnection }, { "70000", Resources.ErrorOpenConnection },
                { ((IPEndPoint)busy.LocalEndpoint).Port.ToString(), Resources.ErrorStartingServer } };
            for (int i = 0; i < cases.GetLength(0); i++)
            {
                using (FrmServer form = StartServer(cases[i, 0]))
                {
                    // Each case expects exactly one line, which shows that no server start or
                    // Bonjour line follows the error.
                    Assert.Equal(new[] { cases[i, 1] }, Log(form));
                }
            }
            busy.Stop();
        }

        [Fact]
        public void DeviceGetsTheEnabledProgramsUntilStopped()
        {
            // Ids 1 and 3 are expected below, so the store is assumed to number programs 1, 2, 3
            // in the order they are saved.
            ConfigurationTests.SaveApps(new DBApps { Name = "Écrire", Url = "/a.exe", Icon = ConfigurationTests.Png, Enabled = true },
                new DBApps { Name = "Off", Url = "/b.exe", Enabled = false }, new DBApps { Name = "C", Url = "/c.exe", Enabled = true });
            int port = FreePort();
            using (FrmServer form = StartServer(port.ToString()))
            using (TcpClient device = new TcpClient("127.0.0.1", port))
            {
                // A single line shows that advertising also succeeded.
                Assert.Equal(new[] { Resources.ServerStarted }, Log(form));
                // One list request carries a byte and one carries none; identical replies show
                // that the list ignores request data.
                byte[][] replies = Ask(device, Client.kOpcodeList, new byte[] { 0 }, new byte[0]);
                Assert.Equal(replies[0], replies[1]);

                BinaryReader reader = new BinaryReader(new MemoryStream(replies[0]));
                // The count is 2, because the disabled "Off" is left out.
                Assert.Equal(2, reader.ReadInt32());
                Assert.Equal(1, reader.ReadInt32());
                // In UTF-8, "Écrire" is 6 characters but 7 bytes, because É takes two; the length
                // prefix counts bytes.
                Assert.Equal("Écrire", System.Text.Encoding.UTF8.GetString(reader.ReadBytes(reader.ReadInt32())));
                Assert.Equal(ConfigurationTests.Png, reader.ReadBytes(reader.ReadInt32()));
                Assert.Equal(3, reader.ReadInt32());
                Assert.Equal("C", System.Text.Encoding.UTF8.GetString(reader.ReadBytes(reader.ReadInt32())));
                // C has no icon, so its length is 0 and no icon bytes follow.
                Assert.Equal(0, reader.ReadInt32());

                Click(form, "bttnStop");
                Assert.Equal(Resources.ServerStopped, Log(form).Last());
                // A read of 0 bytes shows that stopping closed this device's connection.
                Assert.Equal(0, device.GetStream().Read(new byte[1], 0, 1));
            }
        }

        [Fact]
        public void DeviceLaunchesOnlyAnEnabledProgram()
        {
            string program = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            // The script creates a marker file beside itself when it runs, so launching it can be
            // observed; it needs a Unix shell.
            File.WriteAllText(program, "#!/bin/sh\ntouch \"$0.ran\"\n");
            Process.Start("chmod", "+x " + program).WaitForExit();
            // Both entries point to the same script, so only the Enabled flag tells them apart:
            // "On" gets id 1 and "Off" gets id 2.
            ConfigurationTests.SaveApps(new DBApps { Name = "On", Url = program, Enabled = true }, new DBApps { Name = "Off", Url = program, Enabled = false });
            int port = FreePort();
            using (FrmServer form = StartServer(port.ToString()))
            using (TcpClient device = new TcpClient("127.0.0.1", port))
            {
                // Id 2 is disabled and id 7 does not exist, so both give 0; only id 1 gives 1.
                // Replies come back in request order.
                byte[][] replies = Ask(device, Client.kOpcodeLaunch, BitConverter.GetBytes(2), BitConverter.GetBytes(7), BitConverter.GetBytes(1));
                Assert.Equal(new[] { new byte[] { 0 }, new byte[] { 0 }, new byte[] { 1 } }, replies);
                // Process.Start does not wait for the script, so the test polls for the marker.
                WaitFor(() => File.Exists(program + ".ran"));
            }
            File.Delete(program);
            File.Delete(program + ".ran");
        }

        [Fact]
        public void StartedServerIsFoundByBonjour()
        {
            int port = FreePort();
            using (FrmServer form = StartServer(port.ToString()))
            using (ServiceDiscovery query = new ServiceDiscovery())
            {
                int found = 0;
                query.ServiceInstanceDiscovered += (sender, e) =>
                {
                    // The SRV record may be in either the answers or the additional records, so
                    // both are searched.
                    SRVRecord service = e.Message.Answers.Concat(e.Message.AdditionalRecords).OfType<SRVRecord>().FirstOrDefault();
                    // A message without an SRV record leaves the earlier value in place.
                    found = (service != null) ? service.Port : found;
                };
                query.QueryServiceInstances("_applaunch._tcp");
                // Waiting for this exact port skips any other server of the same type on the
                // network.
                WaitFor(() => found == port);
                Assert.Equal(new[] { Resources.ServerStarted }, Log(form));
            }
        }

        [Fact]
        public void ReceiveBufferJoinsASplitMessageAndSeparatesTwoInOneRead()
        {
            // With the 5-byte header, the first message is 13 bytes and the second is 6.
            byte[] first = Util.SetMessageData(Client.kOpcodeLaunch, new byte[] { 1, 2, 3, 4, 5, 6, 7, 8 });
            byte[] second = Util.SetMessageData(Client.kOpcodeList, new byte[] { 9 });
            // Append and the fields read here work without a Client, so null is passed.
            ReceiveBuffer buffer = new ReceiveBuffer(null);

            // Seven bytes are the header plus 2 data bytes, so the message is incomplete and
            // nothing is returned.
            Assert.Null(buffer.Append(first.Take(7).ToArray()));
            // After 10 of 13 bytes, the message is still 3 bytes short.
            Assert.Null(buffer.Append(first.Skip(7).Take(3).ToArray()));
            Assert.False(buffer.isCompleted);
            // The last 3 bytes complete the first message, and the 6 bytes past them are returned
            // whole, equal to the second message.
            Assert.Equal(second, buffer.Append(first.Skip(10).Concat(second).ToArray()));
            Assert.True(buffer.isCompleted);
            Assert.Equal(new byte[] { 1, 2, 3, 4, 5, 6, 7, 8 }, buffer.buffer);

            // Appended to a completed buffer without Reset, these bytes form a new message, as the
            // assertions below show.
            Assert.Null(buffer.Append(second));
            Assert.Equal(Client.kOpcodeList, buffer.opcode);
            Assert.Equal(new byte[] { 9 }, buffer.buffer);
        }
    }
}
