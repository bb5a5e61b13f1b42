/*
 * Holds one app record (id, name, URL, icon bytes, enabled flag) and copies it to and from rows of
 * the table named by kTableName. The row constructor reads the columns into the properties, and
 * UpdateRow writes them back, so DbConnector can build objects from stored rows and push edits
 * into them.
 */
using System;
using System.Data;
using System.Drawing;



namespace AppLaunchServer.Classes.DB
{
	public class DBApps
	{
		public const string kTableName = "DBApps";

		#region	Properties

		private int _id;
		public int Id {
			get { return _id; }
			set { _id = value; }
		}
		private string _name;
		public string Name {
			get { return _name; }
			set { _name = value; }
		}
		private string _url;
		public string Url {
			get { return _url; }
			set { _url = value; }
		}
		private byte[] _icon;
		public byte[] Icon {
			get { return _icon; }
			set { _icon = value; }
		}
		private bool _enabled;
		public bool Enabled {
			get { return _enabled; }
			set { _enabled = value; }
		}

		#endregion


		#region	Constructor

		public DBApps()
		{
		}
		/// <summary>
		/// Null columns keep the defaults (0, null, false). A bad cast or a missing column is
		/// swallowed, which leaves every later field unset.
		/// </summary>
		public DBApps(DataRow row)
		{
			if (row != null) {
				try	{
					if (!row["id"].Equals(DBNull.Value))
						Id = (int)row["id"];
					if (!row["Name"].Equals(DBNull.Value))
						Name = (string)row["Name"];
					if (!row["Url"].Equals(DBNull.Value))
						Url = (string)row["Url"];
					if (!row["Icon"].Equals(DBNull.Value))
						Icon = (byte[])row["Icon"];
					if (!row["Enabled"].Equals(DBNull.Value))
						Enabled = (bool)row["Enabled"];
				}
				catch (Exception) {
				}
			}
		}
		#endregion


		#region	Implementation of AppLaunchDB

		public void UpdateRow(DataRow row)
		{
			if (row != null) {
				try	{
					// Id flows the other way: when the row already holds an id, it replaces this
					// object's Id before the other fields are written into the row.
					if (!row["id"].Equals(DBNull.Value))
						Id = (int)row["id"];
					row["Name"] = Name;
					row["Url"] = Url;
					row["Icon"] = Icon;
					row["Enabled"] = Enabled;
				}
				catch (Exception) {
				}
			}
		}
		#endregion
	}
	
	
}
