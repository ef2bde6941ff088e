/*
 * COM interface of a SQL engine that builds WHERE and FROM clause text. Initialize receives all
 * data stores, the project fields, the provider type and optional macros. Every parameter is
 * passed by ref, so the COM side may replace the caller's objects.
 */
using System;
using System.Runtime.InteropServices;

namespace MqSQL10 {
    using ADODB;
    using MqDBTools404;
    using MqCenInt;

    [Guid("EF325431-9193-427F-A429-7A443ADE561A")]
    [ComImport]
    public interface _CMqSQLEngine {
        [DispId(0x60030003)]
        [return: MarshalAs(UnmanagedType.BStr)]
        string GetWhere([In, Out, MarshalAs(UnmanagedType.IDispatch)] ref object QueryDefinition, [In, Out, Optional] ref int lngDtsRecordID, [In, Out, Optional, MarshalAs(UnmanagedType.Interface)] ref Recordset recRevisionHistory);
        [DispId(0x60030007)]
        void Initialize([In, Out, MarshalAs(UnmanagedType.Interface)] ref CMqDataStoreCollection oAllDataStores, [In, Out, MarshalAs(UnmanagedType.Interface)] ref CMqFieldCollection oProjectFields, [In, Out] ref cenProviderType lngExecuterProviderType, [In, Out, Optional, MarshalAs(UnmanagedType.Interface)] ref CMqMacroCollection oMacros);
        /// <summary>
        /// Field IDs arrive as one VARIANT array, and the joined tables come back through the
        /// optional ref argument.
        /// </summary>
        [DispId(0x60030008)]
        [return: MarshalAs(UnmanagedType.BStr)]
        string GetFrom([In, Out, MarshalAs(UnmanagedType.Struct)] ref object varArrayOfAllFieldIDs, [In, Out, Optional, MarshalAs(UnmanagedType.Interface)] ref CMqJoinedTableCol oJoinedTables_Out);
        /// <summary>
        /// A readable and writable flag, with both accessors on one DispId.
        /// </summary>
        bool ChoiceFieldsByValue { [DispId(0x68030017)] get; [DispId(0x68030017)][param: In] set; }
    }
}
