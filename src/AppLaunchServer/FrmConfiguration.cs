/*
 * Shows, adds and removes the launchable programs stored through a DbConnector, using a checkbox
 * tile list. On load and after each change, RefreshList reloads every record from the connector
 * and rebuilds the list, tagging each item with its DBApps record so the click and check handlers
 * can map items back to records. Adding scans a chosen folder with IterateFolder and inserts only
 * the new entries. Each change is staged on the connector and then saved by one DBSubmitChanges
 * call, with an error message if saving fails.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using System.IO;
using System.Diagnostics;
using AppLaunchServer.Classes;
using AppLaunchServer.Classes.DB;
using ComponentOwl.BetterListView;

namespace AppLaunchServer
{
    public partial class FrmConfiguration : Form
    {
        private DbConnector _dbConnector;
        private List<DBApps> _listApps = new List<DBApps>();

        public FrmConfiguration(DbConnector dbConnector)
        {
            InitializeComponent();
            // A null connector is allowed; every handler checks it before using it, so the form
            // then shows an empty list and saves nothing.
            _dbConnector = dbConnector;
        }

        private void FrmConfiguration_Load(object sender, EventArgs e)
        {
            if (_dbConnector != null)
            {
                _listApps = _dbConnector.GetDbApps();
            }

            RefreshList();
        }

        /// <summary>
        /// Instanciate a FolderBrowserDialog and add any valid executables to the list
        /// </summary>
        private void bttnAddProgram_Click(object sender, EventArgs e)
        {
            FolderBrowserDialog fd = new FolderBrowserDialog();
            if ((fd.ShowDialog() == DialogResult.OK) && (!string.IsNullOrEmpty(fd.SelectedPath)))
            {
                // The scan runs before the null check on the connector, so with no connector the
                // results are built and then discarded.
                List<DBApps> newApps = IterateFolder(fd.SelectedPath);

                if (_dbConnector != null)
                {
                    // The duplicate check compares against this one snapshot; records inserted in
                    // the loop are not added to it, which is fine because scanned paths are unique
                    // within one scan.
                    List<DBApps> allApps = _dbConnector.GetDbApps();
                    foreach (DBApps app in newApps)
                    {
                        // A found executable is new only if no stored record has both the same
                        // Name and the same Url, so a renamed description for an existing path
                        // still counts as new.
                        DBApps existing = allApps.FirstOrDefault(tmp => tmp.Name == app.Name && tmp.Url == app.Url);
                        if (existing == null)
                        {
                            _dbConnector.DBAppsInsertOrUpdate(app);
                        }
                    }

                    // All inserts from this folder are saved in a single submit.
                    if (!_dbConnector.DBSubmitChanges())
                    {
                        MessageBox.Show(Properties.Resources.ErrorSavingData);
                    }
                    RefreshList();
                }

                // The warning panel is shown after the dialog is confirmed, whether or not
                // anything was inserted.
                panelWarning.Visible = true;
            }
        }

        private void bttnRemoveProgram_Click(object sender, EventArgs e)
        {
            if ((_dbConnector != null) && (MessageBox.Show(Properties.Resources.DeleteAppConfirmation, Properties.Resources.DeleteAppConfirmationTitle, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes))
            {
                foreach (BetterListViewItem item in lstApps.SelectedItems)
                {
                    // Only items whose Tag is exactly DBApps are removed; any other item in the
                    // selection is skipped.
                    if ((item.Tag != null) && (item.Tag.GetType() == typeof(DBApps)))
                    {
                        DBApps app = (DBApps)item.Tag;
                        _dbConnector.DBAppsRemove(app);
                    }
                }

                if (!_dbConnector.DBSubmitChanges())
                {
                    MessageBox.Show(Properties.Resources.ErrorSavingData);
                }
                RefreshList();
                panelWarning.Visible = true;
            }
        }

        private void lstApps_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The remove button is usable only while at least one item is selected.
            bttnRemoveProgram.Enabled = (lstApps.SelectedItems.Count > 0);
        }

        private void lstApps_ItemChecked(object sender, BetterListViewItemCheckedEventArgs eventArgs)
        {
            BetterListViewItem item = eventArgs.Item;
            if ((item != null) && (item.Tag != null) && (item.Tag.GetType() == typeof(DBApps)))
            {
                DBApps app = (DBApps)item.Tag;
                // The tagged record is updated in place, so the list item and the saved record
                // share the new Enabled value.
                app.Enabled = item.Checked;

                if (_dbConnector != null)
                {
                    _dbConnector.DBAppsInsertOrUpdate(app);
                    if (!_dbConnector.DBSubmitChanges())
                    {
                        MessageBox.Show(Properties.Resources.ErrorSavingData);
                    }
                }
            }

            panelWarning.Visible = true;
        }

        /// <summary>
        /// Iterates the folder, as well as sub-folders, searching for .exe executables
        /// </summary>
        /// <param name="folder">The folder to search</param>
        /// <returns>The list of executables found</returns>
        private List<DBApps> IterateFolder(string folder, int nCount = 0)
        {
            List<DBApps> apps = new List<DBApps>();

            // nCount is the depth, so the chosen folder (0) and its direct subfolders (1) are
            // scanned, and deeper folders return an empty list. For example, for X\A\B, X and A
            // are scanned but B is not.
            if ((Directory.Exists(folder)) && (nCount < 2))
            {
                FileInfo[] files = null;
                DirectoryInfo[] directories = null;
                // If reading a folder throws, the entries already added to apps are kept and the
                // rest of that folder is skipped.
                try
                {
                    DirectoryInfo di = new DirectoryInfo(folder);
                    files = di.GetFiles("*.exe");
                    directories = di.GetDirectories();

                    //Set all the files
                    foreach (FileInfo fi in files)
                    {
                        // Matching is case-insensitive, so names such as "Uninstall.exe" or
                        // "Setup_Installer.exe" are left out.
                        if (!fi.Name.ToLower().Contains("unins") && !fi.Name.ToLower().Contains("instal"))
                        {
                            DBApps app = new DBApps();

                            // The default name is the file name with every lowercase ".exe"
                            // removed. For "Game.exe" this gives "Game", and a non-empty
                            // FileDescription replaces it.
                            string name = fi.Name.Replace(".exe", "");
                            try
                            {
                                var info = FileVersionInfo.GetVersionInfo(fi.FullName);
                                if (info != null)
                                {
                                    name = (string.IsNullOrEmpty(info.FileDescription)) ? name : info.FileDescription;
                                }
                            }
                            catch (Exception)
                            {
                            }

                            app.Name = name;
                            app.Url = fi.FullName;
                            // IconFromPath returns null when extraction fails, so the record is
                            // stored without icon bytes.
                            app.Icon = Util.IconFromPath(fi.FullName);
                            app.Enabled = true;
                            apps.Add(app);
                        }
                    }

                    //Set the sub-folders
                    foreach (DirectoryInfo subFolder in directories)
                    {
                        List<DBApps> subApps = IterateFolder(subFolder.FullName, nCount + 1);
                        foreach (DBApps app in subApps)
                        {
                            apps.Add(app);
                        }
                    }
                }
                catch (Exception)
                {
                }
            }

            return apps;
        }

        private void RefreshList()
        {
            // The list is always rebuilt from the connector rather than from _listApps, so it
            // shows exactly what is stored.
            lstApps.Items.Clear();

            if (_dbConnector != null)
            {
                var listApps = _dbConnector.GetDbApps();

                foreach(var app in listApps)
                {
                    // Records with no icon bytes, or with bytes that fail to decode as an image,
                    // get no list item and so cannot be seen, checked or removed here.
                    if(app.Icon != null && app.Icon.Length > 0)
                    {
                        try
                        {
                            using(var ms = new MemoryStream(app.Icon))
                            {
                                Image image = Image.FromStream(ms);
                                if (image != null)
                                {
                                    BetterListViewItem item = new BetterListViewItem(image);
                                    item.SubItems.Add(app.Name);
                                    item.SubItems[0].AlignHorizontal = TextAlignmentHorizontal.Center;
                                    item.Checked = app.Enabled;
                                    // The record is kept in Tag so the remove and check handlers
                                    // can recover it from the item.
                                    item.Tag = app;

                                    lstApps.Items.Add(item);
                                }
                            }
                            
                        }
                        catch(Exception)
                        {
                        }
                    }
                }
            }
        }
    }
}
