/*
 * Sets up two projects, Support and Service, each with a definition store and a data store in its
 * own SQLite file under a temp folder. It puts them in a session with an SMTP server setting and
 * prints what the library's utilities return for them. Store seeds each file through a short-lived
 * connection and returns a CMqDataStore over the same connection string. Project groups the two
 * stores, and Main runs the calls in turn before deleting the folder.
 */
using System;
using System.IO;
using Microsoft.Data.Sqlite;
using MqCenUtilsNET;
using MqCenX20;
using MqDBTools404;
using MqSQL10;

namespace MqCenUtilsNET.Example
{
	/// <summary>
	/// Does the host application's part: two projects over SQLite stores in a temp folder, a
	/// session holding them and an SMTP setting, and prints what the library gives back.
	/// </summary>
	internal static class Program
	{
		/// <summary>
		/// Created once, when the class is first used; Main removes it, with everything in it, at
		/// the end.
		/// </summary>
		private static readonly string Folder = Directory.CreateTempSubdirectory("MqCenUtilsNET.Example").FullName;

		private static CMqDataStore Store(string name, cenDataStoreType type, string sql)
		{
			// Each store gets its own file because the enum name is appended, so Support's data
			// store is SupportcenDat.db.
			string connectionString = "Data Source=" + Path.Combine(Folder, name + type + ".db");
			using (SqliteConnection connection = new SqliteConnection(connectionString))
			{
				connection.Open();
				SqliteCommand command = new SqliteCommand(sql, connection);
				// The INSERT into tblProperty concatenates this with ' desk', which gives 'Support
				// desk' for Support.
				command.Parameters.AddWithValue("$name", name);
				command.ExecuteNonQuery();
			}
			return new CMqDataStore(type, cenProviderType.cenJetDataStore, connectionString);
		}

		private static CMqProject Project(string name, string datSql, CMqFieldCollection fields)
		{
			CMqDataStoreCollection dataStores = new CMqDataStoreCollection();
			dataStores.Add(Store(name, cenDataStoreType.cenDef, "CREATE TABLE tblProperty (nID INT, tValue VARCHAR(255)); INSERT INTO tblProperty VALUES (1, $name || ' desk');"));
			// Both projects get tblCollect with nID 1 and 4; datSql is appended, so only Service
			// also gets tblSLA.
			dataStores.Add(Store(name, cenDataStoreType.cenDat, "CREATE TABLE tblCollect (nID INT, tTitle VARCHAR(50), nPriority INT); INSERT INTO tblCollect VALUES (1, 'Printer', 2); INSERT INTO tblCollect VALUES (4, 'Network', 1);" + datSql));
			return new CMqProject(name, Path.Combine(Folder, name), dataStores, fields);
		}

		private static void Main()
		{
			CMqFieldCollection fields = new CMqFieldCollection();
			int collect = (int)cenFieldTableTypeDefs.cenCollect;
			// DataType uses ADO numbers: 202 is wide variable-length text and 3 is a four-byte
			// integer.
			fields.Add(new CMqField { FieldID = 1, FieldName = "tTitle", TableName = "tblCollect", DataType = 202, TableType = collect, DataViewID = collect, DataStoreType = cenDataStoreType.cenDat });
			fields.Add(new CMqField { FieldID = 2, FieldName = "nPriority", TableName = "tblCollect", DataType = 3, TableType = collect, DataViewID = collect, DataStoreType = cenDataStoreType.cenDat });
			CMqCensusSession session = new CMqCensusSession();
			// Both projects share one field collection.
			session.Projects.Add(Project("Support", "", fields));
			session.Projects.Add(Project("Service", "CREATE TABLE tblSLA (nID INT);", fields));
			session.Settings[cenSetting.cenSMTPserver] = "localhost";

			ProjectEnumerator enumerator = new ProjectEnumerator(session);
			for (CMqProject project = enumerator.GetNextSLAProject(); project != null; project = enumerator.GetNextSLAProject())
			{
				Console.WriteLine("SLA project: " + project.ProjectName);
			}
			CMqProject support = session.Projects[0];
			Console.WriteLine("Property 1 of Support: " + MqCenUtils.GetPropertyValue(support, 1));
			Console.WriteLine("New ID in tblCollect: " + MqCenUtils.GetNewID(MqCenUtils.GetDatConnection(support.GetAllDataStores()), "tblCollect", "nID"));
			CMqCondExpressionCol conditions = new CMqCondExpressionCol();
			// Item looks fields up by FieldID, so 1 is tTitle and 2 is nPriority.
			conditions.Add(fields.Item(1), "=", "Printer");
			conditions.Add(fields.Item(2), ">", "1");
			Console.WriteLine("Conditions:" + MqCenUtils.GetConditionsSQL_FromWhere(session, support, conditions));
			Console.WriteLine("SMTP server set: " + MqCenUtils.SMTP_ServerHasBeenSet(session));
			string displayName, email;
			EMailAddressHelper.Parse("\"Help Desk\" <desk@example.com>", out displayName, out email);
			Console.WriteLine("Display name: " + displayName + ", address: " + email);
			Directory.Delete(Folder, true);
		}
	}
}
