/*
 * Computes a 16-byte MD5 digest in managed code. ComputeHash has convertToUIntArray pad the
 * message into 32-bit little-endian words, then runs four rounds of sixteen steps over each
 * 16-word block and adds each block's result into the running state. Each step goes through C,
 * with that round's mixing function written inline. All additions use addu and all rotations use
 * rol. The state lives in locals of ComputeHash, so one instance can hash several messages one
 * after another.
 */
using System;
using System.Security.Cryptography;

namespace Norrato.TOFDS
{
    public class MD5 : IDisposable
    {
        #region Internal functions
        /// <summary>
        /// Adds two words modulo 2^32 by adding the low 16-bit halves first and carrying their
        /// overflow into the high half. For example, x=0xFFFF and y=1 give low=0x10000, so the
        /// result is 0x10000.
        /// </summary>
        private uint addu(uint x, uint y)
        {
            uint low = (x & 0xFFFFU) + (y & 0xFFFFU);
            return (low & 0xFFFF0000U) + (x & 0xFFFF0000U) + (y & 0xFFFF0000U) | low & 0xFFFFU;
        }
        /// <summary>
        /// Rotates v left by s bits, so the top s bits wrap round to the bottom; rol(0x80000001, 1)
        /// gives 0x00000003. ComputeHash only passes shifts between 4 and 23.
        /// </summary>
        private uint rol(uint v, uint s)
        {
            return v >> 32 - (int)s | v << (int)s;
        }
        /// <summary>
        /// Each result bit comes from y where x has a 1 and from z where x has a 0.
        /// </summary>
        private uint F(uint x, uint y, uint z)
        {
            return ~x & z | x & y;
        }
        private uint G(uint x, uint y, uint z)
        {
            return ~z & y | x & z;
        }
        private uint H(uint x, uint y, uint z)
        {
            return x ^ y ^ z;
        }
        private uint I(uint x, uint y, uint z)
        {
            return (~z | x) ^ y;
        }
        /// <summary>
        /// Adds the round value q, the state word a, the message word x and the constant ac,
        /// rotates that sum left by s, then adds b. ComputeHash stores the result back into the
        /// word it passed as a, which is why the roles of a, b, c and d rotate from one line to the
        /// next.
        /// </summary>
        private uint C(uint q, uint a, uint b, uint x, uint s, uint ac)
        {
            return this.addu(this.rol(this.addu(this.addu(q, a), this.addu(x, ac)), s), b);
        }
        private uint FF(uint a, uint b, uint c, uint d, uint x, uint s, uint ac)
        {
            return this.C(~b & d | b & c, a, b, x, s, ac);
        }
        private uint GG(uint a, uint b, uint c, uint d, uint x, uint s, uint ac)
        {
            return this.C(~d & c | b & d, a, b, x, s, ac);
        }
        private uint HH(uint a, uint b, uint c, uint d, uint x, uint s, uint ac)
        {
            return this.C(b ^ c ^ d, a, b, x, s, ac);
        }
        private uint II(uint a, uint b, uint c, uint d, uint x, uint s, uint ac)
        {
            return this.C((~d | b) ^ c, a, b, x, s, ac);
        }
        /// <summary>
        /// Packs the bytes into little-endian words and puts a 0x80 marker byte just after the
        /// message. It then stores the length in bits in the last two words. The word count is
        /// always a multiple of 16 and leaves those two words free.
        /// </summary>
        private uint[] convertToUIntArray(byte[] message)
        {
            int length = message.Length;
            // For 3 bytes, (11 - 11)/64 + 1 gives one block of 16 words. For 56 bytes, (64 - 0)/64
            // + 1 gives two blocks, because the marker and the 8-byte length no longer fit in the
            // first 64 bytes.
            int count = 16 * ((length + 8 - (length + 8) % 64) / 64 + 1);
            uint[] words = new uint[count];
            int i = 0;
            while (i < length)
            {
                // Byte i goes into word i/4 at bit offset 8*(i mod 4), so byte 5 fills bits 8 to
                // 15 of word 1.
                uint byteInWord = (uint)i & 3U;
                int index = (i - (int)byteInWord) / 4;
                words[index] = (uint)message[i] << ((int)byteInWord << 3) | words[index];
                ++i;
            }
            // After the loop, i equals length, so the marker lands in the first unused byte
            // position; for an empty message it becomes the low byte of word 0.
            int rest = i % 4;
            int lastIndex = (i - rest) / 4;
            words[lastIndex] = words[lastIndex] | 128U << (rest << 3);
            // The low 32 bits of the bit length go in word count-2. Shifting length right by 29
            // gives the bits above those for word count-1.
            words[count - 2] = (uint)(length << 3);
            words[count - 1] = (uint)(length >> 29);
            return words;
        }
        private void im()
        {
        }
        private void io()
        {
        }
        #endregion

