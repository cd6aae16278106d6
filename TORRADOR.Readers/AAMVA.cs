/*
 * Declares packed, sequential structures whose byte layout must match a native record of AAMVA
 * data, plus the enums used inside it. AAMVAData bundles an AAMVAParsedData, an AAMVAHeader and a
 * set of AAMVADataItem entries. The parsed part in turn embeds Date, AAMVAMeasurement and the
 * colour enums by value. Pack = 1 removes all padding, so each field starts right after the
 * previous one. Reordering fields, adding one or changing any SizeConst moves every later offset.
 */
using System.Runtime.InteropServices;

namespace TORRADOR.Readers
{
    #region raw wrappers
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct AAMVAData
    {
        public AAMVAParsedData Parsed;
        public AAMVAHeader Header;
        /// <summary>
        /// This count is kept alongside DataItems. The array field itself carries no MarshalAs
        /// size, so this integer is the only length information in the structure.
        /// </summary>
        public int DataItemCount;
        public AAMVADataItem[] DataItems;
    }

    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct AAMVAHeader
    {
        /// <summary>
        /// ByValTStr stores the string inline as a fixed block of SizeConst characters rather than
        /// as a pointer, so the header's size follows directly from these constants.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = Interop.Constants.AAMVA_FILE_TYPE_LENGTH)]
        public string FileType;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = Interop.Constants.AAMVA_IIN_LENGTH)]
        public string IIN;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = Interop.Constants.AAMVA_MAX_BUFFER_LENGTH)]
        public string IssuerName;
        public int Version;
        public int JurisdictionVersion;
    }

    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct AAMVADataItem
    {
        /// <summary>
        /// Each item is an ID, Name and Value triple of inline fixed-length strings, so every item
        /// occupies the same number of bytes.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = Interop.Constants.AAMVA_DATA_ID_LENGTH)]
        public string ID;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = Interop.Constants.AAMVA_MAX_BUFFER_LENGTH)]
        public string Name;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = Interop.Constants.AAMVA_MAX_BUFFER_LENGTH)]
        public string Value;
    }

    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct AAMVAParsedData
    {
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = Interop.Constants.AAMVA_MAX_BUFFER_LENGTH)]
        public string LicenceNumber;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = Interop.Constants.AAMVA_MAX_BUFFER_LENGTH)]
        public string FullName;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = Interop.Constants.AAMVA_MAX_BUFFER_LENGTH)]
        public string Surname;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = Interop.Constants.AAMVA_MAX_BUFFER_LENGTH)]
        public string Forename;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = Interop.Constants.AAMVA_MAX_BUFFER_LENGTH)]
        public string MiddleName;
        /// <summary>
        /// NameSuffix uses a literal length of 4 rather than a shared constant. The native field
        /// must match it exactly, or every later offset shifts.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 4)]
        public string NameSuffix;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = Interop.Constants.AAMVA_MAX_BUFFER_LENGTH)]
        public string GivenNames;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = Interop.Constants.AAMVA_SEX_FIELD_LENGTH)]
        public string Sex;
        public byte ShortSex;
        /// <summary>
        /// Each Date is embedded by value as three consecutive ints, 12 bytes with this packing.
        /// </summary>
        public Date DateOfBirth;
        public Date IssueDate;
        public Date ExpiryDate;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = Interop.Constants.AAMVA_MAX_BUFFER_LENGTH)]
        public string AddressStreet;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = Interop.Constants.AAMVA_MAX_BUFFER_LENGTH)]
        public string AddressCity;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = Interop.Constants.AAMVA_MAX_BUFFER_LENGTH)]
        public string AddressState;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = Interop.Constants.AAMVA_MAX_BUFFER_LENGTH)]
        public string AddressPostalCode;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 4)]
        public string AddressCountry;
        /// <summary>
        /// Height and Weight each pair an unsigned number with an AAMVAMeasurementFormat, so the
        /// number carries no unit without its Format.
        /// </summary>
        public AAMVAMeasurement Height;
        public AAMVAMeasurement Weight;
        public AAMVAHairColour HairColour;
        public AAMVAEyeColour EyeColour;
    }

    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct AAMVAMeasurement
    {
        public uint Measurement;
        public AAMVAMeasurementFormat Format;
    }
    #endregion

    /// <summary>
    /// After the explicit 0, values are numbered by position, so HAIR_COLOUR_BAL is 1 and
    /// HAIR_COLOUR_WHI is 8. Inserting or reordering members changes the integers exchanged with
    /// native code.
    /// </summary>
    public enum AAMVAHairColour
    {
        HAIR_COLOUR_UNK = 0,
        HAIR_COLOUR_BAL,
        HAIR_COLOUR_BLK,
        HAIR_COLOUR_BLN,
        HAIR_COLOUR_BRO,
        HAIR_COLOUR_GRY,
        HAIR_COLOUR_RED,
        HAIR_COLOUR_SDY,
        HAIR_COLOUR_WHI
    }

    public enum AAMVAEyeColour
    {
        EYE_COLOUR_UNK = 0,
        EYE_COLOUR_BLK,
        EYE_COLOUR_BLU,
        EYE_COLOUR_BRO,
        EYE_COLOUR_GRY,
        EYE_COLOUR_GRN,
        EYE_COLOUR_HAZ,
        EYE_COLOUR_MAR,
        EYE_COLOUR_PNK,
        EYE_COLOUR_DIC
    }

    public enum AAMVAMeasurementFormat
    {
        MEASUREMENT_UNKNOWN = 0,
        MEASUREMENT_IN,
        MEASUREMENT_CM,
        MEASUREMENT_LB,
        MEAUSREMENT_KG
    }
}
