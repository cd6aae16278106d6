using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using ANTENNA_MODE = TORRADOR.Readers.Modules.RF.AntennaMode;
using DOC_SIGNER_CERT_MODE = TORRADOR.Readers.Modules.RF.DocSignerCertMode;
using EXTERNAL_CERT_MODE = TORRADOR.Readers.Modules.RF.ExternalCertMode;

namespace TORRADOR.Readers.FullPage
{
    [StructLayout( LayoutKind.Sequential, Pack = 1 )]
    public struct RFIDSettings
    {
        public RFInitSettings            puRFInitSettings;            //  Settings that are read only in the RTE_Initialise call - Do not alter while reader is initialised
        public RFProcessSettings         puRFProcessSettings;         //  Settings that can be changed during runtime
    };

    [StructLayout( LayoutKind.Sequential, Pack = 1 )]
    public struct RFInitSettings
    {

        public Int32              puCOMPort;                   // 0 = COM1, 1 = COM2, ... COMX = X
        public Int32              puCOMTimeoutMilliseconds;    //  0 = no change, 1 - max_int the number of milliseconds the COM port is to timeout after.

        // valid values for puCOMPort
        // < 0 If you know the correct port (note this skips all serial number checking)
        // 0   port 1
        // 1   port 2
        // 2   port 3
        // 3   port 4
        // 4   port 5
        // 5   port 6
        // 6   port 7
        // 7   port 8
        // 8   port 9
        // 9   port 10
        // 10  port 11
        // 11  port 12
        // 12  port 13
        // 13  port 14
        // 14  port 15
        // 15  port 16
        // 16  port 17
        // 17  port 18
        // 18  port 19
        // 19  port 20
        // 20  port 21
        // 21  port 22
        // 22  port 23
        // 23  port 24
        // 24  port 25
        // 25  port 26
        // 26  port 27
        // 27  port 28
        // 28  port 29
        // 29  port 30
        // 30  port 31
        // 31  port 32
        // 32  port 33
        // 33  port 34
        // 34  port 35
        // 35  port 36
        // 36  port 37
        // 37  port 38
        // 38  port 39
        // 39  port 40
        // 40  port 41
        // 41  port 42
        // 42  port 43
        // 43  port 44
        // 44  port 45
        // 45  port 46
        // 46  port 47
        // 47  port 48
        // 48  port 49
        // 49  port 50
        // 50  port 51
        // 51  port 52
        // 52  port 53
        // 53  port 54
        // 54  port 55
        // 55  port 56
        // 56  port 57
        // 57  port 58
        // 58  port 59
        // 59  port 60
        // 60  port 61
        // 61  port 62
        // 62  port 63
        // 63  port 64
        // 64  port 65
        // 65  port 66
        // 66  port 67
        // 67  port 68
        // 68  port 69
        // 69  port 70
        // 70  port 71
        // 71  port 72
        // 72  port 73
        // 73  port 74
        // 74  port 75
        // 75  port 76
        // 76  port 77
        // 77  port 78
        // 78  port 79
        // 79  port 80
        // 80  port 81
        // 81  port 82
        // 82  port 83
        // 83  port 84
        // 84  port 85
        // 85  port 86
        // 86  port 87
        // 87  port 88
        // 88  port 89
        // 89  port 90
        // 90  port 91
        // 91  port 92
        // 92  port 93
        // 93  port 94
        // 94  port 95
        // 95  port 96
        // 96  port 97
        // 97  port 98
        // 98  port 99
        // 99  port 100
        // 100 port 101
        // 101 port 102
        // 102 port 103
        // 103 port 104
        // 104 port 105
        // 105 port 106
        // 106 port 107
        // 107 port 108
        // 108 port 109
        // 109 port 110
        // 110 port 111
        // 111 port 112
        // 112 port 113
        // 113 port 114
        // 114 port 115
        // 115 port 116
        // 116 port 117
        // 117 port 118
        // 118 port 119
        // 119 port 120
        // 120 port 121
        // 121 port 122
        // 122 port 123
        // 123 port 124
        // 124 port 125
        // 125 port 126
        // 126 port 127
        // 127 port 128
        // 128 port 129
        // 129 port 130
        // 130 port 131
        // 131 port 132
        // 132 port 133
        // 133 port 134
        // 134 port 135
        // 135 port 136
        // 136 port 137
        // 137 port 138
        // 138 port 139
        // 139 port 140
        // 140 port 141
        // 141 port 142
        // 142 port 143
        // 143 port 144
        // 144 port 145
        // 145 port 146
        // 146 port 147
        // 147 port 148
        // 148 port 149
        // 149 port 150
        // 150 port 151
        // 151 port 152
        // 152 port 153
        // 153 port 154
        // 154 port 155
        // 155 port 156
        // 156 port 157
        // 157 port 158
        // 158 port 159
        // 159 port 160
        // 160 port 161
        // 161 port 162
        // 162 port 163
        // 163 port 164
        // 164 port 165
        // 165 port 166
        // 166 port 167
        // 167 port 168
        // 168 port 169
        // 169 port 170
        // 170 port 171
        // 171 port 172
        // 172 port 173
        // 173 port 174
        // 174 port 175
        // 175 port 176
        // 176 port 177
        // 177 port 178
        // 178 port 179
        // 179 port 180
        // 180 port 181
        // 181 port 182
        // 182 port 183
        // 183 port 184
        // 184 port 185
        // 185 port 186
        // 186 port 187
        // 187 port 188
        // 188 port 189
        // 189 port 190
        // 190 port 191
        // 191 port 192
        // 192 port 193
        // 193 port 194
        // 194 port 195
        // 195 port 196
        // 196 port 197
        // 197 port 198
        // 198 port 199
        // 199 port 200
        // 200 port 201
        // 201 port 202
        // 202 port 203
        // 203 port 204
        // 204 port 205
        // 205 port 206
        // 206 port 207
        // 207 port 208
        // 208 port 209
        // 209 port 210
        // 210 port 211
        // 211 port 212
        // 212 port 213
        // 213 port 214
        // 214 port 215
        // 215 port 216
        // 216 port 217
        // 217 port 218
        // 218 port 219
        // 219 port 220
        // 220 port 221
        // 221 port 222
        // 222 port 223
        // 223 port 224
        // 224 port 225
        // 225 port 226
        // 226 port 227
        // 227 port 228
        // 228 port 229
        // 229 port 230
        // 230 port 231
        // 231 port 232
        // 232 port 233
        // 233 port 234
        // 234 port 235
        // 235 port 236
        // 236 port 237
        // 237 port 238
        // 238 port 239
        // 239 port 240
        // 240 port 241
        // 241 port 242
        // 242 port 243
        // 243 port 244
        // 244 port 245
        // 245 port 246
        // 246 port 247
        // 247 port 248
        // 248 port 249
        // 249 port 250
        // 250 port 251
        // 251 port 252
        // 252 port 253
        // 253 port 254
        // 254 port 255
        // 255 Search for first device with ST Chip Serial Number
        // 256 Search for first ST device and report all serial numbers at diagnostic level

