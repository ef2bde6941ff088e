/*
 * Static helpers that wrap COM components for string, ADO and SQL-building work and turn
 * possibly-null ADO field values into .NET values with defaults. Each COM helper sits in a private
 * static field that its Init method creates on first use, so every public wrapper calls its Init
 * before delegating. The IfNull family checks for null or DBNull first, then converts, and on a
 * conversion error it usually logs and returns a default instead of throwing. Data stores are
 * found by type key through GetObjectFromArray and then opened; those connections back the ID,
 * existence and property queries. The SQL clause builders set up a new SQL engine on every call
 * from the project's data stores and fields.
 */
using System;
using System.Text;
using System.Globalization;
using MqCenX20;
using MqDBTools404;
using ADODB;

using MqUtilsNET;
using MqEventLog = MqUtilsNET.MqEventLog;
using MqException = MqUtilsNET.MqException;

namespace MqCenUtilsNET
{
	public partial class MqCenUtils
	{
		/// <summary>
		/// Shared by all string wrappers below; it stays null until InitMqStringManipulation runs,
		/// and that one instance is then reused by every later call.
		/// </summary>
		private static Mqsysutils40.CMqStringManipulation mqStringManipulation;
		private static void InitMqStringManipulation()
		{
			if (mqStringManipulation == null)
			{
				mqStringManipulation = new Mqsysutils40.CMqStringManipulation();
			}
		}
		/// <summary>
		/// Returns "" for a missing Field object or a DBNull value, and otherwise converts through
		/// the object overload. An exception while reading the value is logged and "" is returned.
		/// </summary>
		public static string IfNull(Field field) // Replaced by MqUtilsNET.DataConversion.IfNull
		{
			string returnValue = "";
			try
			{
				if (! IsNullValue(field))
				{	// Make sure there's a value first
					returnValue = IfNull(field.Value);
				}  // Make sure there's a value first
			}
			catch (Exception e)
			{
				MqUtilsNET.MqEventLog.LogError(e);
			}
			return returnValue;
		}
		/// <summary>
		/// All handling of null and DBNull here is done by DataConversion.IfNull; this overload
		/// adds nothing of its own.
		/// </summary>
		public static string IfNull(object field)
		{
			return DataConversion.IfNull(field);
		}
		/// <summary>
		/// A missing Field object counts as null, just like a DBNull value. An empty string or zero
		/// is not null and returns false. If reading Value throws, the error is logged and false is
		/// returned, so callers will go on to read the value.
		/// </summary>
		public static bool IsNullValue(Field field)
		{
			try
			{	//If field.Value Is Null Then (Not valid for character fields)
				bool returnValue = false;
                if (field == null)
                {  /* an empty condition for lastchanged works if compared to a date,
                    * but it has no field object because it isn't really a field...
                    * so it causes a crash with MqCenUtils.IsNullValue( which was causing
                    * problem with sorting */
                    returnValue = true;
                }
                else if (field.Value is DBNull)
				{
					returnValue = true;
				}
				return returnValue;
			}
			catch (Exception e)
			{
				MqUtilsNET.MqEventLog.LogError(e);
				return false;
			}
		}

		public static string URLEncode(string stringToEncode)
		{
			InitMqStringManipulation();
			return mqStringManipulation.URLEncode(stringToEncode);
		}
		public static string URLDecode(string stringToDecode)
		{
			InitMqStringManipulation();
			return mqStringManipulation.URLDecode(stringToDecode);
		}
        public static string HTMLEncode(string stringToEncode)
        {
            InitMqStringManipulation();
            // The COM method takes the string by ref, so it gets this parameter's local copy and
            // the caller's variable is never reassigned.
            return mqStringManipulation.MqHtmlEncode(ref stringToEncode);
        }

		/// <summary>
		/// Does not use the COM helper. TrimStart and TrimEnd treat each constant as a set of
		/// characters and strip every leading or trailing run of them, not one matching pair. A
		/// null argument throws NullReferenceException, which is not caught here.
		/// </summary>
		public static string UnbracketString(string stringToUnBracket)
		{
            stringToUnBracket = stringToUnBracket.TrimStart(Constants.BEGINNING_BRAKET.ToCharArray());
            stringToUnBracket = stringToUnBracket.TrimEnd(Constants.END_BRAKET.ToCharArray());
            return stringToUnBracket;
		}
		public static string BracketString(string stringToBracket)
		{
			InitMqStringManipulation();
			return mqStringManipulation.BracketString(stringToBracket);
		}
		/// <summary>
		/// skipIfAlready is copied into a local because the COM method takes the flag by ref.
		/// </summary>
		public static string SurroundString(string stringToSurrond, string surroundString, bool skipIfAlready)
		{
			InitMqStringManipulation();
			bool skipIf = skipIfAlready;
			return mqStringManipulation.SurroundString(stringToSurrond, surroundString, ref skipIf);
		}
		/// <summary>
		/// Same as the three-argument overload with skipIfAlready fixed to true.
		/// </summary>
		public static string SurroundString(string stringToSurrond, string surroundString)
		{
			InitMqStringManipulation();
			bool skipIf = true;
			return mqStringManipulation.SurroundString(stringToSurrond, surroundString, ref skipIf);
		}
		/// <summary>
		/// Surrounds the string with "#", skipping as the overloads above do when skipIfAlready is
		/// true.
		/// </summary>
		public static string SurroundStringSharp(string stringToSurrond)
		{
			InitMqStringManipulation();
			bool skipIf = true;
			return mqStringManipulation.SurroundString(stringToSurrond, "#", ref skipIf);
		}
		/// <summary>
		/// Both the encrypt and decrypt wrappers pass a local copy by ref to the shared string
		/// helper.
		/// </summary>
		public static string Encrypt(string stringToEncrypt)
		{
			InitMqStringManipulation();
			return mqStringManipulation.MqEncrypt(ref stringToEncrypt);
		}
		public static string Decrypt(string stringToDecrypt)
		{
			InitMqStringManipulation();
			return mqStringManipulation.MqDecrypt(ref stringToDecrypt);
		}

