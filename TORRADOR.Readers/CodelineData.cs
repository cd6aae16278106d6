using System.Runtime.InteropServices;

namespace TORRADOR.Readers
{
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
        public char puValueExpected;
        public char puValueRead;
        public CheckDigitResult puResult;
    }


    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct CodelineData
    {
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 200)]
        public string Data;
        public int LineCount;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 200)]
        public string Line1;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 200)]
        public string Line2;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 200)]
        public string Line3;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 40)]
        public string DocId;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 40)]
        public string DocType;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 40)]
        public string Surname;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 40)]
        public string Forename;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 40)]
        public string SecondName;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 40)]
        public string Forenames;
        public Date DateOfBirth;
        public Date ExpiryDate;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 40)]
        public string IssuingState;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 40)]
        public string Nationality;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 40)]
        public string DocNumber;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 40)]
        public string Sex;
        public byte ShortSex;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 40)]
        public string OptionalData1;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 40)]
        public string OptionalData2;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 5)]
        public CodelineCheckDigitData[] CheckDigitDataList;
        public int CheckDigitDataListCount;
        public CheckDigitResult CodelineValidationResult;
        public bool MrzOnRearSide;
        public bool ExpiredDocumentFlag;
        public int ImageSource;
    }

}