        /// <summary>
        /// Returns a new instance, which can hash straight away because Initialize has an empty
        /// body.
        /// </summary>
        public static MD5 Create()
        {
            return new MD5();
        }
        public byte[] ComputeHash(byte[] message)
        {
            uint a = 1732584193U;
            uint b = 4023233417U;
            uint c = 2562383102U;
            uint d = 271733878U;
            uint[] words = this.convertToUIntArray(message);
            if (words.Length > 0)
            {
                uint wordCount = (uint)words.Length;
                // k indexes the block's 15th word, so words[k - 14] to words[k + 1] cover the
                // block's 16 words; k moves on by 16 for each block.
                int k = 14;
                // Because the word count is a multiple of 16, this equals wordCount / 16; 32 words
                // give two passes.
                for (uint blocks = ((wordCount - 1U) >> 4) + 1U; blocks > 0U; --blocks)
                {
                    // The saved words are added back after the 64 steps, so each block's output
                    // builds on the state it started from.
                    uint savedA = a;
                    uint savedB = b;
                    uint savedC = c;
                    uint savedD = d;
                    // First round: message words in order, shifts 7, 12, 17 and 22, with each bit
                    // picked from one word or another by the bits of the word just updated.
                    a = this.C(~b & d | c & b, a, b, words[k - 14], 7U, 3614090360U);
                    d = this.C(~a & c | b & a, d, a, words[k - 13], 12U, 3905402710U);
                    c = this.C(~d & b | d & a, c, d, words[k - 12], 17U, 606105819U);
                    b = this.C(~c & a | d & c, b, c, words[k - 11], 22U, 3250441966U);
                    a = this.C(~b & d | c & b, a, b, words[k - 10], 7U, 4118548399U);
                    d = this.C(~a & c | b & a, d, a, words[k - 9], 12U, 1200080426U);
                    c = this.C(~d & b | d & a, c, d, words[k - 8], 17U, 2821735955U);
                    b = this.C(~c & a | d & c, b, c, words[k - 7], 22U, 4249261313U);
                    a = this.C(~b & d | c & b, a, b, words[k - 6], 7U, 1770035416U);
                    d = this.C(~a & c | b & a, d, a, words[k - 5], 12U, 2336552879U);
                    c = this.C(~d & b | d & a, c, d, words[k - 4], 17U, 4294925233U);
                    b = this.C(~c & a | d & c, b, c, words[k - 3], 22U, 2304563134U);
                    a = this.C(~b & d | c & b, a, b, words[k - 2], 7U, 1804603682U);
                    d = this.C(~a & c | b & a, d, a, words[k - 1], 12U, 4254626195U);
                    // notD and notC are reused in the first two steps of the next round; they are
                    // still correct there because d and c have not changed since.
                    uint notD = ~d;
                    c = this.C(notD & b | d & a, c, d, words[k], 17U, 2792965006U);
                    uint notC = ~c;
                    b = this.C(notC & a | d & c, b, c, words[k + 1], 22U, 1236535329U);
                    // Second round: shifts 5, 9, 14 and 20, reading the words at a stride of 5
                    // (words 1, 6, 11, 0 and so on).
                    a = this.C(notD & c | d & b, a, b, words[k - 13], 5U, 4129170786U);
                    d = this.C(notC & b | c & a, d, a, words[k - 8], 9U, 3225465664U);
                    c = this.C(~b & a | d & b, c, d, words[k - 3], 14U, 643717713U);
                    b = this.C(~a & d | c & a, b, c, words[k - 14], 20U, 3921069994U);
                    a = this.C(~d & c | b & d, a, b, words[k - 9], 5U, 3593408605U);
                    d = this.C(~c & b | a & c, d, a, words[k - 4], 9U, 38016083U);
                    c = this.C(~b & a | d & b, c, d, words[k + 1], 14U, 3634488961U);
                    b = this.C(~a & d | c & a, b, c, words[k - 10], 20U, 3889429448U);
                    a = this.C(~d & c | b & d, a, b, words[k - 5], 5U, 568446438U);
                    d = this.C(~c & b | a & c, d, a, words[k], 9U, 3275163606U);
                    c = this.C(~b & a | d & b, c, d, words[k - 11], 14U, 4107603335U);
                    b = this.C(~a & d | c & a, b, c, words[k - 6], 20U, 1163531501U);
                    a = this.C(~d & c | b & d, a, b, words[k - 1], 5U, 2850285829U);
                    d = this.C(~c & b | a & c, d, a, words[k - 12], 9U, 4243563512U);
                    c = this.C(~b & a | d & b, c, d, words[k - 7], 14U, 1735328473U);
                    b = this.C(~a & d | c & a, b, c, words[k - 2], 20U, 2368359562U);
                    // Third round: XOR of three state words, shifts 4, 11, 16 and 23, reading the
                    // words at a stride of 3 starting from word 5.
                    a = this.C(d ^ c ^ b, a, b, words[k - 9], 4U, 4294588738U);
                    d = this.C(c ^ b ^ a, d, a, words[k - 6], 11U, 2272392833U);
                    c = this.C(b ^ a ^ d, c, d, words[k - 3], 16U, 1839030562U);
                    b = this.C(c ^ a ^ d, b, c, words[k], 23U, 4259657740U);
                    a = this.C(c ^ d ^ b, a, b, words[k - 13], 4U, 2763975236U);
                    d = this.C(c ^ b ^ a, d, a, words[k - 10], 11U, 1272893353U);
                    c = this.C(b ^ a ^ d, c, d, words[k - 7], 16U, 4139469664U);
                    b = this.C(c ^ a ^ d, b, c, words[k - 4], 23U, 3200236656U);
                    a = this.C(c ^ b ^ d, a, b, words[k - 1], 4U, 681279174U);
                    d = this.C(c ^ b ^ a, d, a, words[k - 14], 11U, 3936430074U);
                    c = this.C(b ^ a ^ d, c, d, words[k - 11], 16U, 3572445317U);
                    b = this.C(c ^ a ^ d, b, c, words[k - 8], 23U, 76029189U);
                    a = this.C(c ^ b ^ d, a, b, words[k - 5], 4U, 3654602809U);
                    d = this.C(c ^ b ^ a, d, a, words[k - 2], 11U, 3873151461U);
                    c = this.C(b ^ a ^ d, c, d, words[k + 1], 16U, 530742520U);
                    b = this.C(c ^ a ^ d, b, c, words[k - 12], 23U, 3299628645U);
                    // Fourth round: shifts 6, 10, 15 and 21, reading the words at a stride of 7
                    // starting from word 0.
                    a = this.C((~d | b) ^ c, a, b, words[k - 14], 6U, 4096336452U);
                    d = this.C((~c | a) ^ b, d, a, words[k - 7], 10U, 1126891415U);
                    c = this.C((~b | d) ^ a, c, d, words[k], 15U, 2878612391U);
                    b = this.C((~a | c) ^ d, b, c, words[k - 9], 21U, 4237533241U);
                    a = this.C((~d | b) ^ c, a, b, words[k - 2], 6U, 1700485571U);
                    d = this.C((~c | a) ^ b, d, a, words[k - 11], 10U, 2399980690U);
                    c = this.C((~b | d) ^ a, c, d, words[k - 4], 15U, 4293915773U);
                    b = this.C((~a | c) ^ d, b, c, words[k - 13], 21U, 2240044497U);
                    a = this.C((~d | b) ^ c, a, b, words[k - 6], 6U, 1873313359U);
                    d = this.C((~c | a) ^ b, d, a, words[k + 1], 10U, 4264355552U);
                    c = this.C((~b | d) ^ a, c, d, words[k - 8], 15U, 2734768916U);
                    b = this.C((~a | c) ^ d, b, c, words[k - 1], 21U, 1309151649U);
                    a = this.C((~d | b) ^ c, a, b, words[k - 10], 6U, 4149444226U);
                    d = this.C((~c | a) ^ b, d, a, words[k - 3], 10U, 3174756917U);
                    c = this.C((~b | d) ^ a, c, d, words[k - 12], 15U, 718787259U);
                    b = this.C((~a | c) ^ d, b, c, words[k - 5], 21U, 3951481745U);
                    a = this.addu(savedA, a);
                    b = this.addu(savedB, b);
                    c = this.addu(savedC, c);
                    d = this.addu(savedD, d);
                    k += 16;
                }
            }
            // Writes a, b, c and d into the digest in that order. BitConverter.GetBytes uses the
            // machine's byte order, which puts each word's lowest byte first on little-endian
            // hardware.
            byte[] digest = new byte[16];
            Array.Copy(BitConverter.GetBytes(a), 0, digest, 0, 4);
            Array.Copy(BitConverter.GetBytes(b), 0, digest, 4, 4);
            Array.Copy(BitConverter.GetBytes(c), 0, digest, 8, 4);
            Array.Copy(BitConverter.GetBytes(d), 0, digest, 12, 4);
            return digest;
        }
        public void Initialize()
        {
        }

        #region IDisposable Members
        /// <summary>
        /// With disposing true this returns at once. im and io run only when it is false, and both
        /// have empty bodies.
        /// </summary>
        [System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions]
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
                return;
            this.im();
            this.io();
        }

        public void Dispose()
        {
            // Dispose of the managed and unmanaged resources.
            this.Dispose(true);

            // Tell the garbage collector that the object doesn't require any
            // cleanup when collected since Dispose was called explicitly.
            GC.SuppressFinalize(this);
        }
        #endregion

    }
}
