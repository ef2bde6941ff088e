using System;
using MqCenX20;
using ADODB;
using MqCenInt;

namespace MqCenUtilsNET
{
	public partial class MqFieldColHelper 
	{
		/// <summary>
		/// Overload that forwards to the three-argument form, passing null as the third argument.
		/// </summary>
		public static MqDBTools404.cenDataStoreType GetMainDSType_DataView(int DataViewID, MqDBTools404.CMqFieldCollection FieldCol)
		{
			return GetMainDSType_DataView(DataViewID, FieldCol, null);
		}
		/// <summary>
		/// The store of the first field of the data view, and of MainTableName when it is given;
		/// cenAny when no field fits.
		/// </summary>
		public static MqDBTools404.cenDataStoreType GetMainDSType_DataView(int DataViewID, MqDBTools404.CMqFieldCollection FieldCol, string MainTableName)
		{
			foreach (MqDBTools404.CMqField field in FieldCol)
			{
				if (field.DataViewID == DataViewID && (MainTableName == null || field.TableName == MainTableName))
				{
					return field.DataStoreType;
				}
			}
			return MqDBTools404.cenDataStoreType.cenAny;
		}

	}

	public class YesNo
	{
		public YesNo() {}
  /// <summary>
  /// Represents a Yes/No response
  /// </summary>
		public enum Values
		{
			/// <summary>
			/// Boolean response was Yes
			/// </summary>
			Yes = 1,
			/// <summary>
			/// Boolean response was No
			/// </summary>
			No = 2
		};
	}

	#region class EMailAddressHelper
	/// <summary>
	/// Provides mail address handling
	/// </summary>
	public class EMailAddressHelper
	{
		private string displayName;
		private string emailAddress;
		/// <summary>
		/// Null input throws, because Parse calls LastIndexOf on it before any check.
		/// </summary>
		public EMailAddressHelper(string fullAddress)
		{
            EMailAddressHelper.Parse(fullAddress, out displayName, out emailAddress);
		}
		public static string Build(string displayName, string email)
		{
			string returnValue = System.String.Empty;
			if ( email != null && email.Length > 0)
			{
				if (displayName != null && displayName.Length > 0)
				{
                    returnValue = "\"" + displayName + "\" <" + email + ">";
				}
				else
				{
					returnValue = email;
				}
			}
			return returnValue;
		}
		public static void Parse(string  fullAddress, out string displayName, out string email)
		{
			displayName = System.String.Empty;
			email = System.String.Empty;
			// The last '>' and the last '<' before it are used, so a display name may itself hold
			// '<' or '>'.
			int ix = fullAddress.LastIndexOf('<');
            int ix2 = fullAddress.LastIndexOf(">");
			if (ix > ix2 && ix2 != -1)
			{
				ix = fullAddress.LastIndexOf('<', ix2);
			}
			// Without both brackets in that order, the whole input counts as the address only if it
			// has an '@' after the first character; otherwise both outputs stay empty.
			if (ix == -1 || ix2==-1)
			{
				ix = fullAddress.LastIndexOf('@');
				if (ix > 0)
				{
					email = fullAddress;
				}
				return;
			}
			else
			{
                displayName = fullAddress.Substring(0, ix);
				displayName = displayName.Trim();
                if (displayName.EndsWith("\""))
                {
                    // Each quote is stripped only once, so a name wrapped in doubled quotes keeps
                    // the inner pair.
                    displayName = displayName.Substring(
                        0, displayName.Length - 1);
                }
                if (displayName.StartsWith("\""))
                {
                    displayName = displayName.Substring(1,
						displayName.Length - 1);
                }
				displayName = displayName.Trim();
                // Takes the text between the last '>' and the '<' before it.
                email = fullAddress.Substring(ix + 1, ix2-ix-1);
				email = email.Trim();
			}
		}

		/// <summary>
		/// Compares only the address parts, case-insensitively, so the display names never affect
		/// the result. Two inputs that both lack an address compare as equal.
		/// </summary>
		public static int CompareEMailAddresses(string email1, string email2)
		{
			string address1, address2, display;
			Parse(email1, out display, out address1);
			Parse(email2, out display, out address2);
			return System.String.Compare(address1, address2, true);
		}
		

	}

	#endregion
}