		/// <summary>
		/// Lazily created number helper, set up the same way as the string helper.
		/// </summary>
		private static Mqsysutils40.CMqNumberManipulation mqNumberManipulation;
		private static void InitMqNumberManipulation()
		{
			if (mqNumberManipulation == null)
			{
				mqNumberManipulation = new Mqsysutils40.CMqNumberManipulation();
			}
		}
		/// <summary>
		/// Returns 0 for a missing or DBNull field. The object overload logs its own errors, so
		/// this catch mainly covers failures while reading field.Value.
		/// </summary>
		public static int IfNullL(Field field)
		{
			int returnValue = 0;
			try
			{
				if (! IsNullValue(field))
				{
					returnValue = IfNullL(field.Value);
				}
				return returnValue;
			}
			catch (Exception e)
			{
				MqUtilsNET.MqEventLog.LogError(e);
				return returnValue;
			}
		}
		/// <summary>
		/// Tries Int32 first and falls back to Int16 only if that throws. For example, boxed 3.7
		/// becomes 4 through Convert.ToInt32's rounding. A value too large for Int32, such as 3e10,
		/// also fails in Int16, so the error is logged and 0 is returned.
		/// </summary>
		public static int IfNullL(object field)
		{
			int returnValue = 0;
			
			try
			{
				// DBNull.Value is a singleton, so this reference comparison is enough to detect
				// it.
				if (field != null && field != DBNull.Value)
				{	// sometimes we need to test Int16 but sometimes Int32
					bool resultIs32 = false;
					try
					{
						returnValue = Convert.ToInt32(field);
						resultIs32 = true;
					}
						// Just to test if we should
					catch
					{
					} // Just to test if we should

					if (! resultIs32)
					{
						returnValue = Convert.ToInt16(field);
					}
				}
			}
			catch (Exception e)
			{
				MqUtilsNET.MqEventLog.LogError(e);
				return returnValue;
			}

			return returnValue;
		}
		/// <summary>
		/// One shared ADO helper, used by the close methods and by GetNewID.
		/// </summary>
		private static MqDBTools404.CMQADOUtilities mqADOUtilities;
		private static void InitMqADOUtilities()
		{
			if (mqADOUtilities == null)
			{
				mqADOUtilities = new MqDBTools404.CMQADOUtilities();
			}
		}
		/// <summary>
		/// The recordset is passed by ref to the COM method, but only this parameter's copy can be
		/// reassigned there, never the caller's variable.
		/// </summary>
		public static void CloseRecordsetADO(Recordset recordSet)
		{
			InitMqADOUtilities();
			mqADOUtilities.CloseRecordsetADO(ref recordSet);
		}
		public static void CloseConnection(Connection connection)
		{
			InitMqADOUtilities();
			mqADOUtilities.CloseConnection(ref connection);
		}

		/* This === GetMaxID in MqCenUtils.cls but returns the next ID instead */
		public static int GetNewID(Connection connection, string tableName, string fieldName)
		{
			return GetNewID(connection, tableName, fieldName, string.Empty);
		}
		/// <summary>
		/// Returns the current maximum plus one, with 1 as the lowest result. A maximum of 41 gives
		/// 42; if GetMaxID returns 0 or any negative value, the result is 1. An empty whereClause,
		/// as passed by the shorter overload, is sent to GetMaxID unchanged.
		/// </summary>
		public static int GetNewID(Connection connection, string tableName, string fieldName, string whereClause)
		{
			int returnValue = 0;

			InitMqADOUtilities();
			returnValue = mqADOUtilities.GetMaxID(ref connection, ref tableName, ref fieldName, ref whereClause) + 1;
			if (returnValue <= 0)
			{
				returnValue = 1;
			}
			return returnValue;
		}

		/// <summary>
		/// Typed as the interface but created as the MqSQL10 class on first use.
		/// </summary>
		private static MqCenInt.IMqSQLWhereHelper mqSQLWhereHelper;
		private static void InitMqSQLWhereHelper()
		{
			if (mqSQLWhereHelper == null)
			{
				mqSQLWhereHelper = new MqSQL10.CMqSQLWhereHelper();
			}
		}
		/// <summary>
		/// dataType and executionProviderType are plain integers passed straight through to the
		/// helper.
		/// </summary>
		public static string FormatValue(string valueString, int dataType, int executionProviderType, bool choiceFieldsByValue)
		{
			InitMqSQLWhereHelper();
			return mqSQLWhereHelper.FormatValue(valueString, dataType, executionProviderType, choiceFieldsByValue);
		}
		public static string FormatColumn(string sqlColumn, int dataType, int executionProviderType)
		{
			InitMqSQLWhereHelper();
			return mqSQLWhereHelper.FormatColumn(sqlColumn, dataType, executionProviderType);
		}
		public static string FormatCondition(string sqlColumn, string operatorValue, string valueString, int dataType, int executionProviderType, bool choiceFieldsByValue)
		{
			InitMqSQLWhereHelper();
			
			return mqSQLWhereHelper.FormatCondition(sqlColumn, operatorValue, valueString, dataType, executionProviderType, choiceFieldsByValue);
		}

