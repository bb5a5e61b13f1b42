using System;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Windows.Forms;
using AppLaunchServer.Properties;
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
                Application.DoEvents();
                Thread.Sleep(10);
            }
            Assert.True(condition());
        }

        internal static int FreePort()
        {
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
            form.Controls.Find("txtPort", true)[0].Text = port;
            Click(form, "bttnStart");
            return form;
        }

        [Fact]
        public void StartRefusesAMissingOrBadOrBusyPort()
        {
            TcpListener busy = new TcpListener(IPAddress.Any, FreePort());
            busy.Start();
            string[,] cases = { { "", Resources.ErrorPortNotSpecified }, { "http", Resources.ErrorOpenConnection }, { "70000", Resources.ErrorOpenConnection },
                { ((IPEndPoint)busy.LocalEndpoint).Port.ToString(), Resources.ErrorStartingServer } };
            for (int i = 0; i < cases.GetLength(0); i++)
            {
                using (FrmServer form = StartServer(cases[i, 0]))
                {
                    Assert.Equal(new[] { cases[i, 1] }, Log(form));
                }
            }
            busy.Stop();
        }

        [Fact]
        public void StartedServerAcceptsADeviceUntilStopped()
        {
            int port = FreePort();
            using (FrmServer form = StartServer(port.ToString()))
            using (TcpClient device = new TcpClient("127.0.0.1", port))
            {
                Assert.Equal(new[] { Resources.ServerStarted }, Log(form));
                Thread.Sleep(500);
                Click(form, "bttnStop");
                Assert.Equal(Resources.ServerStopped, Log(form).Last());
                device.ReceiveTimeout = 5000;
                Assert.Equal(0, device.GetStream().Read(new byte[1], 0, 1));
            }
        }
    }
}
