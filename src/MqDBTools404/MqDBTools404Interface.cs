/*
 * Enums shared by the data store tools: connection actions, data store kinds and database provider
 * kinds.
 */
namespace MqDBTools404
{
    using System;
    using System.Runtime.InteropServices;

    [Guid("AC25F5EB-4227-11D4-9703-00105AA730A1")]
    public enum cenDSConnectionReturnEnum
    {
        /// <summary>
        /// Members take implicit values 0, 1 and 2 in declared order.
        /// </summary>
        cenDSNoAction,
        cenDSEnsureOpenConnection,
        cenDSRefreshConnection
    }

    /// <summary>
    /// Each kind is a distinct power of two, so kinds can be combined bitwise, though the enum
    /// lacks Flags. MqFieldColHelper returns cenAny when no field matches.
    /// </summary>
    [Guid("AC25F5E6-4227-11D4-9703-00105AA730A1")]
    public enum cenDataStoreType
    {
        cenClientDB = 1,
        cenAdmin = 2,
        cenLibrary = 4,
        cenLicenses = 8,
        cenUsers = 0x10,
        cenDat = 0x20,
        cenDef = 0x40,
        cenUsr = 0x80,
        cenWeb = 0x100,
        cenSystemDB = 0x200,
        cenTemplateDB = 0x400,
        cenCensusServer = 0x800,
        cenAdminServer = 0x1000,
        cenCenslibServer = 0x2000,
        cenTemp = 0x4000,
        cenAny = 0x8000,
        cenSecuredDB = 0x10000,
        cenAuth = 0x20000
    }

    [Guid("AC25F5E9-4227-11D4-9703-00105AA730A1")]
    public enum cenProviderType
    {
        /// <summary>
        /// Values are also single bits: 1, 2 and 4.
        /// </summary>
        cenJetDataStore = 1,
        cenSQLServerDataStore = 2,
        cenOracleDataStore = 4
    }
}