		public static bool IsNumeric(object valueToCheck)
		{
			try
			{
				Convert.ToDouble(valueToCheck);
				return true;
			}
			catch (Exception e)
			{
				MqUtilsNET.MqEventLog.LogError(e);
				return false;
			}
		}

		/// <summary>
		/// The empty mask means FormatMask is left untouched on each item.
		/// </summary>
		public static string Dictionary_ToString(Scripting.Dictionary dictionary, string fieldDelimiter, string childrenFieldDelimiter, bool encodeFields)
		{
			return Dictionary_ToString(dictionary, fieldDelimiter, childrenFieldDelimiter, encodeFields, string.Empty);
		}

        // this was replaced by a much better method: Dictionary_ToString
        public static string Dictionary_ToString_OLD(Scripting.Dictionary dictionary, string fieldDelimiter, string childrenFieldDelimiter, bool encodeFields, string strFormatMask) // ByVal
        {
            try
            {
                StringBuilder returnValue = new StringBuilder();
                if (dictionary.Count > 0)
                {	// Make sure there's something
                    // The keys must be integers: each one is cast to int and matched in
                    // GetObjectFromArray, which also needs int keys. The Keys and Items arrays are
                    // read again on every loop pass.
                    Array objects = (Array)dictionary.Keys();
                    for (int i = objects.GetLowerBound(0); i <= objects.GetUpperBound(0); i++)
                    {	// Loop thru them
                        Array items = (Array)dictionary.Items();
                        MqCenInt.IMqSerializable itemToSend = (MqCenInt.IMqSerializable)GetObjectFromArray(items, (Array)dictionary.Keys(), (int)objects.GetValue(i));

                        if (itemToSend != null)
                        {
                            itemToSend.EncodeFields = encodeFields;
                            itemToSend.FieldDelimiter = childrenFieldDelimiter;
                            if (strFormatMask.Length > 0)
                            {	// We want to set custom mask only if required because by default the mask is None and if we specifically set the mask to None here when none is desired it causes errors.
                                itemToSend.FormatMask = strFormatMask;
                            }
                            returnValue.Append(itemToSend.ToString()); // description items return description but also child dictionaries item which they carry.
                            returnValue.Append(fieldDelimiter);
                        }
                    }
                }

                return returnValue.ToString();
            }
			catch (Exception e)
			{
				MqUtilsNET.MqEventLog.LogError(e);
				return string.Empty;
			}
		}

		/// <summary>
		/// Reads items in dictionary order, skips nulls, and casts each item to IMqSerializable.
		/// Each item gets its encoding flag, child delimiter and optional mask before ToString is
		/// called. The delimiter follows every item, including the last: two items A and B with "|"
		/// give "A|B|". An empty dictionary gives "". A null dictionary or an item that is not
		/// IMqSerializable is logged and returns "", and any partial output is dropped.
		/// </summary>
		public static string Dictionary_ToString(Scripting.Dictionary dictionary, string fieldDelimiter, string childrenFieldDelimiter, bool encodeFields, string strFormatMask) // ByVal
		{
			try
			{
				StringBuilder stringBuilder = new StringBuilder();
				if (dictionary.Count > 0)
				{	// Make sure there's something
					Array items = (Array)dictionary.Items();
					for (int i = items.GetLowerBound(0); i <= items.GetUpperBound(0); i++)
					{	// Loop thru them
                        MqCenInt.IMqSerializable itemToSend = (MqCenInt.IMqSerializable)items.GetValue(i);

						if (itemToSend != null)
						{
							itemToSend.EncodeFields = encodeFields;
							itemToSend.FieldDelimiter = childrenFieldDelimiter;
							if (strFormatMask.Length > 0)
							{	// We want to set custom mask only if required because by default the mask is None and if we specifically set the mask to None here when none is desired it causes errors.
								itemToSend.FormatMask = strFormatMask;
							}
							stringBuilder.Append(itemToSend.ToString()); // description items return description but also child dictionaries item which they carry.
							stringBuilder.Append(fieldDelimiter);
						}
					}
				}

				return stringBuilder.ToString();
			}
			catch (Exception e)
			{
				MqUtilsNET.MqEventLog.LogError(e);
				return string.Empty;
			}
		}

	    /// <summary>
	    /// Uses the store type's integer value as the key. Returns null when no store has that key
	    /// or when reading the collection fails.
	    /// </summary>
	    public static MqDBTools404.CMqDataStore GetDataStore(MqDBTools404.CMqDataStoreCollection dataStoreCollection, MqDBTools404.cenDataStoreType dataStoreType)
	    {
	        try
	        {
	            Array dataStores = (Array)dataStoreCollection.ItemsArray();
	            return (MqDBTools404.CMqDataStore)GetObjectFromArray(dataStores, (Array)dataStoreCollection.Keys(), (int)dataStoreType);
	        }
	        catch (Exception e)
	        {
	            MqEventLog.LogError(e);
	            return null;
	        }
	    }

