/*
 * Checks how MqCenUtils turns values, columns and condition lists into SQL text for a given
 * provider. FormatValue, FormatColumn and FormatCondition work on single values. The
 * GetConditionsSQL methods use a project's fields and store providers to write FROM and WHERE
 * clauses for a whole condition list.
 */
using MqCenX20;
using MqDBTools404;
using MqSQL10;
using Xunit;

namespace MqCenUtilsNET.Tests
{
	public class SqlTests
	{
		/// <summary>
		/// The formatting methods take the provider as an int, so the enum values are cast once
		/// here.
		/// </summary>
		private const int Jet = (int)cenProviderType.cenJetDataStore;
		private const int SqlServer = (int)cenProviderType.cenSQLServerDataStore;
		private const int Oracle = (int)cenProviderType.cenOracleDataStore;

		[Fact]
		public void FormatValue_QuotesTextAndWritesDatesForTheProvider()
		{
			Assert.Equal("'O''Neil'", MqCenUtils.FormatValue("O'Neil", 202, Jet, false));
			// Jet dates are wrapped in # and SQL Server dates in quotes, and both are padded to
			// seconds. Data type 3 stays unquoted unless the last argument forces quotes.
			Assert.Equal("#2024-01-02 13:05:00#", MqCenUtils.FormatValue("2024-01-02 13:05", 7, Jet, false));
			Assert.Equal("'2024-01-02 13:05:00'", MqCenUtils.FormatValue("2024-01-02 13:05", 135, SqlServer, false));
			Assert.Equal("42", MqCenUtils.FormatValue("42", 3, Jet, false));
			Assert.Equal("'42'", MqCenUtils.FormatValue("42", 3, Jet, true));
		}

		[Fact]
		public void FormatColumnAndCondition_UpperTextOnOracle()
		{
			Assert.Equal("UPPER(tTitle)", MqCenUtils.FormatColumn("tTitle", 202, Oracle));
			Assert.Equal("nID", MqCenUtils.FormatColumn("nID", 3, Oracle));
			// On Oracle a text column is compared in upper case, so both the column and the value
			// 'Ann' are upper-cased.
			Assert.Equal("UPPER(tTitle) = 'ANN'", MqCenUtils.FormatCondition("tTitle", "=", "Ann", 202, Oracle, false));
		}

		/// <summary>
		/// Both fields live in tblCollect in the Dat store under the cenCollect data view. Only the
		/// Dat store's provider varies, so one condition list can be written for Jet and for SQL
		/// Server.
		/// </summary>
		private static CMqProject Project(cenProviderType datProvider, out CMqCondExpressionCol conditions)
		{
			CMqFieldCollection fields = new CMqFieldCollection();
			int collect = (int)cenFieldTableTypeDefs.cenCollect;
			fields.Add(new CMqField { FieldID = 1, FieldName = "tTitle", TableName = "tblCollect", DataType = 202, TableType = collect, DataViewID = collect, DataStoreType = cenDataStoreType.cenDat });
			fields.Add(new CMqField { FieldID = 2, FieldName = "dOpened", TableName = "tblCollect", DataType = 7, TableType = collect, DataViewID = collect, DataStoreType = cenDataStoreType.cenDat });
			conditions = new CMqCondExpressionCol();
			conditions.Add(fields.Item(1), "=", "Printer");
			conditions.Add(fields.Item(2), ">", "2024-01-02");
			return new CMqProject("Help", "help", Stores.Collection(new CMqDataStore(cenDataStoreType.cenDef, cenProviderType.cenJetDataStore, ""), new CMqDataStore(cenDataStoreType.cenDat, datProvider, "")), fields);
		}

		[Fact]
		public void GetConditionsSQL_WritesFromAndWhereForTheDataViewsStore()
		{
			CMqCensusSession session = new CMqCensusSession();
			CMqCondExpressionCol conditions;
			CMqProject project = Project(cenProviderType.cenJetDataStore, out conditions);
			// Columns are written as [table].[column] and conditions are joined by AND. The
			// date-only value gains a 00:00:00 time.
			string where = "[tblCollect].[tTitle] = 'Printer' AND [tblCollect].[dOpened] > #2024-01-02 00:00:00#";
			Assert.Equal(" FROM [tblCollect]", MqCenUtils.GetConditionsSQL_From(session, project, conditions));
			Assert.Equal(" FROM [tblCollect] WHERE " + where, MqCenUtils.GetConditionsSQL_FromWhere(session, project, conditions));
			// True prefixes " WHERE ", while false returns only the conditions.
			Assert.Equal(" WHERE " + where, MqCenUtils.GetConditionsSQL_Where(session, project, conditions, true));
			Assert.Equal(where, MqCenUtils.GetConditionsSQL_Where(session, project, conditions, false));
			project = Project(cenProviderType.cenSQLServerDataStore, out conditions);
			Assert.EndsWith("[tblCollect].[dOpened] > '2024-01-02 00:00:00'", MqCenUtils.GetConditionsSQL_Where(session, project, conditions, false));
		}
	}
}
