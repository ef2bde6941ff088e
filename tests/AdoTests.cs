/*
 * Tests the library's null-safe readers, field setters, lookup and dictionary helpers against a
 * small SQLite table read through the ADODB recordset classes. Each test opens its own recordset
 * on the store's connection. Row 1 holds a value in every column and row 2 holds NULL in all but
 * nID, so the same calls can be checked both for values and for defaults.
 */
using System;
using ADODB;
using MqCenInt;
using MqDBTools404;
using Xunit;

namespace MqCenUtilsNET.Tests
{
	public class AdoTests
	{
		/// <summary>
		/// The declared column types decide the .NET type the recordset gives: DATETIME a DateTime,
		/// MONEY a decimal, REAL a double and BIT a bool.
		/// </summary>
		private readonly CMqDataStore dataStore = Stores.Make(cenDataStoreType.cenDat,
			"CREATE TABLE tblValues (nID INT, tName VARCHAR(50), dOpened DATETIME, mCost MONEY, rRate REAL, bDone BIT);" +
			"INSERT INTO tblValues VALUES (1, 'Printer', '2024-01-02 10:30:00', 12.5, 0.25, 1);" +
			"INSERT INTO tblValues VALUES (2, NULL, NULL, NULL, NULL, NULL);");

		private Recordset Open(int id)
		{
			cenDSConnectionReturnEnum open = cenDSConnectionReturnEnum.cenDSEnsureOpenConnection;
			Recordset recordset = new Recordset();
			// The store's connection is opened if it is closed, and every recordset shares it; id
			// goes straight into the SQL.
			recordset.Open("SELECT * FROM tblValues WHERE nID = " + id, dataStore.GetConnection(ref open));
			return recordset;
		}

		[Fact]
		public void NullSafeReads_GiveTheValuesOfARow()
		{
			Fields row = Open(1).Fields;
			Assert.False(MqCenUtils.IsNullValue(row["tName"]));
			Assert.Equal("Printer", MqCenUtils.IfNull(row["tName"]));
			Assert.Equal(1, MqCenUtils.IfNullL(row["nID"]));
			Assert.Equal(new DateTime(2024, 1, 2, 10, 30, 0), MqCenUtils.IfNullDate(row["dOpened"]));
			Assert.Equal(12.5m, MqCenUtils.IfNullCurrency(row["mCost"]));
			// Here the REAL column is read as currency, and two lines on the MONEY column is read
			// as double, so each reader converts across numeric types.
			Assert.Equal(0.25m, MqCenUtils.IfNullCurrency(row["rRate"]));
			Assert.Equal(0.25, MqCenUtils.IfNullDouble(row["rRate"]));
			Assert.Equal(12.5, MqCenUtils.IfNullDouble(row["mCost"]));
			Assert.True(MqCenUtils.IfNullBoolean(row["bDone"]));
		}

		[Fact]
		public void NullSafeReads_GiveDefaultsForNulls()
		{
			Fields row = Open(2).Fields;
			Assert.True(MqCenUtils.IsNullValue(row["tName"]));
			Assert.True(MqCenUtils.IsNullValue(null));
			Assert.Equal("", MqCenUtils.IfNull(row["tName"]));
			Assert.Equal(0, MqCenUtils.IfNullL(row["rRate"]));
			Assert.Equal(new DateTime(), MqCenUtils.IfNullDate(row["dOpened"]));
			Assert.Equal(0m, MqCenUtils.IfNullCurrency(row["mCost"]));
			Assert.Equal(0.0, MqCenUtils.IfNullDouble(row["rRate"]));
			Assert.False(MqCenUtils.IfNullBoolean(row["bDone"]));
		}

		[Fact]
		public void ObjectOverloads_ConvertPlainValues()
		{
			Assert.Equal("", MqCenUtils.IfNull((object)DBNull.Value));
			Assert.Equal(7, MqCenUtils.IfNullL((object)"7"));
			// Text that is not a number gives 0 instead of throwing.
			Assert.Equal(0, MqCenUtils.IfNullL((object)"seven"));
			// Expected as 13 January, so the day is read first.
			Assert.Equal(new DateTime(2024, 1, 13), MqCenUtils.IfNullDate((object)"13/01/2024"));
			Assert.Equal(1.5m, MqCenUtils.IfNullCurrency((object)1.5));
			Assert.True(MqCenUtils.IfNullBoolean((object)"True"));
			Assert.True(MqCenUtils.IsNumeric("3.5"));
			Assert.False(MqCenUtils.IsNumeric("three"));
		}

