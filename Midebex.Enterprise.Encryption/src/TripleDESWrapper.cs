/*
 * Wraps a Triple DES algorithm instance and its persisted form, a 63-byte key file record. One
 * constructor loads and verifies a record from a stream; the other generates a random key and IV
 * for the given padding and cipher modes, which ExportKeyset can then write. Encryptor and
 * Decryptor hand out new transforms built from the same key and IV.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using System.Collections;
using System.Runtime.InteropServices;

namespace Midebex.Enterprise.Encryption
{
    [ComVisible(false)]
    internal partial class TripleDESWrapper
    {
        private SymmetricAlgorithm _myCSP;

        /// <summary>
        /// Parses the record, recomputes SHA-1 over its 40 bytes of key, IV and mode fields, and
        /// compares the result byte by byte with the stored 20-byte checksum before using any
        /// value.
        /// </summary>
        public TripleDESWrapper(Stream src)
        {
            TripleDESKeyFileRecord newKeyFile = new TripleDESKeyFileRecord(src);

            SHA1 sha1 = new SHA1Managed();
            byte[] checkSumTest = sha1.ComputeHash(newKeyFile.FullRecord,TripleDESKeyFileRecord.KEYFILE_HDR_VERSION.Length, TripleDESKeyFileRecord.KEYFILE_KEYLENGTH+TripleDESKeyFileRecord.KEYFILE_IVLENGTH+TripleDESKeyFileRecord.KEYFILE_ENUMLENGTH);
            for (int idx = 0; idx < newKeyFile.CheckSum.Length; idx++)
            {
                if (newKeyFile.CheckSum[idx] != checkSumTest[idx])
                {
                    throw new Exception("Bad checksum on key");
                }
            }

            // KeySize is set before Key, because changing KeySize discards a key already assigned.
            _myCSP = new TripleDESCryptoServiceProvider();
            _myCSP.KeySize = 192;
            _myCSP.IV =newKeyFile.IV;
            _myCSP.Key = newKeyFile.Key;
            _myCSP.Mode = newKeyFile.Mode;
            _myCSP.Padding = newKeyFile.Padding;
        }

        public TripleDESWrapper(PaddingMode padMode, CipherMode cipherMode)
        {
            _myCSP=new TripleDESCryptoServiceProvider();
            
            this._myCSP.Padding = padMode;
            this._myCSP.Mode = cipherMode;
            // 24 bytes times 8 gives 192 bits, matching the record's key field.
            this._myCSP.KeySize = TripleDESKeyFileRecord.KEYFILE_KEYLENGTH * 8;
            
            this._myCSP.GenerateIV();
            this._myCSP.GenerateKey();
        }

        public void ExportKeyset(Stream dest)
        {
            TripleDESKeyFileRecord keySet = this.GetExportableKeySet();
            
            keySet.WriteToStorage(dest);
        }

        /// <summary>
        /// The checksum is hashed while CheckSum is still null, so FullRecord is the 43-byte
        /// prefix. Offset 3 and length 40 cover the key, the IV and both mode ints, the same span
        /// the loading constructor hashes.
        /// </summary>
        private TripleDESKeyFileRecord GetExportableKeySet()
        {
            TripleDESKeyFileRecord returnValue = new TripleDESKeyFileRecord();
            
            returnValue.IV = _myCSP.IV;
            returnValue.Key = _myCSP.Key;
            returnValue.Mode = _myCSP.Mode;
            returnValue.Padding = _myCSP.Padding;
            
            SHA1 sha1 = new SHA1Managed();
            returnValue.CheckSum = sha1.ComputeHash(returnValue.FullRecord,TripleDESKeyFileRecord.KEYFILE_HDR_VERSION.Length, 
                    TripleDESKeyFileRecord.KEYFILE_KEYLENGTH+TripleDESKeyFileRecord.KEYFILE_IVLENGTH+TripleDESKeyFileRecord.KEYFILE_ENUMLENGTH);
            
            return returnValue;
        }

        /// <summary>
        /// Each access creates a new transform that starts from the stored IV.
        /// </summary>
        public ICryptoTransform Decryptor
        {
            get
            {
                return this._myCSP.CreateDecryptor();
            }
        }

        public ICryptoTransform Encryptor
        {
            get
            {
                return this._myCSP.CreateEncryptor();
            }
        }

        /// <summary>
        /// Record layout: 3 header bytes, 24 key bytes, 8 IV bytes, 4 cipher mode bytes, 4 padding
        /// mode bytes and 20 checksum bytes, 63 in total.
        /// </summary>
        private struct TripleDESKeyFileRecord
        {
            public static readonly byte[] KEYFILE_HDR_VERSION = {0x33, 0x44,0x10};
            public const int KEYFILE_KEYLENGTH = 192 / 8;
            public const int KEYFILE_IVLENGTH = 64 / 8;
            public const int KEYFILE_CSLENGTH = 160 / 8;
            public const int KEYFILE_ENUMLENGTH = 8;
            public const int KEYFILE_RECLENGTH = 3 + KEYFILE_KEYLENGTH + KEYFILE_IVLENGTH + KEYFILE_ENUMLENGTH + KEYFILE_CSLENGTH;

            public byte[] Key;
            public byte[] IV;
            public byte[] CheckSum;

            public CipherMode Mode;
            public PaddingMode Padding;

            /// <summary>
            /// Reads fields in record order; a wrong header byte, or any read that returns fewer
            /// bytes than the field needs, throws.
            /// </summary>
            public TripleDESKeyFileRecord(System.IO.Stream strm)
            {
                Key = new byte[TripleDESKeyFileRecord.KEYFILE_KEYLENGTH];
                IV = new byte[TripleDESKeyFileRecord.KEYFILE_IVLENGTH];
                CheckSum = new byte[TripleDESKeyFileRecord.KEYFILE_CSLENGTH];
                Mode = default(CipherMode);
                Padding = default(PaddingMode);

                for (int idx = 0; idx < TripleDESKeyFileRecord.KEYFILE_HDR_VERSION.Length; idx++)
                {
                    if (strm.ReadByte() != TripleDESKeyFileRecord.KEYFILE_HDR_VERSION[idx])
                    {
                        throw new Exception("Bad key: unrecognized header / version");
                    }
                }

                byte[] EnumBuff = new byte[KEYFILE_ENUMLENGTH]; // cipher mode and padding mode, one int each

                if ( strm.Read(Key, 0, KEYFILE_KEYLENGTH)!= KEYFILE_KEYLENGTH  || 
                    strm.Read(IV, 0, KEYFILE_IVLENGTH)!=KEYFILE_IVLENGTH  || 
                    strm.Read(EnumBuff, 0, EnumBuff.Length)!=EnumBuff.Length || 
                    strm.Read(CheckSum, 0, TripleDESKeyFileRecord.KEYFILE_CSLENGTH)!=TripleDESKeyFileRecord.KEYFILE_CSLENGTH)
                {
                    throw new Exception("Bad key: too short");
                }

                // BitConverter uses the machine's byte order, matching how FullRecord writes these
                // values on the same platform.
                this.Mode =  (CipherMode) BitConverter.ToInt32(EnumBuff, 0);
                this.Padding =  (PaddingMode) BitConverter.ToInt32(EnumBuff, 4);
            }

            /// <summary>
            /// Concatenates the fields that are present and skips null arrays, so the length is 63
            /// only when all three arrays are full size.
            /// </summary>
            public byte[] FullRecord
            {
                get
                {
                    ArrayList returnVal = new ArrayList(KEYFILE_RECLENGTH);

                    returnVal.AddRange(KEYFILE_HDR_VERSION);
                    if (this.Key != null) returnVal.AddRange(Key);
                    if (this.IV != null) returnVal.AddRange(IV);
                    returnVal.AddRange(BitConverter.GetBytes((int) this.Mode));
                    returnVal.AddRange(BitConverter.GetBytes((int) this.Padding));
                    if (this.CheckSum != null) returnVal.AddRange(CheckSum);
                    return (Byte[]) returnVal.ToArray(typeof(Byte));
                }
            }

            /// <summary>
            /// Refuses to write anything but a complete 63-byte record, for example one without a
            /// checksum.
            /// </summary>
            public void WriteToStorage(Stream dest)
            {
                byte[] keyFileRecord = this.FullRecord;
                if (keyFileRecord.Length != KEYFILE_RECLENGTH)
                {
                    throw new Exception("Internal error: key wrong size");
                }
                dest.Write(keyFileRecord, 0, KEYFILE_RECLENGTH);
            }
        }
    }
}
