/*
 * Block cipher with a 128-bit key held as four uints. It runs 32 rounds on each 8-byte block using
 * the XTEA round structure, and every word and key conversion is big-endian. Keys come from four
 * uints, a uint array, bytes, a UTF-8 string or 16 random bytes, and each ends up in the same
 * four-word array. Binary mode prepends a clear 4-byte length and zero-pads, so the exact input is
 * restored; string mode only zero-pads and strips trailing zero bytes on the way back. Decryption
 * works in place, overwriting the caller's buffer.
 */
using System;
using System.Linq;
using System.Text;

namespace MiniGame
{
    public sealed class XTea
    {
        /// <summary>
        /// The four key words. Each SetKey builds a new array, and Key hands this one out directly,
        /// so a caller changing it changes the key.
        /// </summary>
        uint[]  k;

        public XTea()
        {
            SetKey();
        }

        public XTea(uint[] key)
        {
            SetKey(key);
        }

        public XTea(string key)
        {
            SetKey(key);
        }

        public XTea(uint key1, uint key2, uint key3, uint key4)
        {
            SetKey(key1, key2, key3, key4);
        }

        public uint[] Key
        {
            get { return k; }
        }

        /// <summary>
        /// Key as 16 big-endian bytes, so SetKey(KeyInArray) gives back the same key.
        /// </summary>
        public byte[] KeyInArray
        {
            get
            {
                byte[]  keyBytes = new byte[16];
                ToBytes(k[0], keyBytes, 0);
                ToBytes(k[1], keyBytes, 4);
                ToBytes(k[2], keyBytes, 8);
                ToBytes(k[3], keyBytes, 12);
                return keyBytes;
            }
        }

        /// <summary>
        /// Fresh random key; it must be read back through Key or KeyInArray to decrypt later.
        /// </summary>
        public void SetKey()
        {
            byte[]  randomKey = new byte[16];

            new System.Security.Cryptography.RNGCryptoServiceProvider().GetBytes(randomKey);

            SetKey(randomKey);
        }

        public void SetKey(uint key1, uint key2, uint key3, uint key4)
        {
            k = new uint[4];

            k[0] = key1;
            k[1] = key2;
            k[2] = key3;
            k[3] = key4;
        }

        /// <summary>
        /// Takes up to four words and zero-fills the rest, so {5, 7} becomes {5, 7, 0, 0}; extra
        /// words are ignored.
        /// </summary>
        public void SetKey(uint[] key)
        {
            int     keyLength = key.Length;
            int     count = 4;

            k = new uint[count];

            for (int i = 0; i < count; ++i)
            {
                if (i < keyLength)
                {
                    k[i] = key[i];
                }
                else
                {
                    k[i] = 0;
                }
            }
        }

        /// <summary>
        /// Only the first 16 bytes count. A shorter key is zero-padded, so a 3-byte key ends in 13
        /// zeros before being read as four big-endian words.
        /// </summary>
        public void SetKey(byte[] key)
        {
            int     keyLength = key.Length;
            int     size = 16;

            byte[]  keyBytes = null;

            if (keyLength >= 16)
            {
                keyBytes = key;
            }
            else
            {
                keyBytes = new byte[size];

                for (int i = 0; i < size; ++i)
                {
                    if (i < keyLength)
                    {
                        keyBytes[i] = key[i];
                    }
                    else
                    {
                        keyBytes[i] = 0;
                    }
                }
            }

            k = new uint[4];
            for (int i = 0, j = 0; i < 4; ++i, j += 4)
            {
                k[i] = ToUInt32(keyBytes, j);
            }
        }


        /// <summary>
        /// Strings whose first 16 UTF-8 bytes agree give the same key.
        /// </summary>
        public void SetKey(string key)
        {
            byte[] bytes = System.Text.Encoding.UTF8.GetBytes(key);
            SetKey(bytes);
        }


        /// <summary>
        /// Rejects lengths that are not a multiple of 8 without touching the buffer; otherwise each
        /// block is read as two big-endian words and rewritten in place.
        /// </summary>
        private bool _Encrypt(byte[] buffer, int offset, int length)
        {
            if (length != (length / 8) * 8)
            {
                return false;
            }

            uint    delta = 0x9E3779B9;

            for (int i = 0; i < length; i += 8)
            {
                uint    sum = 0;
                uint    v0 = ToUInt32(buffer, offset + i);
                uint    v1 = ToUInt32(buffer, offset + i + 4);

                for (int j = 0; j < 32; ++j)
                {
                    // Addition binds tighter than XOR here, so this is (mix + v1) XOR (sum + key
                    // word).
                    v0 += ((v1 << 4) ^ (v1 >> 5)) + v1 ^ sum + k[sum & 3];
                    sum += delta;
                    v1 += ((v0 << 4) ^ (v0 >> 5)) + v0 ^ sum + k[(sum >> 11) & 3];
                }

                ToBytes(v0, buffer, offset + i);
                ToBytes(v1, buffer, offset + i + 4);
            }

            return true;
       }

        /// <summary>
        /// Output is a clear 4-byte length, then the data zero-padded: 5 bytes give ((5+8)/8)*8+4 =
        /// 12, and 8 bytes give 20, a whole padding block. The encrypted part is always a multiple
        /// of 8, so _Encrypt does not fail here.
        /// </summary>
        public byte[] EncryptBinary(byte[] clear, int offset, int length)
        {
            int     size = ((length + 8) / 8) * 8 + 4;
            byte[]  buffer = new byte[size];

            ToBytes((uint)length, buffer, 0);

            Buffer.BlockCopy(clear, offset, buffer, 4, length);

            if (_Encrypt(buffer, 4, size-4))
            {
                return buffer;
            }
            return null;
        }

