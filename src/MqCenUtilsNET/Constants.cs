/*
 * Shared string pieces for building bracketed SQL, two table names, and the SMTP server setting as
 * its integer value.
 */
using System;
using MqCenX20;

namespace MqCenUtilsNET
{
	public class Constants
	{
		public const string BEGINNING_BRAKET = "[";
		public const string END_BRAKET = "]";
		public const string SQL_FROM = " FROM ";
		public const string SQL_WHERE = " WHERE ";
		public const string TBL_SLA = "tblSLA";
		public const string TBL_MAIL_INTEGRATION = "tblMailIntegration";
		public const int SETTINGS_SMTP_SERVER = (int)cenSetting.cenSMTPserver;
	}
}