        public Int32  puDisconnectBehaviour;   // 0=nothing, 1=BACReset, but continue trying until success or timeout, 2=return as failure.
        // Default is 1 (RESET then continuously try to establish BAC until success or timeout)
        //3=produce audible alarm (this affects only the read proccess that has disconnected, but *does* affest other threads that are reading from this port too. 

        // Power off the antenna for all RF readers, after every read attempt, pass or fail
        [MarshalAs( UnmanagedType.I1 )]
        public bool puPowerOffAntennaBetweenReads;   // Power off the antenna for all RF readers, after every read attempt, pass or fail
    };



    /////////////////////////////////////////////////////////
    //  Process Structures For RF Reader
    //  These structures can be changed at any time during runtime
    /////////////////////////////////////////////////////////
    [StructLayout( LayoutKind.Sequential, Pack = 1 )]
    public struct RFProcessSettings
    {
        public ANTENNA_MODE               puAntennaMode;                    //  Indicates if the genuine NXP antenna, the SRT3210v2 or the SRT320v2 is in use.  Used to modify read power for better performance.    

        public Int32                      puMaxAPDUAttempts;                //  The number of times the message can fail before the transaction is aborted.
        public Int32                      puDefaultChipBaudRate;            //  Range: 106k-848k, use this value if AutodetectChipBaud is false
        public Int32                      puReadBinaryBufferSize;           //  Buffer size given as a valid, unneeded icao home page constant (set to -1 for maximum value).
        public byte                       puReadBinaryUseEFATRIfPresent;    // Should the apdu::ReadBinary_* calls automatically check EF.ATR to get a better buffer size? (note this function does not update FileReadSize)

        public DOC_SIGNER_CERT_MODE       puDocSignerCertMode;              // PKIMode::PKCS7_FILE, PKIMode::FROM_CERTS_DIR, PKIMode::INTERNAL

        public EXTERNAL_CERT_MODE         puExternalDSCMode;                //  How do we want to handle external DSCs?  Ignore them, store them, or force using them?
        public EXTERNAL_CERT_MODE         puExternalCSCMode;                //  How do we want to handle external CSCs?  Ignore them, store them, or force using them?

        //Certificate Revocation List Options
        public byte                       puCheckDSCRevocation;             //  Should we check the DSC CRL?  
        public EXTERNAL_CERT_MODE         puDSC_CRLMode;                    //  If we are checking DSC revocation, do we prefer the CRL on the chip, ignore any on the chip, or only use the one on the chip?

        public byte                       puCheckCSCRevocation;             //  Should we check the CSC CRL?  
        public EXTERNAL_CERT_MODE         puCSC_CRLMode;                    //  If we are checking CSC revocation, do we prefer the CRL on the chip, ignore any on the chip, or only use the one on the chip?]
        
        //Where are the Certs? This is the PKI repository
        [MarshalAs( UnmanagedType.ByValArray, SizeConst = 260 )]
        public char[] puCertsDir;           //  The Director that contains CA Certificates.
        public byte                       puCertsIncludeSubDirs;            //  Default is 0.  Setting to 1 will search for certificates in subdirectories of puCertsDir as well.
        [MarshalAs( UnmanagedType.ByValArray, SizeConst = 256 )]
        public char[] puCertFileExtensions;   

        public byte                       puSelectLDSApplication;           //  Default is 1.  Some documents do not specify their LDS version.  Those documents will fail to search for the LDS application if this parameter is not enabled.
        public Int32                      puOpenChipTimeout;                //  Default is 60000ms (1 minute)

        //These fields are reserved for future expansion
        public byte                       puRFProcessReserved1;
        public Int32                      puRFProcessReserved2;
        public Int32                      puRFProcessReserved3;
        public Int32                      puRFProcessReserved4;
    };

}
