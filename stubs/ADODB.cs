// Stand-in for ADO (ADODB), which is COM and not on this machine: a small working replacement
// that hands on to Microsoft.Data.Sqlite, with only the members that the library calls.
namespace ADODB {
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Data;
    using Microsoft.Data.Sqlite;

    public interface Field20 { }
    public interface _ADO { }
    public interface Fields20 { }
    public interface Fields15 { }
    public interface _Collection { }
    public interface Recordset21 { }
    public interface Recordset20 { }
    public interface Recordset15 { }

    public class Connection {
        internal SqliteConnection SqliteConnection { get; private set; }

        /// <summary>
        /// 0 closed and 1 open, as adStateClosed and adStateOpen.
        /// </summary>
        public int State {
            get { return SqliteConnection != null && SqliteConnection.State == ConnectionState.Open ? 1 : 0; }
        }

        public void Open(string connectionString) {
            SqliteConnection = new SqliteConnection(connectionString);
            SqliteConnection.Open();
        }

        public void Close() {
            SqliteConnection.Close();
        }
    }

    /// <summary>
    /// Reads all rows when opened; the current row is the first one.
    /// </summary>
    public class Recordset : _Recordset {
        private string[] names;
        private List<object[]> rows;

        public int State {
            get { return rows == null ? 0 : 1; }
        }

        /// <summary>
        /// True only when the query returned no rows; this stub has no record movement, so unlike
        /// ADO's EOF it never turns true after the last row.
        /// </summary>
        public bool EOF {
            get { return rows.Count == 0; }
        }

        public Fields Fields {
            get { return new RecordsetFields(names, rows[0]); }
        }

        /// <summary>
        /// CursorType, LockType and Options are ignored, and ActiveConnection must be a Connection
        /// object, whereas ADO also accepts a connection string.
        /// </summary>
        public void Open(object Source, object ActiveConnection, CursorTypeEnum CursorType = CursorTypeEnum.adOpenUnspecified, LockTypeEnum LockType = LockTypeEnum.adLockUnspecified, int Options = -1) {
            using (SqliteCommand command = new SqliteCommand((string)Source, ((Connection)ActiveConnection).SqliteConnection))
            using (SqliteDataReader reader = command.ExecuteReader()) {
                names = new string[reader.FieldCount];
                for (int i = 0; i < names.Length; i++) {
                    names[i] = reader.GetName(i);
                }
                rows = new List<object[]>();
                while (reader.Read()) {
                    object[] row = new object[names.Length];
                    for (int i = 0; i < row.Length; i++) {
                        row[i] = ReadValue(reader, i);
                    }
                    rows.Add(row);
                }
            }
        }

        public void Close() {
            rows = null;
        }

        /// <summary>
        /// The .NET type that ADO gives for the column's declared type.
        /// </summary>
        private static object ReadValue(SqliteDataReader reader, int i) {
            if (reader.IsDBNull(i)) {
                return DBNull.Value;
            }
            switch (reader.GetDataTypeName(i).ToUpperInvariant()) {
                case "BIT":
                case "BOOLEAN":
                    return reader.GetBoolean(i);
                case "INT":
                case "INTEGER":
                case "LONG":
                    return reader.GetInt32(i);
                case "MONEY":
                case "CURRENCY":
                case "DECIMAL":
                case "NUMERIC":
                    return reader.GetDecimal(i);
                case "DATETIME":
                case "DATE":
                    return reader.GetDateTime(i);
                case "REAL":
                case "FLOAT":
                case "DOUBLE":
                    return reader.GetDouble(i);
                default:
                    return reader.GetValue(i);
            }
        }
    }

    internal class RecordsetFields : Fields {
        private readonly string[] names;
        private readonly object[] row;

        internal RecordsetFields(string[] names, object[] row) {
            this.names = names;
            this.row = row;
        }

        /// <summary>
        /// A name, case-insensitive, or an ordinal; an unknown one throws.
        /// </summary>
        public Field this[object Index] {
            get {
                int ordinal = Index is string ? Array.FindIndex(names, name => string.Equals(name, (string)Index, StringComparison.OrdinalIgnoreCase)) : Convert.ToInt32(Index);
                if (ordinal < 0 || ordinal >= names.Length) {
                    throw new IndexOutOfRangeException("Item cannot be found in the collection: " + Index);
                }
                return new RecordsetField(names[ordinal], row, ordinal);
            }
        }

        public IEnumerator GetEnumerator() {
            for (int i = 0; i < names.Length; i++) {
                yield return this[i];
            }
        }
    }

    internal class RecordsetField : Field {
        private readonly object[] row;
        private readonly int ordinal;

        internal RecordsetField(string name, object[] row, int ordinal) {
            Name = name;
            this.row = row;
            this.ordinal = ordinal;
        }

        public string Name { get; private set; }

        public object Value {
            get { return row[ordinal]; }
            // Changes only the in-memory row, because this stub has no Update; ADO writes buffered
            // changes to the database on Update.
            set { row[ordinal] = value; }
        }
    }
}
