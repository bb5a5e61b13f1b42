using System;
using System.Windows.Forms;



namespace AppLaunchServer
{
	static class Program
	{
		/// <summary>
		/// Point d'entrée principal de l'application.
		/// </summary>
		[STAThread]
		static void Main()
		{
			 // Déclaration du mutex et initialisation dans le thread principal
			 bool noexisteix;
			 // The mutex is created already owned. The flag is false when another instance holds
			 // the name, so that launch only shows a message.
			 System.Threading.Mutex instanceMutex = new System.Threading.Mutex(true, "AppLaunchServer", out noexisteix);

			 // Si el Mutex es false provoquem allò
			 if (!noexisteix) {
				 MessageBox.Show(Properties.Resources.ServerAlreadyRunning);
			 } else {
				  Application.EnableVisualStyles();
				  Application.SetCompatibleTextRenderingDefault(false);
				  Application.Run(new FrmServer());

				  // Keeps the mutex reachable until the form closes, so it stays held for the
				  // whole run.
				  GC.KeepAlive(instanceMutex);
			  }
			
		
		}
	}
	
	
}