		/// <summary>
		/// Uses cenDSEnsureOpenConnection by default.
		/// </summary>
		public static ADODB.Connection GetDefConnection(MqDBTools404.CMqDataStoreCollection dataStoreCollection)
		{
			return GetDefConnection(dataStoreCollection, MqDBTools404.cenDSConnectionReturnEnum.cenDSEnsureOpenConnection);
		}
		/// <summary>
		/// There is no catch here. If the collection has no default store, GetDataStore returns
		/// null and the GetConnection call throws to the caller.
		/// </summary>
		public static ADODB.Connection GetDefConnection(MqDBTools404.CMqDataStoreCollection dataStoreCollection, MqDBTools404.cenDSConnectionReturnEnum dsConnection)
		{
			MqDBTools404.CMqDataStore dataStore = GetDataStore(dataStoreCollection, cenDataStoreType.cenDef);
			return dataStore.GetConnection(ref dsConnection);
		}
		public static ADODB.Connection GetDatConnection(MqDBTools404.CMqDataStoreCollection dataStoreCollection)
		{
			return GetDatConnection(dataStoreCollection, MqDBTools404.cenDSConnectionReturnEnum.cenDSEnsureOpenConnection);
		}
		/// <summary>
		/// Like the default-store version, it throws to the caller when no data store of this type
		/// exists.
		/// </summary>
		public static ADODB.Connection GetDatConnection(MqDBTools404.CMqDataStoreCollection dataStoreCollection, MqDBTools404.cenDSConnectionReturnEnum dsConnection)
		{
			MqDBTools404.CMqDataStore dataStore = GetDataStore(dataStoreCollection, MqDBTools404.cenDataStoreType.cenDat);
			return dataStore.GetConnection(ref dsConnection);
		}
		/// <summary>
		/// Unlike the other two store getters, there is no overload to choose the connection mode;
		/// it always asks for an open connection.
		/// </summary>
		public static ADODB.Connection GetUsersConnection(MqDBTools404.CMqDataStoreCollection dataStoreCollection)
		{
			MqDBTools404.CMqDataStore dataStore = GetDataStore(dataStoreCollection, MqDBTools404.cenDataStoreType.cenUsers);
			MqDBTools404.cenDSConnectionReturnEnum type = MqDBTools404.cenDSConnectionReturnEnum.cenDSEnsureOpenConnection;
			return dataStore.GetConnection(ref type);
		}
        /// <summary> CMqProject.Fields.FindNextFieldIDByName </summary>
		public static int GetFieldID(MqCenX20.CMqProject project, string fieldName)
		{
			try
			{
				string name = fieldName;
				int returnNextFieldID = 0;
				return project.Fields.FindNextFieldIDByName(ref name, ref returnNextFieldID);
			}
			catch (Exception e)
			{
				MqEventLog.LogError(e);
				return -1;
			}	
		}
		/// <summary>
		/// Any failure, including a lookup that throws for an unknown ID, is logged and returns "".
		/// </summary>
		public static String GetFieldName(MqCenX20.CMqProject project, int fieldID)
		{
			try
			{
				return project.Fields.Item(fieldID).FieldName;
			}
			catch (Exception e)
			{
				MqEventLog.LogError(e);
				return string.Empty;
			}
		}
        /// <summary>
        /// Unlike the int overload, this one rethrows parse failures after wrapping and logging
        /// them. Convert.ToInt32 turns a null string into 0, so null looks up field 0.
        /// </summary>
        public static String GetFieldName(MqCenX20.CMqProject project, string fieldID)
		{
			try
			{
				return GetFieldName(project, System.Convert.ToInt32(fieldID));
			}
			catch (Exception e)
			{
				throw MqEventLog.LogError(MqException.Wrap(e));
			}
		}

		/// <summary>
		/// Checks by indexing the field and catching the error when it is absent. That means every
		/// check for a missing field writes an Error-level log entry.
		/// </summary>
		public static bool FieldExistsInRec(ADODB.Recordset recordset, string fieldName)
		{
			try
			{
				string name = recordset.Fields[fieldName].Name;
				return true;
			}
			catch (Exception e)
			{
				MqUtilsNET.MqEventLog.LogError(e, MqEventLog.EventLogLevel.Error);
				return false;
			}
		}
		/// <summary>
		/// Writes only when the current value is null or Equals says it differs. A DBNull current
		/// value never equals a non-DBNull value, so a write happens. Equals is type-sensitive, so
		/// Int16 5 against Int32 5 also writes. Returns true whenever the field exists, even if
		/// nothing was written, and false if the field is missing or the write throws.
		/// </summary>
		public static bool SetFieldValue(ADODB.Recordset recordset, string fieldName, Object valueToSet)
		{
			try
			{
				if (FieldExistsInRec(recordset, fieldName))
				{
					bool changed = true;
                    object fieldValue = recordset.Fields[fieldName].Value;
					if (fieldValue != null)
					{
						if (fieldValue.Equals(valueToSet))
						{
							changed = false;
						}
					}
					if (changed)
					{
						recordset.Fields[fieldName].Value = valueToSet;
					}
					return true;
				}
				else
				{
					return false;
				}
			}
			catch (Exception e)
			{
				MqUtilsNET.MqEventLog.LogError(e);
				return false;
			}
		}
        /// <summary>
        /// Returns true only when a write happened. A DBNull field is always written. A non-string
        /// value makes the cast throw, which is logged and returns false. A value equal to
        /// valueToSet, or a plain null (not DBNull), is left alone and returns false.
        /// </summary>
        public static bool SetFieldValue_String(Field field, string valueToSet)
        {
            try
            {
                if (Convert.IsDBNull(field.Value))
                {
                    field.Value = valueToSet;
                    return true;
                }
                else
                {

                    string strValue = (string)field.Value;
                    if (strValue != null && strValue != valueToSet)
                    {   //field.Value.ToString is not going to work here because we expect nulls or "" for fields
                        // that we don't want to show
                        field.Value = valueToSet;
                        return true;
                    }
                    return false;
                }
            }
            catch (Exception e)
            {
                MqUtilsNET.MqEventLog.LogError(e);
                return false;
            }
        }

