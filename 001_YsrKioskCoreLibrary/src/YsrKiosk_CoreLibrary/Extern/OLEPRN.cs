/*
 * Declares a COM interface for SNMP. Open takes a host, a community string, and an optional retry
 * and timeout. Get reads the value at an OID as an object, and GetAsByte reads it as a uint. Close
 * ends the session.
 */
using System.Runtime.InteropServices;

namespace OLEPRNLib
{
    [ComImport]
    [Guid("4F664F90-FF01-11D0-8AED-00C04FD7B597")]
    [TypeIdentifier]
    public interface ISNMP
    {
        [DispId(1)]
        void Open([MarshalAs(UnmanagedType.BStr)] string bstrHost, [MarshalAs(UnmanagedType.BStr)] string bstrCommunity, [Optional, In] [MarshalAs(UnmanagedType.Struct)] object varRetry, [Optional, In] [MarshalAs(UnmanagedType.Struct)] object varTimeout);

        [DispId(2)]
        [return: MarshalAs(UnmanagedType.Struct)]
        object Get([MarshalAs(UnmanagedType.BStr)] string bstrOID);

        [DispId(5)]
        void Close();

        [DispId(9)]
        uint GetAsByte([MarshalAs(UnmanagedType.BStr)] string bstrOID);
    }
}
