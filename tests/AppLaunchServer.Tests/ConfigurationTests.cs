/*
 * Tests the program store that DbConnector keeps in Data/AppLaunchData.xml, and the configuration
 * window built on it. Each test rewrites the file through SaveApps, and parallel runs are disabled
 * because every test shares that one file. The store tests cover saving and reloading, giving a
 * new program its own id, and reporting a failed write. The last test calls the form's private
 * folder search through reflection.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using AppLaunchServer.Classes.DB;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace AppLaunchServer.Tests
{
    public class ConfigurationTests
    {
        static ConfigurationTests()
        {
            // DbConnector appends its paths to BaseDirectory, which ends with a separator in the program
            // but not in the AppDomain that xunit makes under Mono
            AppDomainSetup setup = (AppDomainSetup)typeof(AppDomain).GetProperty("SetupInformationNoCopy", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(AppDomain.CurrentDomain);
            // The separator is added only when it is missing, so running this constructor again
            // cannot double it.
            if (!setup.ApplicationBase.EndsWith("/"))
            {
                setup.ApplicationBase += "/";
            }
        }

        /// <summary>
        /// These are icon bytes that the tests store and then compare as a whole; their content is
        /// never inspected.
        /// </summary>
        internal static readonly byte[] Png = Convert.FromBase64String("iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAYAAAAfFcSJAAAADUlEQVR42mNkYPhfDwAChwGA60e6kgAAAABJRU5ErkJggg==");

        /// <summary>
        /// Starts Data/AppLaunchData.xml anew with the given programs
        /// </summary>
        internal static void SaveApps(params DBApps[] apps)
        {
            // The file is removed before any DbConnector loads it, so each test starts from just
            // the programs it passes in.
            File.Delete(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Data", "AppLaunchData.xml"));
            DbConnector db = new DbConnector();
            foreach (DBApps app in apps)
            {
                db.DBAppsInsertOrUpdate(app);
            }
            // Nothing is written to the file until DBSubmitChanges is called.
            db.DBSubmitChanges();
        }

        [Fact]
        public void SavedProgramsAreReadBackAtTheNextStart()
        {
            SaveApps(new DBApps { Name = "A", Url = "/a.exe", Icon = Png, Enabled = true }, new DBApps { Name = "B", Url = "/b.exe", Enabled = true });
            DbConnector db = new DbConnector();
            // The indexes rely on the programs being read back in the order they were saved, so
            // index 0 is A.
            DBApps a = db.GetDbApps()[0];
            a.Enabled = false;
            db.DBAppsInsertOrUpdate(a);
            db.DBAppsRemove(db.GetDbApps()[1]);
            Assert.True(db.DBSubmitChanges());

            DbConnector reread = new DbConnector();
            // After a reload, only A remains, with its icon bytes unchanged and its Enabled flag
            // as last set.
            DBApps saved = Assert.Single(reread.GetDbApps());
            Assert.Equal("A", saved.Name);
            Assert.Equal("/a.exe", saved.Url);
            Assert.Equal(Png, saved.Icon);
            Assert.False(saved.Enabled);

            // A program added after the restart gets an id of its own
            reread.DBAppsInsertOrUpdate(new DBApps { Name = "C", Url = "/c.exe" });
            // A and C together must give two distinct ids; a new program must not reuse A's id.
            Assert.Equal(2, reread.GetDbApps().Select(app => app.Id).Distinct().Count());

            // A data file that can't be written is reported
            string file = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Data", "AppLaunchData.xml");
            File.Delete(file);
            // A directory at the file's path makes the write fail, and DBSubmitChanges reports
            // this by returning false instead of throwing.
            Directory.CreateDirectory(file);
            Assert.False(reread.DBSubmitChanges());
            // The directory is deleted so later tests can write the file again.
            Directory.Delete(file);
        }

        [Fact]
        public void ConfigurationListsTheProgramsAndSavesTheirCheckBox()
        {
            SaveApps(new DBApps { Name = "A", Url = "/a.exe", Icon = Png, Enabled = true });
            using (FrmConfiguration form = new FrmConfiguration(new DbConnector()))
            {
                // The form is shown so its controls are created and their Visible values can be
                // read.
                form.Show();
                ListView list = (ListView)form.Controls.Find("lstApps", true)[0];
                Control warning = form.Controls.Find("panelWarning", true)[0];
                ListViewItem item = Assert.Single(list.Items.Cast<ListViewItem>());
                Assert.Equal("A", item.Text);
                // The check box mirrors the saved Enabled flag.
                Assert.True(item.Checked);
                Assert.False(warning.Visible);

                item.Checked = false;
                // Once the only program is unchecked, the warning panel appears.
                Assert.True(warning.Visible);
            }
            // A fresh DbConnector reads the file, which shows the unchecked state was saved
            // without any further step.
            Assert.False(new DbConnector().GetDbApps()[0].Enabled);
        }

        [Fact]
        public void AddFindsProgramsTwoLevelsDeepWithoutInstallers()
        {
            string root = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            Directory.CreateDirectory(Path.Combine(root, "sub", "deeper"));
            // Of these files, only Notepad.exe at the root and Paint.exe one folder down are
            // expected. The uninstaller, Installer.exe, the text file and the exe two folders down
            // are all left out.
            foreach (string file in new[] { "Notepad.exe", "unins000.exe", "readme.txt", "sub/Paint.exe", "sub/Installer.exe", "sub/deeper/Deep.exe" })
            {
                File.WriteAllText(Path.Combine(root, file), "");
            }

            MethodInfo iterateFolder = typeof(FrmConfiguration).GetMethod("IterateFolder", BindingFlags.NonPublic | BindingFlags.Instance);
            // A null DbConnector is enough here, because the folder search runs without touching
            // it.
            using (FrmConfiguration form = new FrmConfiguration(null))
            {
                // The method is private, so it is called through reflection, starting at depth 0.
                List<DBApps> apps = (List<DBApps>)iterateFolder.Invoke(form, new object[] { root, 0 });
                Assert.Equal(new[] { "Notepad.exe", "Paint.exe" }, apps.Select(app => Path.GetFileName(app.Url)).OrderBy(name => name));
            }
            Directory.Delete(root, true);
        }
    }
}
