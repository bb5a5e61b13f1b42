/*
 * Runs the launch server behind a window. The start button checks the port, listens on every
 * interface, and accepts connections one at a time in a callback chain. Each connection becomes a
 * Client that shares this form's single DbConnector and is kept in a list guarded by a lock,
 * because the accept callback and the UI thread both touch it. The server is also advertised over
 * multicast DNS. Stopping, whether from the button or when the window closes, stops the listener,
 * withdraws the advertisement and closes every client.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Windows.Forms;
using AppLaunchServer.Classes;
using AppLaunchServer.Classes.DB;
using Makaretu.Dns;

namespace AppLaunchServer
{
    public partial class FrmServer : Form
    {
        /// <summary>
        /// This is the service type that ServerTests queries when it looks for the server.
        /// </summary>
        private const string kServiceType = "_applaunch._tcp";

        /// <summary>
        /// The same instance is given to each Client and to the configuration dialog.
        /// </summary>
        private DbConnector _dbConnector = new DbConnector();
        private TcpListener _listener;
        private List<Client> _clients = new List<Client>();
        private ServiceDiscovery _serviceDiscovery;

        public FrmServer()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Adds a message to the log; messages from other threads go through Invoke
        /// </summary>
        public void Log(string message)
        {
            // Client reader threads log through here, so their messages are marshalled onto the UI
            // thread that owns the list box.
            if (InvokeRequired)
            {
                Invoke(new Action<string>(Log), message);
            }
            else
            {
                lstLog.Items.Add(message);
            }
        }

        private void bttnStart_Click(object sender, EventArgs e)
        {
            ushort port;
            // An empty field gets its own message, separate from one that holds text which cannot
            // be parsed.
            if (string.IsNullOrEmpty(txtPort.Text))
            {
                Log(Properties.Resources.ErrorPortNotSpecified);
            }
            else if (!ushort.TryParse(txtPort.Text, out port) || (port == 0))
            {
                Log(Properties.Resources.ErrorOpenConnection);
            }
            else
            {
                try
                {
                    _listener = new TcpListener(IPAddress.Any, port);
                    _listener.Start();
                }
                catch (Exception)
                {
                    // A port already in use makes Start throw. Setting the field to null makes
                    // StopServer treat the server as never started, and returning here skips the
                    // advertisement, so only one error line is logged.
                    _listener = null;
                    Log(Properties.Resources.ErrorStartingServer);
                    return;
                }

                // The listener is passed as the callback state, so AcceptClient keeps using this
                // instance even after StopServer sets the field to null.
                _listener.BeginAcceptTcpClient(AcceptClient, _listener);
                bttnStart.Enabled = false;
                bttnStop.Enabled = true;
                Log(Properties.Resources.ServerStarted);

                try
                {
                    _serviceDiscovery = new ServiceDiscovery();
                    _serviceDiscovery.Advertise(new ServiceProfile(Environment.MachineName, kServiceType, port));
                }
                catch (Exception)
                {
                    // If advertising fails, only a log line is written; the server keeps
                    // listening.
                    Log(Properties.Resources.ErrorBonjourNotAvailable);
                }
            }
        }

        private void AcceptClient(IAsyncResult result)
        {
            // This runs on a thread-pool thread, not the UI thread.
            TcpListener listener = (TcpListener)result.AsyncState;
            try
            {
                // After the listener is stopped, EndAcceptTcpClient throws. The catch below then
                // ends the chain, because no new accept is begun.
                Client client = new Client(listener.EndAcceptTcpClient(result), _dbConnector, this);
                lock (_clients)
                {
                    _clients.Add(client);
                }
                // The next accept is begun only after this one has succeeded, so only one accept
                // is ever pending.
                listener.BeginAcceptTcpClient(AcceptClient, listener);
            }
            catch (Exception)
            {
                // The listener was stopped
            }
        }

        /// <summary>
        /// Both the stop button and window closing call this; when the server was never started, it
        /// does nothing.
        /// </summary>
        private void StopServer()
        {
            if (_listener != null)
            {
                try
                {
                    // The listener is stopped first, so the pending accept fails instead of adding
                    // a client while the list is being closed.
                    _listener.Stop();
                    if (_serviceDiscovery != null)
                    {
                        _serviceDiscovery.Unadvertise();
                        _serviceDiscovery.Dispose();
                        _serviceDiscovery = null;
                    }
                    lock (_clients)
                    {
                        foreach (Client client in _clients)
                        {
                            // Client.Close sets its closed flag before closing the socket, so its
                            // reader thread ends without logging a read error.
                            client.Close();
                        }
                        _clients.Clear();
                    }
                    Log(Properties.Resources.ServerStopped);
                }
                catch (Exception)
                {
                    Log(Properties.Resources.ErrorStoppingServer);
                }

                // These lines run even after a failure, so the server can be started again.
                _listener = null;
                bttnStart.Enabled = true;
                bttnStop.Enabled = false;
            }
        }

        private void bttnStop_Click(object sender, EventArgs e)
        {
            StopServer();
        }

        private void bttnConfiguration_Click(object sender, EventArgs e)
        {
            // The dialog edits the same DbConnector that running clients read.
            using (FrmConfiguration frmConfiguration = new FrmConfiguration(_dbConnector))
            {
                frmConfiguration.ShowDialog(this);
            }
        }

        private void FrmServer_FormClosing(object sender, FormClosingEventArgs e)
        {
            StopServer();
        }
    }
}