		/// <summary>
		/// Scans the keys one by one and compares them as strings with a case-sensitive Equals, so
		/// integer key 7 matches "7". This relies on Items and Keys returning the same order. The
		/// first match wins, and no match returns null. A null key throws inside the try, is
		/// logged, and returns null.
		/// </summary>
		public static object Dictionary_GetItem(Scripting.Dictionary dictionary, string key)
		{
			try
			{
				Array items = (Array)dictionary.Items();
				Array actualKeys = (Array)dictionary.Keys();
				int i = 0;
				foreach (Object actualKey in actualKeys)
				{
					if (key.Equals(actualKey.ToString()))
					{
						return items.GetValue(i);
					}
					i++;
				}
                return null;
			}
			catch (Exception e)
			{
				MqUtilsNET.MqEventLog.LogError(e);
				return null;
			}

		}
		// Pre condition: The count of both the "list" arrays MUST be the SAME.
		public static object GetObjectFromArray(Array list, Array keys, int key)
		{
			try
			{	// The "keys" array holds the actual "keys" for the list array items.
				int i = 0;
				// Each key is unboxed to int, so string or Int16 keys throw InvalidCastException,
				// which is logged and returns null. The counter starts at 0 whatever the key
				// array's lower bound is, so list must be zero-based. With duplicate keys, the
				// first position wins.
				foreach (int key2 in keys)
				{
					if (key2 == key)
					{
						return list.GetValue(i);
					}
					i++;
				}
                return null;
			}
			catch (Exception e)
			{
				MqUtilsNET.MqEventLog.LogError(e);
				return null;
			}

		}
		/// <summary>
		/// Returns DateTime.MinValue for null or DBNull. Otherwise the value is turned into text
		/// and parsed with the current culture, then with en-US, en-CA, en-GB and fr-CA in that
		/// order. A DateTime input goes through its own current-culture text, so sub-second parts
		/// are lost.
		/// </summary>
		public static System.DateTime IfNullDate(object fieldValue)
		{
			System.DateTime returnValue = new System.DateTime();
            if (fieldValue != null && fieldValue != System.DBNull.Value)
			{
				// a plain cast will not work if the value comes from an Excel file because Excel does not have a concept of DateTime it uses Double for Date and may have only Time or only Date or Date AND Time filled in the same collection
				string strDate = fieldValue.ToString();
				CultureInfo culture = null;
				for (int dateParse = 1; dateParse < 6; dateParse++)
				{
					try
					{
						switch (dateParse)
						{
							case 1:
								returnValue = System.DateTime.Parse(strDate);
								// Setting the counter to 6 ends the loop after the increment, so
								// the first culture that succeeds wins.
								dateParse = 6; // get out
								break;
							case 2:
								culture = new CultureInfo("en-US");
								// used pattern "yyyy/MM/dd" provided from treeview
								returnValue = System.DateTime.Parse(strDate, culture);
								dateParse = 6; // get out
								break;
							case 3:
								culture = new CultureInfo("en-CA");
								// used pattern "yyyy/MM/dd" provided from treeview
								returnValue = System.DateTime.Parse(strDate, culture);
								dateParse = 6; // get out
								break;
							case 4:
								culture = new CultureInfo("en-GB");
								// used pattern "yyyy/MM/dd" provided from treeview
								returnValue = System.DateTime.Parse(strDate, culture);
								dateParse = 6; // get out
								break;
							case 5:
								culture = new CultureInfo("fr-CA");
								// used pattern "yyyy/MM/dd" provided from treeview
								returnValue = System.DateTime.Parse(strDate, culture);
								dateParse = 6; // get out
								break;
						}
					}
					catch (Exception e1)
					{
						// Only the last culture's failure is logged. If all five fail,
						// DateTime.MinValue is returned.
						if (dateParse == 5)
						{
								MqEventLog.LogError(e1 + "\nString passed:" + strDate);
						}
					}
				}
			}
			return returnValue;
		}

		/// <summary>
		/// Returns DateTime.MinValue for a missing or DBNull field; otherwise it defers to the
		/// object overload's culture fallbacks.
		/// </summary>
		public static DateTime IfNullDate(ADODB.Field field)
		{
			DateTime returnValue = new DateTime();
			try
			{
				if (! IsNullValue(field))
				{	// Make sure there's a value first
					returnValue = IfNullDate(field.Value);
				}  // Make sure there's a value first
				return returnValue;
			}
			catch (Exception e)
			{
				MqUtilsNET.MqEventLog.LogError(e);
				return returnValue;
			}
		}
		public static decimal IfNullCurrency(ADODB.Field field)
		{
			decimal returnValue = 0;
			try
			{
				bool convertedDecimal = false;
				if (! IsNullValue(field))
				{
					try
					{
						returnValue = (decimal)field.Value;
						convertedDecimal = true;
					}
					catch
					{
					}
					if (! convertedDecimal)
					{
						returnValue = (decimal)Convert.ToDouble(field.Value);
					}
				}
				return returnValue;
			}
			catch (Exception e)
			{
				MqUtilsNET.MqEventLog.LogError(e);
				return returnValue;
			}

		}
		/// <summary>
		/// Same two-step conversion as the Field overload, but it checks for null and DBNull
		/// itself.
		/// </summary>
		public static decimal IfNullCurrency(object fieldValue)
		{
			decimal returnValue = 0;
			try
			{
				bool convertedDecimal = false;
				if (fieldValue != null && fieldValue != DBNull.Value)
				{
					try
					{
						returnValue = (decimal)fieldValue;
						convertedDecimal = true;
					}
					catch
					{
					} // Just to test if we should
					if (! convertedDecimal)
					{
						returnValue = (decimal)Convert.ToDouble(fieldValue);
					}
				}
				return returnValue;
			}
			catch (Exception e)
			{
				MqUtilsNET.MqEventLog.LogError(e);
				return returnValue;
			}
		}

