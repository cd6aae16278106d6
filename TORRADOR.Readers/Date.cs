/*
 * Packed day, month and year ints, embedded by value in native records.
 */
using System.Runtime.InteropServices;

namespace TORRADOR.Readers
{
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct Date
    {
        public int Day;
        public int Month;
        public int Year;
    }
}