        public byte[] EncryptBinary(byte[] clear)
        {
            return EncryptBinary(clear, 0, clear.Length);
        }

        public string EncryptBinaryWithBase64(byte[] clear)
        {
            return Convert.ToBase64String( EncryptBinary(clear));
        }

        /// <summary>
        /// No length header: 10 bytes pad to 16 and 8 bytes also pad to 16, so at least one zero
        /// byte always follows the text.
        /// </summary>
        public byte[] EncryptString(string clear)
        {
            byte[]  source = System.Text.Encoding.UTF8.GetBytes(clear);
            int     length = ((source.Length + 8) / 8) * 8;
            byte[]  buffer = new byte[length];

            Buffer.BlockCopy(source, 0, buffer, 0, source.Length);

            if (_Encrypt(buffer, 0, length))
            {
                return buffer;
            }
            return null;
        }

        public string EncryptStringWithBase64(string clear)
        {
            return Convert.ToBase64String(EncryptString(clear));
        }

        /// <summary>
        /// Starts sum at delta times 32, wrapping modulo 2^32, and undoes the rounds in reverse, v1
        /// before v0, mirroring _Encrypt.
        /// </summary>
        private bool _Decrypt(byte[] buffer, int offset, int length)
        {
            if (length != (length / 8) * 8 )
            {
                return false;
            }

            uint    delta = 0x9E3779B9;
            for (int i = 0; i < length; i += 8)
            {
                uint    sum = (delta * 32) & 0xFFFFFFFF;
                uint    v0 = ToUInt32(buffer, offset + i);
                uint    v1 = ToUInt32(buffer, offset + i + 4);

                for (int j = 0; j < 32; ++j)
                {
                    v1 -= ((v0 << 4) ^ (v0 >> 5)) + v0 ^ sum + k[(sum >> 11) & 3];
                    sum -= delta;
                    v0 -= ((v1 << 4) ^ (v1 >> 5)) + v1 ^ sum + k[sum & 3];
                }

                ToBytes(v0, buffer, offset + i);
                ToBytes(v1, buffer, offset + i + 4);
            }
            return true;
       }

        public byte[] DecryptBinary(byte[] buffer, int offset, int length)
        {
            // Needs at least the 4-byte header plus one 8-byte block.
            if (length < 12)
            {
                return null;
            }

            int     clearLength = (int)ToUInt32(buffer, offset);

            if (_Decrypt(buffer, offset + 4, length - 4 ))
            {
                // The header is cast to int, so a value above int.MaxValue turns negative and is
                // rejected, as is one longer than the decrypted data.
                if (clearLength < 0 || clearLength > length - 4 || clearLength > buffer.Length - 4)
                {
                    return null;
                }

                byte[]  clear = new byte[clearLength];

                Buffer.BlockCopy(buffer, offset + 4, clear, 0, clearLength);

                return clear;
            }
            return null;
        }

        public byte[] DecryptBinary(byte[] buffer)
        {
            return DecryptBinary(buffer, 0, buffer.Length);
        }

        public byte[] DecryptBinaryWithBase64(string base64)
        {
            return DecryptBinary(System.Convert.FromBase64String(base64));
        }

        /// <summary>
        /// Decrypts in place and scans back past trailing zero bytes, so text that itself ends in
        /// NUL characters loses them. An all-zero result, or a length that is not a multiple of 8,
        /// returns null.
        /// </summary>
        public string DecryptString(byte[] buffer, int offset, int length)
        {
            if (_Decrypt(buffer, offset, length))
            {
                for (int i = length - 1; i >= 0; --i)
                {
                    if (buffer[offset + i] == 0)
                    {
                        continue;
                    }
                    return System.Text.Encoding.UTF8.GetString(buffer, offset, i + 1);
                }
            }
            return null;
        }

        public string DecryptString(byte[] buffer)
        {
            return DecryptString(buffer, 0, buffer.Length);
        }

        public string DecryptStringWithBase64(string base64)
        {
            return DecryptString(System.Convert.FromBase64String(base64));
        }

        /// <summary>
        /// Big-endian: bytes 01 02 03 04 read as 0x01020304.
        /// </summary>
        private uint ToUInt32(byte[] bytes, int offset)
        {
            uint    value = 0;

            value += (uint)bytes[offset++] << 24;
            value += (uint)bytes[offset++] << 16;
            value += (uint)bytes[offset++] << 8;
            value += (uint)bytes[offset++];

            return value;
        }

        private void ToBytes(uint n, byte[] bytes, int offset)
        {
            bytes[offset++] = (byte)(n >> 24);
            bytes[offset++] = (byte)(n >> 16);
            bytes[offset++] = (byte)(n >> 8);
            bytes[offset] = (byte)(n);
        }

        /// <summary>
        /// Packs four chars into one word, high char first; ToString below does the reverse,
        /// emitting each byte as a char.
        /// </summary>
        private uint ToUInt32(string s)
        {
            uint    value = ((uint)s[0] << 24);
            value += ((uint)s[1] << 16);
            value += ((uint)s[2] << 8);
            value += (uint)s[3];
            return value;
        }
        private string ToString(uint n)
        {
            StringBuilder   sb = new StringBuilder();

            sb.Append((char)((n >> 24) & 0xFF));
            sb.Append((char)((n >> 16) & 0xFF));
            sb.Append((char)((n >> 8) & 0xFF));
            sb.Append((char)(n & 0xFF));

            return sb.ToString();
        }
    }
}
