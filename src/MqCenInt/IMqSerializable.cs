/*
 * COM interface for a component that writes itself to text, controlled by a delimiter, an encoding
 * switch and a format mask.
 */
namespace MqCenInt
{
    using System;
    using System.Runtime.InteropServices;

    [Guid("2370241E-FF9A-4E73-806C-782E205D2AAD")]
    [ComImport]
    public interface IMqSerializable
    {
        string FieldDelimiter
        {
            [DispId(0x68030003)]
            [return: MarshalAs(UnmanagedType.BStr)]
            get;
            [DispId(0x68030003)]
            [param: In, MarshalAs(UnmanagedType.BStr)]
            set;
        }
        /// <summary>
        /// A single DispId is shared by get and set, as COM property accessors require.
        /// </summary>
        bool EncodeFields
        {
            [DispId(0x68030001)]
            get;
            [param: In]
            [DispId(0x68030001)]
            set;
        }
        /// <summary>
        /// Declared with its own DispId, so a call through this interface goes to the COM object
        /// rather than to Object.ToString.
        /// </summary>
        [DispId(0x60030004)]
        [return: MarshalAs(UnmanagedType.BStr)]
        string ToString();
        string FormatMask
        {
            [DispId(0x68030005)]
            [return: MarshalAs(UnmanagedType.BStr)]
            get;
            [param: In, MarshalAs(UnmanagedType.BStr)]
            [DispId(0x68030005)]
            set;
        }
    }
}
