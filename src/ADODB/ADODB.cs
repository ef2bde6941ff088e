/*
 * COM interop declarations for ADO recordsets, fields and their enums. A recordset is opened with
 * Open, and its Fields collection is indexed to reach a Field. Field's Value is the default
 * member, so a bare field reference reads or writes Value. Per ADO, EOF and Fields are used after
 * Open succeeds.
 */
namespace ADODB {
    using System.Reflection;
    using System.Runtime.InteropServices;

    [Guid("0000051B-0000-0010-8000-00AA006D2EA4")]
    public enum CursorTypeEnum {
        /// <summary>
        /// -1 is Open's default cursor type and leaves the choice to the provider.
        /// </summary>
        adOpenUnspecified = -1,
        adOpenForwardOnly = 0,
        adOpenKeyset = 1,
        adOpenDynamic = 2,
        adOpenStatic = 3
    }

    [Guid("00000569-0000-0010-8000-00AA006D2EA4")]
    [ComImport]
    [DefaultMember("Value")]
    public interface Field : Field20, _ADO {
        string Name { [return: MarshalAs(UnmanagedType.BStr)] [DispId(1100)] get; }
        /// <summary>
        /// DispId 0 matches the DefaultMember attribute, so late-bound callers reach Value without
        /// naming it.
        /// </summary>
        object Value { [return: MarshalAs(UnmanagedType.Struct)][DispId(0)] get; [param: In][param: MarshalAs(UnmanagedType.Struct)][DispId(0)] set; }
    }

    [Guid("00000564-0000-0010-8000-00AA006D2EA4")]
    [ComImport]
    public interface Fields : Fields20, Fields15, _Collection, System.Collections.IEnumerable {
        /// <summary>
        /// Index is passed as a VARIANT, so ADO accepts either a position or a field name.
        /// </summary>
        Field this[[In][MarshalAs(UnmanagedType.Struct)] object Index] { [return: MarshalAs(UnmanagedType.Interface)] [DispId(0)] get; }
    }

    [Guid("0000051D-0000-0010-8000-00AA006D2EA4")]
    public enum LockTypeEnum {
        /// <summary>
        /// -1 is Open's default lock type; there is no member with the value 0.
        /// </summary>
        adLockUnspecified = -1,
        adLockReadOnly = 1,
        adLockPessimistic = 2,
        adLockOptimistic = 3,
        adLockBatchOptimistic = 4
    }

    [Guid("00000556-0000-0010-8000-00AA006D2EA4")]
    [ComImport]
    [DefaultMember("Fields")]
    public interface _Recordset : Recordset21, Recordset20, Recordset15, _ADO {
        bool EOF { [DispId(1006)] get; }
        Fields Fields { [return: MarshalAs(UnmanagedType.Interface)] [DispId(0)] get; }
        /// <summary>
        /// An omitted Source or ActiveConnection is marshalled as a missing VARIANT, and Options
        /// defaults to -1.
        /// </summary>
        [DispId(1022)]
        void Open([In][Optional][MarshalAs(UnmanagedType.Struct)] object Source, [In][Optional][MarshalAs(UnmanagedType.Struct)] object ActiveConnection, [In] CursorTypeEnum CursorType = CursorTypeEnum.adOpenUnspecified, [In] LockTypeEnum LockType = LockTypeEnum.adLockUnspecified, [In] int Options = -1);
    }
}
