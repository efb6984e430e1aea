using System;

namespace Vellalor.belsaTro.AutoUpdater.Utils
{
    /// <summary>
    /// POINTS structure decl.
    /// </summary>
    public struct POINTS
    {
        /// <summary>
        /// The X coordinate. Marshals to a v-word.
        /// </summary>
        public short X;
        /// <summary>
        /// The Y coordinate. Marshals to a v-word.
        /// </summary>
        public short Y;
    }

    /// <summary>
    /// SYSTEM_INFO structure decl.
    /// </summary>
    public struct SYSTEM_INFO
    {

        /// <summary>
        /// The processor architecture, if known.
        /// </summary>
        public PROCESSOR_ARCHITECTURE ProcessorArchitecture;

#pragma warning disable 169
        /// <summary>
        /// Fills the two bytes after the 16-bit ProcessorArchitecture so that PageSize and the
        /// fields after it fall at the offsets the native SYSTEM_INFO layout expects; removing it
        /// shifts every later field by two bytes.
        /// </summary>
        private ushort Reserved;
#pragma warning restore 169
        /// <summary>
        /// The system page size in bytes.
        /// </summary>
        public int PageSize;
        /// <summary>
        /// The minimum application address.
        /// </summary>
        public int MinimumApplicationAddress;
        /// <summary>
        /// The maximum application address.
        /// </summary>
        public int MaximumApplicationAddress;
        /// <summary>
        /// The active processor mask.
        /// </summary>
        public int ActiveProcessorMask;
        /// <summary>
        /// The number of processors.
        /// </summary>
        public int NumberOfProcessors;
        /// <summary>
        /// The processor type. This member is obsolete; use the wProcessorArchitecture, wProcessorLevel, and 
        /// wProcessorRevision members instead.
        /// </summary>
        public PROCESSOR ProcessorType;
        /// <summary>
        /// The granularity.
        /// </summary>
        public int AllocationGranularity;
        /// <summary>
        /// The architecture-dependent processor level.
        /// </summary>
        public short ProcessorLevel;
        /// <summary>
        /// The architecture-dependent processor revision. The value of this member 
        /// is architecture dependent.
        /// </summary>
        public short ProcessorRevision;
    }

    /// <summary>
    /// The processor architecture of SYSTEM_INFO.
    /// </summary>
    public enum PROCESSOR_ARCHITECTURE : ushort
    {
        INTEL = 0,
        ARM = 5,
        IA64 = 6,
        AMD64 = 9,
        ARM64 = 12,
        UNKNOWN = 0xFFFF
    }

    /// <summary>
    /// The processor type of SYSTEM_INFO.
    /// </summary>
    public enum PROCESSOR : int
    {
        INTEL_386 = 386,
        INTEL_486 = 486,
        INTEL_PENTIUM = 586,
        INTEL_IA64 = 2200,
        AMD_X8664 = 8664
    }

    /// <summary>
    /// RECT structure decl, filled by GetWindowRect.
    /// </summary>
    public struct RECT
    {
        public int Left;
        public int Top;
        public int Right;
        public int Bottom;
    }

    /// <summary>
    /// The product type flags, used for OSVERSIONINFOEX.
    /// </summary>
    [Flags]
    public enum VER : int
    {
        /// <summary>
        /// The minor version must match.
        /// </summary>
        MINORVERSION = 0x0000001,
        /// <summary>
        /// The major version must match.
        /// </summary>
        MAJORVERSION = 0x0000002,
        /// <summary>
        /// The build number must match.
        /// </summary>
        BUILDNUMBER = 0x0000004,
        /// <summary>
        /// The platform ID must match.
        /// </summary>
        PLATFORMID = 0x0000008,
        /// <summary>
        /// The minor service pack number must match.
        /// </summary>
        SERVICEPACKMINOR = 0x0000010,
        /// <summary>
        /// The major service pack number must match.
        /// </summary>
        SERVICEPACKMAJOR = 0x0000020,
        /// <summary>
        /// The suite name must match. Windows Server 2003 does not support 
        /// the use of this flag as a product suite mask when calling the 
        /// VerifyVersionInfo function.
        /// </summary>
        SUITENAME = 0x0000040,
        /// <summary>
        /// The workstation type must match.
        /// </summary>
        PRODUCT_TYPE = 0x0000080,

    }