		/// <summary>
		/// Unboxing needs the stored value to be a real bool. An integer 1 throws, is logged, and
		/// returns false, unlike the object overload below.
		/// </summary>
		public static bool IfNullBoolean(ADODB.Field field)
		{
			bool returnValue = false;
			try
			{
				if ((! IsNullValue(field)))
				{	// Make sure there's a value first
					returnValue = (bool)field.Value;
				}  // Make sure there's a value first
				return returnValue;
			}
			catch (Exception e)
			{
				MqUtilsNET.MqEventLog.LogError(e);
				return returnValue;
			}
		}
		/// <summary>
		/// Convert.ToBoolean accepts numbers (non-zero is true) and the strings "True" and "False".
		/// Other strings throw, are logged, and return false.
		/// </summary>
		public static bool IfNullBoolean(object field)
		{
			bool returnValue = false;
			try
			{
                if (field != null && field != DBNull.Value)
				{
					returnValue = Convert.ToBoolean(field);
				}
				return returnValue;
			}
			catch (Exception e)
			{
				MqUtilsNET.MqEventLog.LogError(e);
				return returnValue;
			}
		}

		
		/// <summary>
		/// Unlike the other IfNull methods, conversion errors are dropped without logging and 0 is
		/// returned.
		/// </summary>
		public static double IfNullDouble(ADODB.Field field)
		{
			double returnValue = 0;
			try
			{
				if (! IsNullValue(field))
				{	// Make sure there's a value first
					returnValue = Convert.ToDouble(field.Value);
				}
				return returnValue;
			}
			catch (Exception)
			{
				return returnValue;
			}
		}

