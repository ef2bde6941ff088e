// Stand-in for the product's MqSQL10 COM server (the query engine), which is not on this machine
// and is not rebuilt: a plain stand-in that computes its answers from its input, with only the
// members that the library calls.
namespace MqSQL10
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using ADODB;
    using MqCenInt;
    using MqDBTools404;

    public class CMqSQLWhereHelper : IMqSQLWhereHelper
    {
        /// <summary>
        /// Text types quoted, with each quote doubled (upper-cased on Oracle); dates in the
        /// provider's form; other types as given. With choiceFieldsByValue every value is text.
        /// </summary>
        public string FormatValue(string valueString, int dataType, int executionProviderType, bool choiceFieldsByValue)
        {
            bool oracle = executionProviderType == (int)cenProviderType.cenOracleDataStore;
            if (choiceFieldsByValue || IsText(dataType))
            {
                string quoted = "'" + valueString.Replace("'", "''") + "'";
                return oracle ? quoted.ToUpperInvariant() : quoted;
            }
            if (dataType == 7 || dataType == 133 || dataType == 135)
            {
                string date = DateTime.Parse(valueString, CultureInfo.InvariantCulture).ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture);
                if (executionProviderType == (int)cenProviderType.cenJetDataStore)
                {
                    return "#" + date + "#";
                }
                return oracle ? "TO_DATE('" + date + "', 'YYYY-MM-DD HH24:MI:SS')" : "'" + date + "'";
            }
            return valueString;
        }

        public string FormatColumn(string sqlColumn, int dataType, int executionProviderType)
        {
            if (executionProviderType == (int)cenProviderType.cenOracleDataStore && IsText(dataType))
            {
                return "UPPER(" + sqlColumn + ")";
            }
            return sqlColumn;
        }

        public string FormatCondition(string sqlColumn, string operatorValue, string valueString, int dataType, int executionProviderType, bool choiceFieldsByValue)
        {
            return FormatColumn(sqlColumn, dataType, executionProviderType) + " " + operatorValue + " " + FormatValue(valueString, dataType, executionProviderType, choiceFieldsByValue);
        }

        /// <summary>
        /// ADO's text types: adBSTR, adChar, adWChar, adVarChar to adLongVarWChar.
        /// </summary>
        private static bool IsText(int dataType)
        {
            return dataType == 8 || dataType == 129 || dataType == 130 || (dataType >= 200 && dataType <= 203);
        }
    }

    public class CMqMacroCollection
    {
        private CMqDataStore dataStore;
        private string executionPath;
        private object application;

        public void Initialize(ref CMqDataStore dataStore, ref string executionPath, ref object application)
        {
            this.dataStore = dataStore;
            this.executionPath = executionPath;
            this.application = application;
        }
    }

    /// <summary>
    /// Only passed as null by the library.
    /// </summary>
    public class CMqJoinedTableCol
    {
    }

    /// <summary>
    /// The conditions that a caller hands to GetConditionsSQL_*.
    /// </summary>
    public class CMqCondExpressionCol : IMqCondExpressionCol
    {
        internal readonly List<(CMqField Field, string Operator, string Value)> Conditions = new List<(CMqField, string, string)>();

        public void Add(CMqField field, string operatorValue, string valueString)
        {
            Conditions.Add((field, operatorValue, valueString));
        }

        /// <summary>
        /// The distinct IDs of the fields of the conditions whose TableType is lngFieldType.
        /// </summary>
        public object GetFieldsOfType(int lngFieldType)
        {
            List<int> fieldIDs = new List<int>();
            foreach (var condition in Conditions)
            {
                if (condition.Field.TableType == lngFieldType && !fieldIDs.Contains(condition.Field.FieldID))
                {
                    fieldIDs.Add(condition.Field.FieldID);
                }
            }
            return fieldIDs.ToArray();
        }
    }

    public class CMqSQLEngine : _CMqSQLEngine
    {
        private readonly IMqSQLWhereHelper whereHelper = new CMqSQLWhereHelper();
        private CMqDataStoreCollection dataStores;
        private CMqFieldCollection fields;
        private cenProviderType providerType;
        private CMqMacroCollection macros;

        public bool ChoiceFieldsByValue { get; set; }

        public void Initialize(ref CMqDataStoreCollection oAllDataStores, ref CMqFieldCollection oProjectFields, ref cenProviderType lngExecuterProviderType, ref CMqMacroCollection oMacros)
        {
            dataStores = oAllDataStores;
            fields = oProjectFields;
            providerType = lngExecuterProviderType;
            macros = oMacros;
        }

        /// <summary>
        /// The distinct bracketed tables of the fields, in order, joined with ", ".
        /// </summary>
        public string GetFrom(ref object varArrayOfAllFieldIDs, ref CMqJoinedTableCol oJoinedTables_Out)
        {
            List<string> tables = new List<string>();
            foreach (int fieldID in (Array)varArrayOfAllFieldIDs)
            {
                string table = "[" + fields.Item(fieldID).TableName + "]";
                if (!tables.Contains(table))
                {
                    tables.Add(table);
                }
            }
            return string.Join(", ", tables);
        }

        /// <summary>
        /// Each condition of the CMqCondExpressionCol given, formatted for the provider, joined
        /// with " AND ".
        /// </summary>
        public string GetWhere(ref object QueryDefinition, ref int lngDtsRecordID, ref Recordset recRevisionHistory)
        {
            List<string> conditions = new List<string>();
            foreach (var condition in ((CMqCondExpressionCol)QueryDefinition).Conditions)
            {
                string column = "[" + condition.Field.TableName + "].[" + condition.Field.FieldName + "]";
                conditions.Add(whereHelper.FormatCondition(column, condition.Operator, condition.Value, condition.Field.DataType, (int)providerType, ChoiceFieldsByValue));
            }
            return string.Join(" AND ", conditions);
        }
    }
}