    /// <summary>
    /// Operator enum used when performing the version testing.
    /// </summary>
    public enum VER_CONDITION : byte
    {
        /// <summary>
        /// Equality operator.
        /// </summary>
        EQUAL = 1,
        /// <summary>
        /// Greater than operator.
        /// </summary>
        GREATER,
        /// <summary>
        /// Greater than or equal operator.
        /// </summary>
        GREATER_EQUAL,
        /// <summary>
        /// Less than operator.
        /// </summary>
        LESS,
        /// <summary>
        /// Less than or equal operator.
        /// </summary>
        LESS_EQUAL,
        /// <summary>
        /// Logical AND operator.
        /// </summary>
        AND,
        /// <summary>
        /// Logical OR operator.
        /// </summary>
        OR
    }

    /// <summary>
    /// NT version field for workstation/server test
    /// </summary>
    public enum VER_NT : byte
    {
        /// <summary>
        /// Values follow the native product type codes: 1 is a workstation, 2 a domain controller
        /// and 3 a server. NONE (0) is not a native product type and only stands for an unset
        /// field.
        /// </summary>
        NONE = 0,
        /// <summary>
        /// Members without an explicit value count up from here, so inserting a member shifts
        /// DOMAIN_CONTROLLER and SERVER away from their native codes.
        /// </summary>
        WORKSTATION = 1,
        DOMAIN_CONTROLLER,
        SERVER

    }

    /// <summary>
    /// Platform identifier as reported in the version structure. Members count up from zero, so the
    /// order must stay WIN32s, WIN32_WINDOWS, WIN32_NT to keep the native values 0, 1 and 2.
    /// </summary>
    public enum VER_PLATFORM : int
    {
        /// <summary>
        /// The zero value, which is also what an unfilled structure field reads as.
        /// </summary>
        WIN32s = 0,
        WIN32_WINDOWS,
        /// <summary>
        /// The value reported by every NT-based system, which covers all versions that .NET
        /// Framework 4.0 runs on.
        /// </summary>
        WIN32_NT,
    }

    /// <summary>
    /// Product suites for a version.
    /// </summary>
    public enum VER_SUITE : ushort
    {

        /// <summary>
        /// Microsoft BackOffice components are installed.
        /// </summary>
        BACKOFFICE = 0x0004,
        /// <summary>
        /// Windows Server 2003, Web Edition is installed.
        /// </summary>
        BLADE = 0x00000400,
        /// <summary>
        /// Windows Server 2003, Compute Cluster Edition is installed.
        /// </summary>
        COMPUTE_SERVER = 0x00004000,
        /// <summary>
        /// Windows Server 2003, Datacenter Edition or Windows 2000 Datacenter Server is installed.
        /// </summary>
        DATACENTER = 0x0080,
        /// <summary>
        /// Windows Server 2003, Enterprise Edition or Windows 2000 Advanced Server is installed.
        /// </summary>
        ENTERPRISE = 0x000002,



        /// <summary>
        /// Windows XP Embedded is installed.
        /// </summary>
        EMBEDDEDNT = 0x0040,
        /// <summary>
        /// Windows Vista Home Premium, Windows Vista Home Basic, or Windows XP Home Edition is installed.
        /// </summary>
        PERSONAL = 0x0200,
        /// <summary>
        /// Remote Desktop is supported, but only one interactive session is supported. 
        /// This value is set unless the system is running in application server mode.
        /// </summary>
        SINGLEUSERTS = 0x00000100,
        /// <summary>
        /// Microsoft Small Business Server was once installed on the system, but may have been upgraded to 
        /// another version of Windows.
        /// </summary>
        SMALLBUSINESS = 0x00000001,
        /// <summary>
        /// Microsoft Small Business Server is installed with the restrictive client license in force.
        /// </summary>
        SMALLBUSINESS_RESTRICTED = 0x00000020,
        /// <summary>
        /// Windows Storage Server 2003 R2 or Windows Storage Server 2003is installed.
        /// </summary>
        STORAGE_SERVER = 0x00002000,
        /// <summary>
        /// Terminal Services is installed. This value is always set.
		/// If VER_SUITE_TERMINAL is set but VER_SUITE_SINGLEUSERTS is not set, the system is running in application server mode.
        /// </summary>
        TERMINAL = 0x00000010,
        /// <summary>
        /// Windows Home Server is installed.
        /// </summary>
        WH_SERVER = 0x00008000


    }

}
