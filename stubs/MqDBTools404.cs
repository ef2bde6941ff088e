// Stand-in for the product's MqDBTools404 COM server (data stores, fields, ADO utilities and the
// table manager), which is not on this machine: a small working replacement over the ADODB
// stand-in, with only the members that the library calls.
namespace MqDBTools404
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using ADODB;
    using Microsoft.Data.Sqlite;

    public enum cenDS_TypeDefs
    {
        cenDS_cenCollect = 1
    }

    public enum cenFieldTableTypeDefs
    {
        cenCollect = 1
    }

    public class CMqDataStore
    {
        private readonly string connectionString;
        private readonly Connection connection = new Connection();

        public CMqDataStore(cenDataStoreType type, cenProviderType providerType, string connectionString)
        {
            DataStoreType = type;
            GeneralProviderType = providerType;
            this.connectionString = connectionString;
        }

        public cenDataStoreType DataStoreType { get; private set; }
        public cenProviderType GeneralProviderType { get; private set; }

        /// <summary>
        /// Always the same connection, opened or reopened as connectionReturn asks.
        /// </summary>
        public Connection GetConnection(ref cenDSConnectionReturnEnum connectionReturn)
        {
            if (connectionReturn == cenDSConnectionReturnEnum.cenDSRefreshConnection && connection.State == 1)
            {
                connection.Close();
            }
            if (connectionReturn != cenDSConnectionReturnEnum.cenDSNoAction && connection.State == 0)
            {
                connection.Open(connectionString);
            }
            return connection;
        }
    }

    public class CMqDataStoreCollection
    {
        private readonly List<CMqDataStore> dataStores = new List<CMqDataStore>();

        public void Add(CMqDataStore dataStore)
        {
            dataStores.Add(dataStore);
        }

        public object ItemsArray()
        {
            return dataStores.ToArray();
        }

        /// <summary>
        /// The store types, in the order of ItemsArray.
        /// </summary>
        public object Keys()
        {
            return dataStores.ConvertAll(dataStore => (int)dataStore.DataStoreType).ToArray();
        }
    }

    public class CMqField
    {
        public int FieldID { get; set; }
        public string FieldName { get; set; }
        public string TableName { get; set; }
        /// <summary>
        /// An ADO DataTypeEnum number: 3 integer, 5 double, 7 date, 202 text, ...
        /// </summary>
        public int DataType { get; set; }
        /// <summary>
        /// A cenFieldTableTypeDefs value.
        /// </summary>
        public int TableType { get; set; }
        /// <summary>
        /// A cenDS_TypeDefs value.
        /// </summary>
        public int DataViewID { get; set; }
        public cenDataStoreType DataStoreType { get; set; }
    }

    public class CMqFieldCollection : IEnumerable<CMqField>
    {
        private readonly List<CMqField> fields = new List<CMqField>();

        public void Add(CMqField field)
        {
            fields.Add(field);
        }

        public CMqField Item(int fieldID)
        {
            return fields.Find(field => field.FieldID == fieldID);
        }

        /// <summary>
        /// The ID of the first field of that name whose ID is above returnNextFieldID, also left in
        /// returnNextFieldID so that the next call finds the next one; -1 when there is none.
        /// </summary>
        public int FindNextFieldIDByName(ref string name, ref int returnNextFieldID)
        {
            int after = returnNextFieldID;
            string fieldName = name;
            CMqField found = fields.Find(field => field.FieldID > after && string.Equals(field.FieldName, fieldName, StringComparison.OrdinalIgnoreCase));
            returnNextFieldID = found == null ? -1 : found.FieldID;
            return returnNextFieldID;
        }

        public IEnumerator<CMqField> GetEnumerator()
        {
            return fields.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }

    public class CMQADOUtilities
    {
        public void CloseRecordsetADO(ref Recordset recordset)
        {
            if (recordset != null && recordset.State == 1)
            {
                recordset.Close();
            }
        }

        public void CloseConnection(ref Connection connection)
        {
            if (connection != null && connection.State == 1)
            {
                connection.Close();
            }
        }

        /// <summary>
        /// The highest value of the field in the table, 0 when no row has one. The where clause
        /// carries its own WHERE.
        /// </summary>
        public int GetMaxID(ref Connection connection, ref string tableName, ref string fieldName, ref string whereClause)
        {
            Mqsysutils40.CMqStringManipulation stringManipulation = new Mqsysutils40.CMqStringManipulation();
            string sql = "SELECT MAX(" + stringManipulation.BracketString(fieldName) + ") FROM " + stringManipulation.BracketString(tableName) + " " + whereClause;
            using (SqliteCommand command = new SqliteCommand(sql, connection.SqliteConnection))
            {
                object maxID = command.ExecuteScalar();
                return maxID is DBNull ? 0 : Convert.ToInt32(maxID);
            }
        }
    }

    public class CMqDTMgr
    {
        public bool TableExists(ref Connection connection, ref string tableName)
        {
            using (SqliteCommand command = new SqliteCommand("SELECT COUNT(*) FROM sqlite_master WHERE type = 'table' AND name = $name COLLATE NOCASE", connection.SqliteConnection))
            {
                command.Parameters.AddWithValue("$name", tableName);
                return Convert.ToInt32(command.ExecuteScalar()) > 0;
            }
        }
    }
}
