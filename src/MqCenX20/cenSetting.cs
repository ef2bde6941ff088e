/*
 * Numeric setting identifiers; the values skip 5 and jump to 301, so they are not a dense range.
 */
using System;
using System.Runtime.InteropServices;

namespace MqCenX20
{
	using System;
	using System.Runtime.InteropServices;

	[Guid("E8C8E1B7-F0AA-11D4-9773-0001032347A0")]
	public enum cenSetting
	{
		cenMonitorInterval = 1,
		cenSendShutdownMessage = 2,
		cenBackupFilesWhenReplacing = 3,
		cenSMTPserver = 4,
		cenTimeoutInterval = 6,
		cenDeleteAttachments = 301,
	}

}
