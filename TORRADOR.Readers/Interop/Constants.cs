/*
 * Groups fixed length and count limits as Int32 constants in one internal class, so code in this
 * assembly can name a limit instead of repeating its number.
 */
using System;

namespace TORRADOR.Readers.Interop
{
    /// <summary>
    /// With no access modifier the class is internal. It is sealed and holds only const members,
    /// whose values are copied into each place that uses them when that code is compiled.
    /// </summary>
    sealed class Constants
    {
        public const Int32 MAX_SCAN_DIRECTORY_PATH = 3000;
        public const Int32 MAX_CODELINE_LENGTH = 200;
        public const Int32 MAX_CODELINE_FIELD_LENGTH = 40;
        public const Int32 MAX_DATA_FIELD_LENGTH = 1024;
        public const Int32 MAX_BARCODE_DATA_FIELD_LENGTH = 2710;
        public const Int32 AAMVA_FILE_TYPE_LENGTH = 6;
        public const Int32 AAMVA_IIN_LENGTH = 7;
        public const Int32 AAMVA_MAX_BUFFER_LENGTH = 3000;
        public const Int32 AAMVA_DATA_ID_LENGTH = 4;
        public const Int32 AAMVA_SEX_FIELD_LENGTH = 8;
        public const Int32 MAX_CHECKDIGITDATA_COUNT = 5;
        public const Int32 MAX_OPTIONAL_DATA_LENGTH = 40;
        public const Int32 MAX_LDB_NAME_LENGTH = 120;
        public const Int32 MAX_LDB_ITEM_LIST_LENGTH = 30;
        public const Int32 MAX_PERMISSION_FIELD_LENGTH = 100;
    }

}