		/// <summary>
		/// Passes an out variable to the five-argument version and discards the found ID.
		/// </summary>
		public static bool FieldValueExistInTable(CMqDataStore dataStore, string table, string field, string fieldValue)
		{
			int foundRecordID = 0;
			return FieldValueExistInTable(dataStore, table, field, fieldValue, out foundRecordID);
		}
		/// <summary>
		/// fieldValue goes into the query text unchanged, so callers must pass it already formatted
		/// as a SQL literal, for example quoted text from FormatValue. Only the first row is read.
		/// On a match this returns true and that row's nID; otherwise it returns false and the ID
		/// stays -1.
		/// </summary>
		public static bool FieldValueExistInTable(CMqDataStore dataStore, string table, string field, string fieldValue, out int foundRecordID)
		{
			bool returnValue = false;
			foundRecordID = -1;
			try
			{
				string sql = "SELECT {0} FROM {1} WHERE {2} = {3}";
				string strSQLExec = string.Format(sql, BracketString("nID"), BracketString(table), BracketString(field), fieldValue);
				ADODB.Recordset rst = new ADODB.Recordset();
				cenDSConnectionReturnEnum connectionToReturn = cenDSConnectionReturnEnum.cenDSEnsureOpenConnection;
				rst.Open(strSQLExec, dataStore.GetConnection(ref connectionToReturn), CursorTypeEnum.adOpenKeyset, ADODB.LockTypeEnum.adLockOptimistic, 1);
				if (!rst.EOF)
				{
					returnValue = true;
					foundRecordID = IfNullL(rst.Fields["nID"]);
				}
				CloseRecordsetADO(rst);
				return returnValue;
			}
			catch (Exception e)
			{
				MqUtilsNET.MqEventLog.LogError(e);
				return returnValue;
			}
		}
		/// <summary>
		/// whereClause follows the table name after a space and must include its own WHERE keyword.
		/// An empty clause matches any row, which returns true and the first row's nID.
		/// </summary>
		public static bool FieldValueExistInTable(CMqDataStore dataStore, string table, string whereClause, out int foundRecordID)
		{
			bool returnValue = false;
			foundRecordID = -1;
			try
			{
				string strSQLExec = string.Format("SELECT {0} FROM {1} {2}", BracketString("nID"), BracketString(table), whereClause);
				ADODB.Recordset rst = new ADODB.Recordset();
				cenDSConnectionReturnEnum connectionToReturn = cenDSConnectionReturnEnum.cenDSEnsureOpenConnection;
				rst.Open(strSQLExec, dataStore.GetConnection(ref connectionToReturn), CursorTypeEnum.adOpenKeyset, ADODB.LockTypeEnum.adLockOptimistic, 1);
				if (!rst.EOF)
				{
					returnValue = true;
					foundRecordID = IfNullL(rst.Fields["nID"]);
				}
				CloseRecordsetADO(rst);
				return returnValue;
			}
			catch (Exception e)
			{
				MqUtilsNET.MqEventLog.LogError(e);
				return returnValue;
			}
		}
		/// <summary>
		/// Builds a new engine on every call. Macros are set up from the default store, the project
		/// folder and the app object. The main store is the one GetMainDSType_DataView picks for
		/// the collect type, and its provider type is given to the engine. ChoiceFieldsByValue is
		/// set before Initialize. On failure this logs and returns null, and callers then fail
		/// inside their own try and return "".
		/// </summary>
		public static MqSQL10.CMqSQLEngine GetInitializedSqlEngine(MqCenX20.IMqCenApp cenApp, MqCenX20.CMqProject project, MqCenInt.IMqCondExpressionCol expressions)
		{
			try
			{
				MqDBTools404.CMqDataStoreCollection dataStores = project.GetAllDataStores();
				MqDBTools404.CMqDataStore defDS = GetDataStore(dataStores, cenDataStoreType.cenDef);
				string executionPath = project.ProjectFolder;
				object appObj = cenApp;
				MqSQL10.CMqMacroCollection macroCol = new MqSQL10.CMqMacroCollection();
				macroCol.Initialize(ref defDS, ref executionPath, ref appObj);

			    var mainFieldCol = project.Fields;

                MqDBTools404.cenDataStoreType dataStoreType;
				dataStoreType = MqFieldColHelper.GetMainDSType_DataView((int)cenDS_TypeDefs.cenDS_cenCollect, mainFieldCol);
				MqDBTools404.CMqDataStore mainDS = GetDataStore(dataStores, dataStoreType);
				MqDBTools404.cenProviderType mainPT = mainDS.GeneralProviderType;
				MqSQL10.CMqSQLEngine sqlEngine = new MqSQL10.CMqSQLEngine();
				sqlEngine.ChoiceFieldsByValue = false;
				sqlEngine.Initialize(ref dataStores, ref mainFieldCol, ref mainPT, ref macroCol);

				return sqlEngine;
			}
			catch (Exception e)
			{
				MqEventLog.LogError(e);
				return null;
			}
		} // End InitializedSQLEngine
		/// <summary>
		/// Only the expressions of collect field-table type go to GetFrom, with no forced joined
		/// tables. The result is Constants.SQL_FROM followed by the engine's FROM text.
		/// </summary>
		public static string GetConditionsSQL_From(MqCenX20.IMqCenApp cenApp, MqCenX20.CMqProject project, MqCenInt.IMqCondExpressionCol expressions)
		{
			try
			{
				MqSQL10.CMqSQLEngine sqlEngine = GetInitializedSqlEngine(cenApp, project, expressions);
				Object unprocessedConditions = expressions.GetFieldsOfType((int)cenFieldTableTypeDefs.cenCollect);
				MqSQL10.CMqJoinedTableCol forceJoinedTables = null;
				return Constants.SQL_FROM + sqlEngine.GetFrom(ref unprocessedConditions, ref forceJoinedTables);
			}
			catch (Exception e)
			{
				MqEventLog.LogError(e);
				return string.Empty;
			}
		}
		public static string GetConditionsSQL_FromWhere(MqCenX20.IMqCenApp cenApp, MqCenX20.CMqProject project, MqCenInt.IMqCondExpressionCol expressions)
		{
			try
			{
				MqSQL10.CMqSQLEngine sqlEngine = GetInitializedSqlEngine(cenApp, project, expressions);
				Object unprocessedConditions = expressions.GetFieldsOfType((int)cenFieldTableTypeDefs.cenCollect);
				MqSQL10.CMqJoinedTableCol forceJoinedTables = null;
				string strFromClause = sqlEngine.GetFrom(ref unprocessedConditions, ref forceJoinedTables);
				object subExpressions = expressions;
				int lngAddLimitToGroup = 0; //group number for the addLimit
				ADODB.Recordset rstLimits = null;
				// GetWhere gets the whole expression collection, limit group 0 and no limits
				// recordset. It runs on the same engine after GetFrom.
				string strWhereClause = sqlEngine.GetWhere(ref subExpressions, ref lngAddLimitToGroup, ref rstLimits);
				return Constants.SQL_FROM + strFromClause + Constants.SQL_WHERE + strWhereClause;
			}
			catch (Exception e)
			{
				MqEventLog.LogError(e);
				return string.Empty;
			}
		}
		public static string GetConditionsSQL_Where(MqCenX20.IMqCenApp cenApp, MqCenX20.CMqProject project, MqCenInt.IMqCondExpressionCol expressions, bool addWhereKeyword)
		{
			try
			{
				MqSQL10.CMqSQLEngine sqlEngine = GetInitializedSqlEngine(cenApp, project, expressions);
                Object unprocessedConditions = expressions.GetFieldsOfType((int)cenFieldTableTypeDefs.cenCollect);
				MqSQL10.CMqJoinedTableCol forceJoinedTables = null;
				// The FROM text is discarded here, but GetFrom still runs before GetWhere, the
				// same call order as in GetConditionsSQL_FromWhere.
				sqlEngine.GetFrom(ref unprocessedConditions, ref forceJoinedTables);
				object subExpressions = expressions;
				int lngAddLimitToGroup = 0; //group number for the addLimit
				ADODB.Recordset rstLimits = null;
				string strWhereClause = sqlEngine.GetWhere(ref subExpressions, ref lngAddLimitToGroup, ref rstLimits);
				string strReturn = string.Empty;
				if (addWhereKeyword)
				{
					strReturn = Constants.SQL_WHERE;
				}
				return strReturn + strWhereClause;
			}
			catch (Exception e)
			{
				MqEventLog.LogError(e);
				return string.Empty;
			}
		}

        /// <summary>
        /// Takes the year, month and day from the first argument and the hours, minutes and seconds
        /// from the second. Milliseconds are dropped and the result's Kind is Unspecified.
        /// </summary>
        public static DateTime MergeDateAndTime(DateTime dateOnly, DateTime timeOnly)
        {
            return new DateTime(dateOnly.Year, dateOnly.Month, dateOnly.Day, timeOnly.Hour, timeOnly.Minute, timeOnly.Second);
        }


