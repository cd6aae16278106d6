using System;
using System.Runtime.InteropServices;
using RTE8000;

// Streaming callbacks have an extra 'int' passed in as a parameter for
// context.

namespace RTE8000.LowLevelAPI
{
    ///////////////////////////////////////////////////////////
    //  Available Data formats
    ///////////////////////////////////////////////////////////

    public enum RTE8000_DATA_FORMAT
    {
        DF_STRING = 0,                 //  This is a UNICODE string, except in .NET and Java where it is a C String to maintain compatibility
        DF_STRING_ASCII = 1,           //  This is a C string (copy of DF_STRING except in .NET and Java where it is the same as DF_STRING)
        DF_STRING_UNICODE = 2,         //  This is a C++ string
        DF_IMAGE = 3,                  //  This is a CImage structure as defined in util.h
        DF_IMAGE_JPEG = 4,             //  This is a block of memory that is a jpeg file
        DF_BINARYDATA = 5,             //  Arbitrary binary data.  Use memcpy() to get the data into your buffers
        DF_INT = 6,                    //  This is an integer value
        DF_BYTE = 7,                   //  This is a byte value
        DF_BYTE_ARRAY = 8,             //  This is an array of byte values
        DF_BOOLEAN = 9,                //  This is a boolean value
        DF_FLOAT = 10,                 //  This is a float value
        DF_STRUCT = 11,                //  This is a C structure such as RTE8000::SwipeDataToSend.  Use access to the individual members
        DF_ECI_DATA = 12               //  This is a C structure such as RTE8000::ECIData. Use access to the individual members
    };

    /////////////////////////////////////////////////////////
    //  RF Data Items
    /////////////////////////////////////////////////////////

    public enum RTE8000_RFItem
    {
        RFID_EF_COM = 0,             // EF_COM file
        RFID_EF_SOD,                 // EF_SOD file
        RFID_DG1,                    // Data File Group 1, 2..16
        RFID_DG2,
        RFID_DG3,
        RFID_DG4,
        RFID_DG5,
        RFID_DG6,
        RFID_DG7,
        RFID_DG8,
        RFID_DG9,
        RFID_DG10,
        RFID_DG11,
        RFID_DG12,
        RFID_DG13,
        RFID_DG14,
        RFID_DG15,
        RFID_DG16,
        RFID_ITEM_RESERVED1,
        NUM_RF_ITEMS        // This must appear after the maximum value, and will be the value of the next index.

    }

    /////////////////////////////////////////////////////////
    //  Low level API Callbacks
    /////////////////////////////////////////////////////////

    //Data callback for low level API.  
    [UnmanagedFunctionPointer( CallingConvention.Cdecl )]
    public delegate void RTE8000DataCallback( int aParam, int aSequenceNum, RTE8000_DATA_FORMAT aDataType, int aDataLen, IntPtr aDataPtr );

    // Low level callbacks for BAC
    [UnmanagedFunctionPointer( CallingConvention.Cdecl )]
    public delegate void RTE8000BACCallback( int aParam, int aSequenceNum, int aCodelineBufferLen, IntPtr aCodelineBuffer, int aDataLen, ref byte aChipRemovedFromField );
}
