/*
 * Builds three SQLite-backed stores, one each of the Def, Dat and Users types, each stamped with
 * its own name, and checks that MqCenUtils hands out connections, new IDs, field lookups and
 * property values from the right store. xUnit runs the field initializer for every test instance,
 * so each test gets freshly created database files.
 */
using ADODB;
using MqCenX20;
using MqDBTools404;
using MqUtilsNET;
using Xunit;

namespace MqCenUtilsNET.Tests
{
	public class DataStoreTests
	{
		private static CMqDataStore Named(cenDataStoreType type, string name)
		{
			// The $name parameter, bound by Stores.Make, writes the store's name into tblStore.
			// SQLite's || operator joins it with ' property' for row 3 of tblProperty. tblCollect
			// gets IDs 3 and 7, and tblEmpty stays empty.
			return Stores.Make(type, "CREATE TABLE tblStore (nID INT, tValue VARCHAR(50)); INSERT INTO tblStore VALUES (1, $name);" +
				"CREATE TABLE tblProperty (nID INT, tValue VARCHAR(255)); INSERT INTO tblProperty VALUES (3, $name || ' property');" +
				"CREATE TABLE tblCollect (nID INT); INSERT INTO tblCollect VALUES (3); INSERT INTO tblCollect VALUES (7); CREATE TABLE tblEmpty (nID INT);", name: name);
		}

		private readonly CMqDataStoreCollection dataStores = Stores.Collection(Named(cenDataStoreType.cenDef, "Def"), Named(cenDataStoreType.cenDat, "Dat"), Named(cenDataStoreType.cenUsers, "Users"));

		/// <summary>
		/// Reads tValue from the first row of tblStore, which tells which store a connection really
		/// reaches.
		/// </summary>
		private static string StoreName(Connection connection)
		{
			Recordset recordset = new Recordset();
			recordset.Open("SELECT tValue FROM tblStore", connection);
			return MqCenUtils.IfNull(recordset.Fields["tValue"]);
		}

		[Fact]
		public void Connections_AreThoseOfTheirOwnStores()
		{
			Assert.Equal("Def", StoreName(MqCenUtils.GetDefConnection(dataStores)));
			Assert.Equal("Dat", StoreName(MqCenUtils.GetDatConnection(dataStores)));
			Assert.Equal("Users", StoreName(MqCenUtils.GetUsersConnection(dataStores)));
			Assert.Equal(cenDataStoreType.cenUsers, MqCenUtils.GetDataStore(dataStores, cenDataStoreType.cenUsers).DataStoreType);
			// cenWeb is never added to the collection, so GetDataStore is expected to return null
			// rather than fall back to another store.
			Assert.Null(MqCenUtils.GetDataStore(dataStores, cenDataStoreType.cenWeb));
		}

		[Fact]
		public void GetNewID_GivesOneAboveTheHighestID()
		{
			Connection connection = MqCenUtils.GetDatConnection(dataStores);
			// The highest nID is 7, so 7 + 1 = 8. The filter leaves only 3, giving 4, and an empty
			// table gives 1.
			Assert.Equal(8, MqCenUtils.GetNewID(connection, "tblCollect", "nID"));
			Assert.Equal(4, MqCenUtils.GetNewID(connection, "tblCollect", "nID", "WHERE [nID] < 5"));
			Assert.Equal(1, MqCenUtils.GetNewID(connection, "tblEmpty", "nID"));
		}

		[Fact]
		public void CloseRecordsetAndConnection_LeaveThemClosed()
		{
			Connection connection = MqCenUtils.GetDatConnection(dataStores);
			Recordset recordset = new Recordset();
			recordset.Open("SELECT * FROM tblStore", connection);
			MqCenUtils.CloseRecordsetADO(recordset);
			MqCenUtils.CloseConnection(connection);
			Assert.Equal(0, recordset.State);
			Assert.Equal(0, connection.State);
			// Closing a connection above must not stop a later GetDatConnection from reading the
			// Dat store.
			Assert.Equal("Dat", StoreName(MqCenUtils.GetDatConnection(dataStores)));
		}

		[Fact]
		public void FieldIDsAndNames_AreLookedUpInTheProjectsFields()
		{
			CMqFieldCollection fields = new CMqFieldCollection();
			fields.Add(new CMqField { FieldID = 1, FieldName = "tTitle" });
			fields.Add(new CMqField { FieldID = 2, FieldName = "dOpened" });
			CMqProject project = new CMqProject("Help", Stores.Folder, dataStores, fields);
			// Name lookup ignores case, and an unknown name gives -1.
			Assert.Equal(1, MqCenUtils.GetFieldID(project, "TTITLE"));
			Assert.Equal(-1, MqCenUtils.GetFieldID(project, "tMissing"));
			Assert.Equal("dOpened", MqCenUtils.GetFieldName(project, 2));
			Assert.Equal("dOpened", MqCenUtils.GetFieldName(project, "2"));
			Assert.Equal("", MqCenUtils.GetFieldName(project, 9));
			// The string overload accepts "2" but throws MqException on text that is not a number,
			// and an unknown ID gives an empty string.
			Assert.Throws<MqException>(() => MqCenUtils.GetFieldName(project, "two"));
		}

		[Fact]
		public void GetPropertyValue_ReadsTheDefStore()
		{
			CMqProject project = new CMqProject("Help", Stores.Folder, dataStores, new CMqFieldCollection());
			// Every store has a row 3 in tblProperty, so getting "Def property" shows the value is
			// read from the Def store. A missing ID gives an empty string.
			Assert.Equal("Def property", MqCenUtils.GetPropertyValue(project, 3));
			Assert.Equal("", MqCenUtils.GetPropertyValue(project, 4));
		}
	}
}