        /// <summary>
        /// Reads tValue from the tblProperty row whose nID equals id, using a forward-only,
        /// read-only cursor on the project's default store. Returns "" when there is no row, when
        /// the value is null, or on error, and the error log includes the project name.
        /// </summary>
        public static string GetPropertyValue(MqCenX20.CMqProject project, int id)
		{

			try
			{
				string returnValue = string.Empty;
				string sql = "SELECT {0} FROM {1} WHERE {2} = {3}";
				string strSQLExec = string.Format(sql, BracketString("tValue"), BracketString("tblProperty"), BracketString("nID"), id.ToString());
				ADODB.Recordset rsRecordSet = new ADODB.Recordset();
				rsRecordSet.Open(strSQLExec, GetDefConnection(project.GetAllDataStores()), CursorTypeEnum.adOpenForwardOnly, LockTypeEnum.adLockReadOnly, 1);
				if (!(rsRecordSet.EOF))
				{
					returnValue = IfNull(rsRecordSet.Fields["tValue"]);
				}
				CloseRecordsetADO(rsRecordSet);
				return returnValue;
			}
			catch (Exception e)
			{
				string errMsg = "Project: " + project.ProjectName + "\r\n" + e.Message + "\r\n" + e.StackTrace;
				MqEventLog.LogError(errMsg);
				return string.Empty;
			}
		}

		/// <summary>
		/// Joins only the non-empty entries, so separators never double. For example, {"a", "",
		/// "b", null} with "," gives "a,b". A null list throws NullReferenceException, since
		/// nothing is caught here.
		/// </summary>
		public static string GetSeperatedString(string[] list, string seperator)
		{
			string returnString = string.Empty;
			bool hasBeenFilled = false;
			foreach (string item in list)
			{
				if (hasBeenFilled && item != null && item.Length > 0)
				{
					returnString += seperator;
				}
				if (item != null && item.Length > 0)
				{
					returnString += item;
					hasBeenFilled = true;
				}
			}
			return returnString;
		}

		/// <summary>
		/// Uses ';' as the separator.
		/// </summary>
		public static void ConvertAttachmentList_FullToSimple(string attachments, out string files, out string path)
		{
			ConvertAttachmentList_FullToSimple(attachments, out files, out path, ';');
		}

		/// <summary>
		/// For each non-empty entry, a file that exists adds only its file name and sets path to
		/// its directory, so the last existing file decides path. Entries that do not exist are
		/// kept as given. Each entry is logged. "C:\d\a.txt;b.txt", where only the first file
		/// exists, gives files "a.txt;b.txt" and path "C:\d". Errors, including a null list, are
		/// wrapped, logged and rethrown.
		/// </summary>
		public static void ConvertAttachmentList_FullToSimple(string attachments, out string files, out string path, char seperator)
		{
			try
			{
				files = string.Empty;
				path = string.Empty;
				if (attachments.Length > 0)
				{
					string[] splitAttachs = attachments.Split(seperator);

					for(int i=0; i < splitAttachs.Length; i++)
					{
						string file = splitAttachs[i];
						if (file.Length > 0)
						{
							MqEventLog.LogInformation("Verifying if attachment file [" + file + "] exists.", MqEventLog.EventLogLevel.Error);
							// The separator depends on the entry's position, not on earlier
							// output. So ";a" gives ";a", while "x;;y" gives "x;y" because the
							// empty middle entry is skipped entirely.
							if (i > 0)
							{
								files += seperator.ToString();
							}
							if (System.IO.File.Exists(file))
							{
								System.IO.FileInfo fileInfo = new System.IO.FileInfo(file);
								files += fileInfo.Name;
								path = fileInfo.DirectoryName;
							}
							else
							{
								files += file;
							}
						}
					}

				}
			}
			catch (Exception e)
			{
				throw MqEventLog.LogError(MqException.Wrap(e));
			}
		}

		public static string ConvertAttachmentList_SimpleToFull(string files, string path)
		{
			return ConvertAttachmentList_SimpleToFull(files, path, ';');
		}

		/// <summary>
		/// Joins every entry, empty ones included, to path with Path.Combine. "a.txt;b.txt" with
		/// "C:\d" gives "C:\d\a.txt;C:\d\b.txt". An empty entry gives path itself, and a rooted
		/// entry is kept as is. Errors are wrapped, logged and rethrown.
		/// </summary>
		public static string ConvertAttachmentList_SimpleToFull(string files, string path, char seperator)
		{
			try
			{
				string  attachments = string.Empty;
				if (files.Length > 0)
				{
					string[] splitAttachs = files.Split(seperator);

					
					for(int i=0; i < splitAttachs.Length; i++)
					{
						if (i > 0)
						{
							attachments += seperator.ToString();
						}
						attachments += System.IO.Path.Combine(path, splitAttachs[i]);

					}

				}
				return attachments;
			}
			catch (Exception e)
			{
				throw MqEventLog.LogError(MqException.Wrap(e));
			}
		}
		/// <summary>
		/// cenApp must actually be a CMqCensusSession, or the cast throws; that error is wrapped,
		/// logged and rethrown. Returns true only when the SMTP server setting is a non-empty
		/// string.
		/// </summary>
		public static bool SMTP_ServerHasBeenSet(IMqCenApp cenApp)
		{
			try
			{
				MqCenX20.CMqCensusSession cenSession = (MqCenX20.CMqCensusSession) cenApp;

				cenSetting setting = (cenSetting)Constants.SETTINGS_SMTP_SERVER;
				string settingValue = cenSession.GetSettingValue(ref setting); 
				return settingValue.Length > 0 ; 
			}
			catch (Exception e)
			{
				throw MqEventLog.LogError(MqException.Wrap(e));
			}
		}
	}
}
