/*
 * COM interface that returns, as a VARIANT, the fields matching an integer type code.
 */
namespace MqCenInt
{
	using System;
	using System.Runtime.InteropServices;

	[Guid("49E690C5-EBF9-4C0D-A0D9-851207336804")]
	[ComImport]
	public interface IMqCondExpressionCol
	{
		[DispId(0x60030009)]
		[return: MarshalAs(UnmanagedType.Struct)]
		object GetFieldsOfType([In] int lngFieldType);
	}

}
