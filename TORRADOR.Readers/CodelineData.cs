/*
 * Defines the packed structures and enums through which codeline results are exchanged with native
 * code. A CodelineData record holds the raw lines, the extracted fields and a fixed-size array of
 * CodelineCheckDigitData entries, each tagged with a CheckDigitType and a CheckDigitResult. Pack =
 * 1 removes all padding, so field order and sizes alone define the native layout.
 */
using System.Runtime.InteropServices;

namespace TORRADOR.Readers
{
    /// <summary>
    /// Implicit numbering gives CDR_Invalid 0, CDR_Valid 1, CDR_Warning 2 and CDR_NotValidated 3.
    /// These integers are what native code reads and writes, so the member order must not change.
    /// </summary>
    public enum CheckDigitResult
    {
        CDR_Invalid,
        CDR_Valid,
        CDR_Warning,
        CDR_NotValidated
    }


    public enum CheckDigitType
    {
        CDT_DocID,
        CDT_DOB,
        CDT_Expiry,
        CDT_OptionalData,
        CDT_Overall
    }


    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct CodelineCheckDigitData
    {
        public CheckDigitType puCheckDigitType;
        public int puCodelineNumber;
        public int puCodelinePos;
        /// <summary>
        /// With the default ANSI character set of StructLayout, these char fields marshal as single
        /// bytes, not as two-byte UTF-16 units.
        /// </summary>
        public char puValueExpected;
        public char puValueRead;
        public CheckDigitResult puResult;
    }


    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct CodelineData
    {
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = Interop.Constants.MAX_CODELINE_LENGTH)]
        public string Data;
        public int LineCount;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = Interop.Constants.MAX_CODELINE_LENGTH)]
        public string Line1;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = Interop.Constants.MAX_CODELINE_LENGTH)]
        public string Line2;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = Interop.Constants.MAX_CODELINE_LENGTH)]
        public string Line3;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = Interop.Constants.MAX_CODELINE_FIELD_LENGTH)]
        public string DocId;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = Interop.Constants.MAX_CODELINE_FIELD_LENGTH)]
        public string DocType;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = Interop.Constants.MAX_CODELINE_FIELD_LENGTH)]
        public string Surname;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = Interop.Constants.MAX_CODELINE_FIELD_LENGTH)]
        public string Forename;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = Interop.Constants.MAX_CODELINE_FIELD_LENGTH)]
        public string SecondName;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = Interop.Constants.MAX_CODELINE_FIELD_LENGTH)]
        public string Forenames;
        public Date DateOfBirth;
        public Date ExpiryDate;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = Interop.Constants.MAX_CODELINE_FIELD_LENGTH)]
        public string IssuingState;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = Interop.Constants.MAX_CODELINE_FIELD_LENGTH)]
        public string Nationality;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = Interop.Constants.MAX_CODELINE_FIELD_LENGTH)]
        public string DocNumber;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = Interop.Constants.MAX_CODELINE_FIELD_LENGTH)]
        public string Sex;
        public byte ShortSex;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = Interop.Constants.MAX_OPTIONAL_DATA_LENGTH)]
        public string OptionalData1;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = Interop.Constants.MAX_OPTIONAL_DATA_LENGTH)]
        public string OptionalData2;
        /// <summary>
        /// ByValArray always unmarshals exactly MAX_CHECKDIGITDATA_COUNT entries inline.
        /// CheckDigitDataListCount is a separate count kept next to them.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = Interop.Constants.MAX_CHECKDIGITDATA_COUNT)]
        public CodelineCheckDigitData[] CheckDigitDataList;
        public int CheckDigitDataListCount;
        public CheckDigitResult CodelineValidationResult;
        /// <summary>
        /// Managed bool fields marshal as 4-byte integers by default, so each of these two flags
        /// takes four bytes in the native layout.
        /// </summary>
        public bool MrzOnRearSide;
        public bool ExpiredDocumentFlag;
        public int ImageSource;
    }

}
