/*
 * Keeps the app table in an in-memory DataSet loaded from an XSD schema and an XML file under the
 * application base directory. The constructor loads the file, or creates it when it is missing.
 * Insert, update and remove change only memory; DBSubmitChanges writes the whole DataSet back to
 * XML, so edits are lost unless it is called. Rows are matched to DBApps objects by id through
 * Rows.Find, which needs a primary key on the table.
 */
using System;
using System.Data;
using System.IO;
using System.Collections.Generic;

namespace AppLaunchServer.Classes.DB
{
    public class DbConnector
    {
		#region	Constants

		private const string kDBSchema = @"Data/AppLaunchSchema.xsd";
		private const string kDBFilename = @"Data/AppLaunchData.xml";

		#endregion


		#region	Members

		private DataSet _dataset = new DataSet("AppLaunch");

		#endregion


		#region	Constructor

		/// <summary>
		/// Any failure, such as an unreadable schema, is swallowed. The DataSet is left without the
		/// table, so later lookups of kTableName find nothing.
		/// </summary>
		public DbConnector()
		{
			try {
				_dataset.ReadXmlSchema(AppDomain.CurrentDomain.BaseDirectory + kDBSchema);
				if (File.Exists(AppDomain.CurrentDomain.BaseDirectory + kDBFilename)) {
					_dataset.ReadXml(AppDomain.CurrentDomain.BaseDirectory + kDBFilename);
				}
				else {
					// Create new dataset empty with all tables
					_dataset.WriteXml(AppDomain.CurrentDomain.BaseDirectory + kDBFilename);
				}
			}
			catch (Exception) {
			}
		}
		#endregion


		#region	Database operations

		public void DBAppsInsertOrUpdate(DBApps app)
		{
			if (app != null) {
				try {
					DataRow row;
					// An Id of 0 or less marks a new record, so a fresh row is filled and added.
					// Otherwise the existing row with that id is updated, and an id with no
					// matching row is silently ignored.
					if (app.Id <= 0) {
						row = _dataset.Tables[DBApps.kTableName].NewRow();
						if (row != null) {
							app.UpdateRow(row);
							_dataset.Tables[DBApps.kTableName].Rows.Add(row);
						}
					}
					else {
						row = _dataset.Tables[DBApps.kTableName].Rows.Find(app.Id);
						if (row != null) {
							app.UpdateRow(row);
						}
					}
				}
				catch (Exception) {
				}
			}
		}
		public void DBAppsRemove(DBApps app)
		{
			if (app != null && app.Id > 0) {
				try {
					DataRow row = _dataset.Tables[DBApps.kTableName].Rows.Find(app.Id);
					if (row != null) {
						_dataset.Tables[DBApps.kTableName].Rows.Remove(row);
					}
				}
				catch (Exception) {
				}
			}
		}
		public void DBAppsRemoveAll()
		{
			try {
				_dataset.Tables[DBApps.kTableName].Rows.Clear();
			}
			catch (Exception) {
			}
		}
		/// <summary>
		/// Returns false when writing the file fails; the in-memory changes are kept either way.
		/// </summary>
		public bool DBSubmitChanges()
		{
			try {
				_dataset.WriteXml(AppDomain.CurrentDomain.BaseDirectory + kDBFilename);
				return true;
			}
			catch (Exception) {
			}
			return false;
		}
		public List<DBApps> GetDbApps()
		{
			var dbApps = new List<DBApps>();
			DBApps dbApp;
			foreach (DataRow row in _dataset.Tables[DBApps.kTableName].Rows) {
				dbApp = new DBApps(row);
				dbApps.Add(dbApp);
			}
			return dbApps;
		}
		#endregion
	}

}