		[Fact]
		public void SetFieldValue_SetsAnExistingFieldOnly()
		{
			Recordset recordset = Open(1);
			// Field names match without regard to case.
			Assert.True(MqCenUtils.FieldExistsInRec(recordset, "TNAME"));
			Assert.True(MqCenUtils.SetFieldValue(recordset, "tName", "Scanner"));
			Assert.Equal("Scanner", recordset.Fields["tName"].Value);
			Assert.False(MqCenUtils.FieldExistsInRec(recordset, "tMissing"));
			Assert.False(MqCenUtils.SetFieldValue(recordset, "tMissing", "Desk"));
			Assert.True(MqCenUtils.SetFieldValue_String(recordset.Fields["tName"], "Desk"));
			// Setting the same value again returns false, so the result tells whether the field
			// changed.
			Assert.False(MqCenUtils.SetFieldValue_String(recordset.Fields["tName"], "Desk"));
			// Ordinal 1 is tName, and the write made through the earlier Fields call shows here.
			Assert.Equal("Desk", recordset.Fields[1].Value);
			Assert.True(MqCenUtils.SetFieldValue_String(Open(2).Fields["tName"], "Desk"));
		}

		[Fact]
		public void FieldValueExistInTable_FindsTheRowAndItsID()
		{
			int foundRecordID;
			// The value is passed already written as a SQL literal, quotes included.
			Assert.True(MqCenUtils.FieldValueExistInTable(dataStore, "tblValues", "tName", "'Printer'"));
			Assert.True(MqCenUtils.FieldValueExistInTable(dataStore, "tblValues", "tName", "'Printer'", out foundRecordID));
			Assert.Equal(1, foundRecordID);
			Assert.False(MqCenUtils.FieldValueExistInTable(dataStore, "tblValues", "tName", "'Scanner'", out foundRecordID));
			Assert.Equal(-1, foundRecordID);
			// Here the third argument is a whole WHERE clause; the found ID is the matching row's
			// nID, and -1 means no match.
			Assert.True(MqCenUtils.FieldValueExistInTable(dataStore, "tblValues", "WHERE [mCost] IS NULL", out foundRecordID));
			Assert.Equal(2, foundRecordID);
			Assert.False(MqCenUtils.FieldValueExistInTable(dataStore, "tblValues", "WHERE [mCost] > 100", out foundRecordID));
			Assert.Equal(-1, foundRecordID);
		}

		private class Item : IMqSerializable
		{
			private readonly string text;
			public Item(string text) { this.text = text; }
			public string FieldDelimiter { get; set; }
			public bool EncodeFields { get; set; }
			public string FormatMask { get; set; }
			/// <summary>
			/// Shows the delimiter, flag and mask that the helper set, so the joined string reveals
			/// them.
			/// </summary>
			public override string ToString() { return text + FieldDelimiter + EncodeFields + FormatMask; }
		}

		[Fact]
		public void Dictionary_ToString_JoinsTheItemsWithTheirSettings()
		{
			Scripting.Dictionary dictionary = new Scripting.Dictionary();
			Item second = new Item("b");
			dictionary.Add(1, new Item("a"));
			dictionary.Add(2, second);
			// Traced for item a: it gets ',' and True, so 'a' + ',' + 'True' + '' (the mask is
			// unset) gives 'a,True', and '|' follows every item, the last one included.
			Assert.Equal("a,True|b,True|", MqCenUtils.Dictionary_ToString(dictionary, "|", ",", true));
			Assert.Equal("a;FalseM|b;FalseM|", MqCenUtils.Dictionary_ToString_OLD(dictionary, "|", ";", false, "M"));
			// The string key "2" finds the item added under the int 2, and an absent key gives
			// null.
			Assert.Same(second, MqCenUtils.Dictionary_GetItem(dictionary, "2"));
			Assert.Null(MqCenUtils.Dictionary_GetItem(dictionary, "3"));
		}
	}
}
