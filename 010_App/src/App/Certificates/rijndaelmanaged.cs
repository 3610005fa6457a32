/*
 * Implements AES encryption and decryption as ICryptoTransform objects for the ECB, CBC, OFB and
 * CFB modes, handling PKCS7 and zero padding on the final block. BlockCipherTransform checks
 * buffer bounds and dispatches on the mode. EncryptingTransform and DecryptingTransform run each
 * mode's chaining over a shared 16-byte Register and call the abstract ProcessBlock to run the
 * cipher on it. AesEncryptor and AesDecryptor supply ProcessBlock through AesCore, which builds
 * its S-boxes and lookup tables once in a static constructor and provides the key schedule and the
 * single-block routines. Chaining state is carried in Iv from one TransformBlock call to the next,
 * and TransformFinalBlock restores it from InitialIv so the object can start a new message.
 */
using System;
using System.Security.Cryptography;

namespace App.Certificates
{
    /// <summary>
    /// Abstract Base Class for symmetric cryptographic transforms.
    /// </summary>
    abstract class BlockCipherTransform : ICryptoTransform
    {
        #region Members
        
        /// <summary>
        /// Reported through CanReuseTransform and CanTransformMultipleBlocks; the AES subclasses
        /// set both flags to true in their constructors.
        /// </summary>
        protected bool ReusableFlag = false;
        protected bool MultiBlockFlag = false;
        protected int BlockSize = 0;
        protected int FeedbackSize = 0;
        /// <summary>
        /// Working block: every mode copies or chains data into it, ProcessBlock transforms it in
        /// place, and the result is read back out.
        /// </summary>
        protected byte[] Register = null;
        /// <summary>
        /// Chaining value carried between TransformBlock calls. CBC, OFB and CFB start from it and
        /// write their final Register or ciphertext back into it, so consecutive calls continue one
        /// stream.
        /// </summary>
        protected byte[] Iv = null;
        /// <summary>
        /// Untouched copy of the starting IV, used by TransformFinalBlock to reset Iv once a
        /// message is finished.
        /// </summary>
        protected byte[] InitialIv = null;
        protected CipherMode Mode = CipherMode.ECB;
        protected PaddingMode Padding = PaddingMode.None;
        private bool disposed = false;
        
        #endregion
        
        #region Constructor
        
        /// <summary>
        /// Despite its name, the Key parameter receives the IV from the AES subclasses. It is
        /// cloned twice so that Iv can be changed by chaining while InitialIv keeps the starting
        /// value.
        /// </summary>
        protected BlockCipherTransform(byte[] Key,
                     int InputBlockLength,
                     int OutputBlockLength,
                     CipherMode CipherMode,
                     PaddingMode PaddingMode)
        {
            BlockSize = InputBlockLength;
            FeedbackSize = OutputBlockLength;
            Mode = CipherMode;
            Padding = PaddingMode;
            // A null argument leaves both Iv and InitialIv null; only the CBC, OFB and CFB paths
            // read Iv.
            Iv = (Key != null) ? (byte[])Key.Clone() : null;
            InitialIv = (Key != null) ? (byte[])Key.Clone() : null;
            
            // Register is sized to the input block length, which the AES subclasses fix at 16
            // bytes.
            Register = new byte[BlockSize];
        }
        
        #endregion
        
        #region Interface: ICryptoTransform
        /// <summary>
        /// The .NET properties below delegate to these virtual methods, so a subclass can override
        /// either the method or the property.
        /// </summary>
        public virtual bool IsReusable()
        {
            return ReusableFlag;
        }
        
        public virtual bool SupportsMultiBlock()
        {
            return MultiBlockFlag;
        }
        
        public virtual int GetBlockSize()
        {
            return BlockSize;
        }
        
        public virtual int GetFeedbackSize()
        {
            return FeedbackSize;
        }
        
        #region .NET 2.0
        public virtual bool CanReuseTransform { get { return this.IsReusable(); } }
        public virtual bool CanTransformMultipleBlocks { get { return this.SupportsMultiBlock(); } }
        public virtual int InputBlockSize { get { return this.GetBlockSize(); } }
        public virtual int OutputBlockSize { get { return this.GetFeedbackSize(); } }
        #endregion
        
        /// <summary>
        /// Returns the number of bytes actually processed, which can be less than inputCount in
        /// block modes.
        /// </summary>
        public int TransformBlock(byte[] inputBuffer, int inputOffset, int inputCount, byte[] outputBuffer, int outputOffset)
        {
            bool ValidOffsetsAndLength = (inputOffset + inputCount <= inputBuffer.Length);
            if(!ValidOffsetsAndLength) {
				throw new System.Exception("Input offset and length combination goes beyond bounds of array.");
			}
            // The output check uses the caller's inputCount before any trimming, so the output
            // buffer must hold the full requested length.
            ValidOffsetsAndLength = (outputOffset + inputCount <= outputBuffer.Length);
            if(!ValidOffsetsAndLength) {
                throw new System.Exception("Output offset and length combination goes beyond bounds of array.");
            }
            // Only CFB and OFB may process a trailing partial block here; every other mode is
            // trimmed to whole blocks.
            bool MultipleBlocks = (Mode != CipherMode.CFB && Mode != CipherMode.OFB);
            if(MultipleBlocks) {
                // For example, inputCount 37 with BlockSize 16 gives 32; the remaining 5 bytes are
                // left for the next call or for TransformFinalBlock.
                inputCount = (inputCount / BlockSize) * BlockSize; //cut off to block granular length
            }
            return this.TransformBlocks(inputBuffer, inputOffset, inputCount, outputBuffer, outputOffset);
        }
        
        /// <summary>
        /// Picks the mode-specific routine and reports inputCount as the number of bytes written to
        /// outputBuffer.
        /// </summary>
        public int TransformBlocks(byte[] inputBuffer, int inputOffset, int inputCount, byte[] outputBuffer, int outputOffset)
        {
            bool t = (Mode == CipherMode.ECB);
            if (t) {
                this.TransformEcb(inputBuffer, inputOffset, inputCount, outputBuffer, outputOffset);
            } else {
                t = (Mode == CipherMode.CBC);
                if (t) {
                    this.TransformCbc(inputBuffer, inputOffset, inputCount, outputBuffer, outputOffset);
                } else {
                    t = (Mode == CipherMode.OFB);
                    if (t) {
                        this.TransformOfb(inputBuffer, inputOffset, inputCount, outputBuffer, outputOffset);
                    } else {
                        t = (Mode == CipherMode.CFB);
                        if (t) {
                            this.TransformCfb(inputBuffer, inputOffset, inputCount, outputBuffer, outputOffset);
                        }
                    }
                }
            }
            return inputCount;
        }

        public abstract byte[] TransformFinalBlock(byte[] inputBuffer, int inputOffset, int inputCount);
        /// <summary>
        /// Transform a block of data in an ECB manner and return it.
        /// </summary>
        protected abstract void TransformEcb(byte[] inputBuffer, int inputOffset, int inputCount, byte[] outputBuffer, int outputOffset);
        /// <summary>
        /// Transform a block of data in a CBC manner and return it.
        /// </summary>
        protected abstract void TransformCbc(byte[] inputBuffer, int inputOffset, int inputCount, byte[] outputBuffer, int outputOffset);
        /// <summary>
        /// Transform a block of data in an OFB manner and return it.
        /// </summary>
        protected abstract void TransformOfb(byte[] inputBuffer, int inputOffset, int inputCount, byte[] outputBuffer, int outputOffset);
        /// <summary>
        /// Transform a block of data in a CFB manner and return it.
        /// </summary>
        protected abstract void TransformCfb(byte[] inputBuffer, int inputOffset, int inputCount, byte[] outputBuffer, int outputOffset);
        #endregion
        
        #region Destructor
        /// <summary>
        /// Releases all resources used by the cryptographic service provider.
        /// </summary>
        protected virtual void ReleaseResources(bool disposing)
        {
            // The flag makes repeated Dispose calls, and the finalizer after Dispose, return
            // early.
            if (disposed) { return; }
            disposed = true;
        }

        /// <summary>
        /// The finalizer passes false, while Dispose passes true.
        /// </summary>
        ~BlockCipherTransform()
        {
            ReleaseResources(false);
        }

        public void Dispose()
        {
            ReleaseResources(true);
        }
        #endregion
    }


    /// <summary>
    /// Abstract Base Class for Block symmetric cryptographic transforms.
    /// </summary>
    abstract class EncryptingTransform : BlockCipherTransform
    {
        /// <summary>
        /// Must transform the 16 bytes in Register in place; each mode routine relies on it.
        /// </summary>
        protected abstract void ProcessBlock();

        protected EncryptingTransform(byte[] Key,
                     int InputBlockLength,
                     int OutputBlockLength,
                     CipherMode CipherMode,
                     PaddingMode PaddingMode) :
        base(Key, InputBlockLength, OutputBlockLength, CipherMode, PaddingMode) { }

        /// <summary>
        /// Each block is copied into Register, transformed and copied out independently, with no
        /// chaining and no use of Iv. inputCount is expected to be a whole number of blocks.
        /// </summary>
        protected override void TransformEcb(byte[] inputBuffer, int inputOffset, int inputCount, byte[] outputBuffer, int outputOffset)
        {
            while (inputCount > 0)
            {
                System.Array.Copy(inputBuffer, inputOffset, Register, 0, BlockSize);
                inputOffset += BlockSize;

                ProcessBlock();

                System.Array.Copy(Register, 0, outputBuffer, outputOffset, BlockSize);
                outputOffset += BlockSize;
                inputCount -= BlockSize;
            }
        }

        /// <summary>
        /// Each plaintext block is XORed into Register, which holds the previous ciphertext (or the
        /// IV for the first block), before encryption.
        /// </summary>
        protected override void TransformCbc(byte[] inputBuffer, int inputOffset, int inputCount, byte[] outputBuffer, int outputOffset)
        {
            System.Array.Copy(Iv, 0, Register, 0, BlockSize);

            while (inputCount > 0)
            {
                for (int i = 0; i < BlockSize; i++)
                {
                    // Register still holds the previous ciphertext, so this XOR applies the CBC
                    // chaining without a separate copy.
                    Register[i] ^= inputBuffer[inputOffset++];
                }

                ProcessBlock();

                System.Array.Copy(Register, 0, outputBuffer, outputOffset, BlockSize);
                outputOffset += BlockSize;
                inputCount -= BlockSize;
            }

            // Saving the last ciphertext block lets the next TransformBlock call continue the
            // chain.
            System.Array.Copy(Register, 0, Iv, 0, BlockSize);
        }

        /// <summary>
        /// The data never enters Register: Register is encrypted again and again to make a
        /// keystream that is XORed with the input. A trailing partial block uses only the first
        /// count keystream bytes.
        /// </summary>
        protected override void TransformOfb(byte[] inputBuffer, int inputOffset, int inputCount, byte[] outputBuffer, int outputOffset)
        {
            System.Array.Copy(Iv, 0, Register, 0, BlockSize);

            while (inputCount > 0)
            {
                // The first pass encrypts the IV itself, so the first keystream block is E(IV).
                ProcessBlock();

                int count = Math.Min(inputCount, BlockSize);
                for (int i = 0; i < count; i++)
                {
                    outputBuffer[outputOffset++] = (byte)(Register[i] ^ inputBuffer[inputOffset++]);
                    inputCount--;
                }
            }

            System.Array.Copy(Register, 0, Iv, 0, BlockSize);
        }

        /// <summary>
        /// Like OFB, but each ciphertext byte replaces the keystream byte in Register, so the next
        /// block's keystream is the encryption of the previous ciphertext.
        /// </summary>
        protected override void TransformCfb(byte[] inputBuffer, int inputOffset, int inputCount, byte[] outputBuffer, int outputOffset)
        {
            System.Array.Copy(Iv, 0, Register, 0, BlockSize);

            while (inputCount > 0)
            {
                ProcessBlock();

                int count = Math.Min(inputCount, BlockSize);
                for (int i = 0; i < count; i++)
                {
                    byte ChainedDatum = (byte)(Register[i] ^ inputBuffer[inputOffset++]);
                    // Putting ciphertext back into Register is what makes this feedback mode
                    // differ from OFB.
                    Register[i] = ChainedDatum;
                    outputBuffer[outputOffset++] = ChainedDatum;
                    inputCount--;
                }
            }

            System.Array.Copy(Register, 0, Iv, 0, BlockSize);
        }

        /// <summary>
        /// Transform the last block of data and return it.
        /// </summary>
        public override byte[] TransformFinalBlock(byte[] inputBuffer, int inputOffset, int inputCount)
        {
            // Pads the last block for ECB and CBC, encrypts everything in one pass, and then
            // resets the chaining state for the next message.
            bool ValidOffsetAndLength = (inputOffset + inputCount <= inputBuffer.Length);
            if(!ValidOffsetAndLength) {
                throw new System.Exception("Offset and length combination goes beyond bounds of array.");
            }
            // Example: inputCount 20 with BlockSize 16 leaves 4 bytes in the final partial block.
            int LastPartialBlockLengthInBytes = inputCount % BlockSize;
            bool ModeIsStreaming = (Mode == CipherMode.CFB || Mode == CipherMode.OFB);
            if(!ModeIsStreaming) {
                bool BadlyDaisyChained = (LastPartialBlockLengthInBytes > 0 && Padding == PaddingMode.None);
                if(BadlyDaisyChained) {
                    throw new System.Exception("Length is not a multiple of InputBlockSize and Padding is set to None.");
                }
                bool MustAddPadding = (Padding != PaddingMode.None);
                if(MustAddPadding) {
                    // With aligned input the remainder is 0, so this is 16 and a whole extra block
                    // is added; IsAlreadyAligned is therefore never true for PKCS7 or Zeros.
                    int PaddingBytesCount = BlockSize - LastPartialBlockLengthInBytes;
                    // Example: 20 input bytes need 12 padding bytes, making a 32-byte buffer; 32
                    // input bytes get 16 more, making 48.
                    bool IsAlreadyAligned = (PaddingBytesCount <= 0);
                    if(!IsAlreadyAligned) {
                        byte[] PaddedBuffer = new byte[inputCount + PaddingBytesCount];
                        System.Array.Copy(inputBuffer, inputOffset, PaddedBuffer, 0, inputCount);

                        byte PaddingConstant = 0;
                        switch (Padding)
                        {
                            case PaddingMode.PKCS7:
                                // PKCS7 fills each padding byte with the padding length, e.g.
                                // twelve bytes of 12. Padding modes other than PKCS7 and Zeros
                                // keep the value 0.
                                PaddingConstant = (byte)PaddingBytesCount;
                                break;
                            case PaddingMode.Zeros:
                                PaddingConstant = 0;
                                break;
                        }
                        for (int i = inputCount; i < inputCount + PaddingBytesCount; i++) {
                            PaddedBuffer[i] = PaddingConstant;
                        }
                        // The padded copy replaces the caller's buffer, so the caller's array is
                        // never changed.
                        inputBuffer = PaddedBuffer;
                        inputOffset = 0;
                        inputCount += PaddingBytesCount;
                    }
                }
            }
            byte[] outputBuffer = new byte[inputCount];
            this.TransformBlocks(inputBuffer, inputOffset, inputCount, outputBuffer, 0);
            // Restoring the starting IV makes the next message begin from the same IV rather than
            // from the last ciphertext.
            if (InitialIv != null) { System.Array.Copy(InitialIv, 0, Iv, 0, BlockSize); }
            return outputBuffer;
        }
    }

    /// <summary>
    /// AES(Rijndael-128bit) symmetric cryptographic transform class.
    /// </summary>
    sealed class AesEncryptor : EncryptingTransform
    {
        #region Members
        /// <summary>
        /// 64 words cover the largest schedule, 60 words for a 256-bit key with 14 rounds.
        /// </summary>
        private uint[] roundKeys = new uint[64];
        private int rounds = 10;
        #endregion

        internal AesEncryptor(byte[] rgbKey,
                      byte[] rgbIV,
                      System.Security.Cryptography.CipherMode mode,
                      System.Security.Cryptography.PaddingMode padding) :
        base(rgbIV, 16, 16, mode, padding)
        {
            // The key length sets the round count. The inverse schedule is written into a
            // discarded array because encryption uses only the forward keys.
            rounds = AesCore.ExpandKey(rgbKey, roundKeys, new uint[64]);
            ReusableFlag = true;
            MultiBlockFlag = true;
        }

        protected override void ProcessBlock()
        {
            AesCore.EncryptBlock(Register, roundKeys, rounds);
        }
    }


    /// <summary>
    /// Abstract Base Class for Block symmetric cryptographic transforms.
    /// </summary>
    abstract class DecryptingTransform : BlockCipherTransform
    {
        protected abstract void ProcessBlock();

        protected DecryptingTransform(byte[] Key,
                     int InputBlockLength,
                     int OutputBlockLength,
                     CipherMode CipherMode,
                     PaddingMode PaddingMode) :
        base(Key, InputBlockLength, OutputBlockLength, CipherMode, PaddingMode) { }

        /// <summary>
        /// Same block-by-block path as encryption; ProcessBlock decrypts instead of encrypting.
        /// </summary>
        protected override void TransformEcb(byte[] inputBuffer, int inputOffset, int inputCount, byte[] outputBuffer, int outputOffset)
        {
            while (inputCount > 0)
            {
                System.Array.Copy(inputBuffer, inputOffset, Register, 0, BlockSize);
                inputOffset += BlockSize;

                ProcessBlock();

                System.Array.Copy(Register, 0, outputBuffer, outputOffset, BlockSize);
                outputOffset += BlockSize;
                inputCount -= BlockSize;
            }
        }

        /// <summary>
        /// Iv always holds the previous ciphertext block: each decrypted block is XORed with it,
        /// and it is then replaced by the current ciphertext.
        /// </summary>
        protected override void TransformCbc(byte[] inputBuffer, int inputOffset, int inputCount, byte[] outputBuffer, int outputOffset)
        {
            while (inputCount > 0)
            {
                // Register is loaded from the input rather than from Iv, because CBC decryption
                // runs the inverse cipher on the ciphertext itself.
                System.Array.Copy(inputBuffer, inputOffset, Register, 0, BlockSize);
                ProcessBlock();

                for (int i = 0; i < BlockSize; i++)
                {
                    // The ciphertext byte is saved into Iv from inputBuffer before the block is
                    // written out below, so this also works when input and output are the same
                    // array.
                    Register[i] ^= Iv[i];
                    Iv[i] = inputBuffer[inputOffset++];
                }

                // Iv already holds the last ciphertext here, so no final copy is needed, unlike
                // the other modes.
                System.Array.Copy(Register, 0, outputBuffer, outputOffset, BlockSize);
                outputOffset += BlockSize;
                inputCount -= BlockSize;
            }
        }

        /// <summary>
        /// Identical to OFB encryption, because XORing with the same keystream undoes itself.
        /// </summary>
        protected override void TransformOfb(byte[] inputBuffer, int inputOffset, int inputCount, byte[] outputBuffer, int outputOffset)
        {
            System.Array.Copy(Iv, 0, Register, 0, BlockSize);

            while (inputCount > 0)
            {
                ProcessBlock();

                int count = Math.Min(inputCount, BlockSize);
                for (int i = 0; i < count; i++)
                {
                    outputBuffer[outputOffset++] = (byte)(Register[i] ^ inputBuffer[inputOffset++]);
                    inputCount--;
                }
            }

            System.Array.Copy(Register, 0, Iv, 0, BlockSize);
        }

        /// <summary>
        /// Decrypting CFB also encrypts Register; the feedback comes from the incoming ciphertext
        /// instead of the computed output.
        /// </summary>
        protected override void TransformCfb(byte[] inputBuffer, int inputOffset, int inputCount, byte[] outputBuffer, int outputOffset)
        {
            System.Array.Copy(Iv, 0, Register, 0, BlockSize);

            while (inputCount > 0)
            {
                ProcessBlock();

                int count = Math.Min(inputCount, BlockSize);
                for (int i = 0; i < count; i++)
                {
                    byte ChainedDatum = (byte)(Register[i] ^ inputBuffer[inputOffset]);
                    // The ciphertext byte, not the plaintext, is fed back, which matches what the
                    // encryptor put into Register.
                    Register[i] = inputBuffer[inputOffset++];
                    outputBuffer[outputOffset++] = ChainedDatum;
                    inputCount--;
                }
            }

            System.Array.Copy(Register, 0, Iv, 0, BlockSize);
        }

        /// <summary>
        /// Transform the last block of data and return it.
        /// </summary>
        public override byte[] TransformFinalBlock(byte[] inputBuffer, int inputOffset, int inputCount)
        {
            // Decrypts all remaining data and then removes padding. CFB and OFB have no padding
            // and accept any length.
            bool ValidOffsetAndLength = (inputOffset + inputCount <= inputBuffer.Length);
            if(!ValidOffsetAndLength) {
                throw new System.Exception("Offset and length combination goes beyond bounds of array.");
            }
            bool ModeIsStreaming = (Mode == CipherMode.CFB || Mode == CipherMode.OFB);
            if(!ModeIsStreaming) {
                // ECB and CBC ciphertext is always whole blocks, because the encryptor pads it, so
                // any other length is rejected before decryption.
                bool IsMultipleOfBlockSize = (inputCount % BlockSize == 0);
                if(!IsMultipleOfBlockSize) {
                    throw new System.Exception("Length must be a multiple of InputBlockSize.");
                }
            }
            // Decrypted data is written to a new array; padding is removed from a copy of it.
            byte[] paddedBuffer = new byte[inputCount];
            this.TransformBlocks(inputBuffer, inputOffset, inputCount, paddedBuffer, 0);
            // Resetting Iv here happens before any padding error is thrown, so a bad padding still
            // leaves the transform ready for a new message.
            if (InitialIv != null) { System.Array.Copy(InitialIv, 0, Iv, 0, BlockSize); }

            bool RemovePadding = (Mode == CipherMode.CFB || Mode == CipherMode.OFB);
            if(!RemovePadding) {
                int PaddingBytesCount = 0;
                switch (Padding)
                {
                    case PaddingMode.PKCS7:
                        // The last byte is taken as the count; it must lie in 1..BlockSize and every
                        // padding byte must match it.
                        PaddingBytesCount = paddedBuffer[paddedBuffer.Length - 1];
                        bool BadPadding = (PaddingBytesCount < 1 || PaddingBytesCount > BlockSize || PaddingBytesCount > paddedBuffer.Length);
                        for (int i = 1; !BadPadding && i <= PaddingBytesCount; i++) { BadPadding = (paddedBuffer[paddedBuffer.Length - i] != PaddingBytesCount); }
                        if (BadPadding) { throw new System.Security.Cryptography.CryptographicException("Invalid padding. This may be an indication that the key is incorrect."); }
                        break;
                    case PaddingMode.Zeros:
                        // Every trailing zero byte is stripped, including any that belonged to the
                        // real data; an all-zero buffer shrinks to empty.
                        while (PaddingBytesCount < paddedBuffer.Length && paddedBuffer[paddedBuffer.Length - (1 + PaddingBytesCount)] == 0) { PaddingBytesCount++; }
                        break;
                }
                bool TooMuchPadding = (PaddingBytesCount > paddedBuffer.Length);
                if(TooMuchPadding) {
                    throw new System.Security.Cryptography.CryptographicException("Invalid padding. This may be an indication that the key is incorrect.");
                }
                // When no padding was found, which includes None and any padding mode other than
                // PKCS7 or Zeros, the decrypted buffer is returned as it is.
                bool UnpaddedDataExists = (PaddingBytesCount > 0);
                if(UnpaddedDataExists)
                {
                    byte[] unpaddedBuffer = new byte[paddedBuffer.Length - PaddingBytesCount];
                    System.Array.Copy(paddedBuffer, 0, unpaddedBuffer, 0, unpaddedBuffer.Length);

                    return unpaddedBuffer;
                }
            }
            return paddedBuffer;
        }
    }

    /// <summary>
    /// Rijndael-128bit symmetric cryptographic transform class.
    /// </summary>
    sealed class AesDecryptor : DecryptingTransform
    {
        #region Members
        /// <summary>
        /// Holds the inverse schedule for ECB and CBC, or the forward schedule for CFB and OFB;
        /// ProcessBlock picks the matching cipher direction.
        /// </summary>
        private uint[] keySchedule = new uint[64];
        private int rounds = 10;
        #endregion

        internal AesDecryptor(byte[] rgbKey,
                      byte[] rgbIV,
                      System.Security.Cryptography.CipherMode mode,
                      System.Security.Cryptography.PaddingMode padding) :
        base(rgbIV, 16, 16, mode, padding)
        {
            // CFB and OFB only ever run the forward cipher, so they keep the forward keys and
            // discard the inverse ones.
            bool InverseCipher = (mode != CipherMode.CFB && mode != CipherMode.OFB);
            if(InverseCipher) {
                rounds = AesCore.ExpandKey(rgbKey, new uint[64], keySchedule);
            } else {
                rounds = AesCore.ExpandKey(rgbKey, keySchedule, new uint[64]);
            }
            ReusableFlag = true;
            MultiBlockFlag = true;
        }

        protected override void ProcessBlock()
        {
            // This must use the same test as the constructor so the key schedule and the cipher
            // direction agree.
            bool InverseCipher = (Mode != CipherMode.CFB && Mode != CipherMode.OFB);
            if(InverseCipher) {
                AesCore.DecryptBlock(Register, keySchedule, rounds);
            } else {
                AesCore.EncryptBlock(Register, keySchedule, rounds);
            }
        }
    }


    /// <summary>
    /// AES (Rijndael) key schedule and single block cipher operations.
    /// </summary>
    sealed class AesCore : AesBase
    {
        #region Encryption tables
        /// <summary>
        /// All tables are filled by the static constructor before any AesCore method runs. SBox and
        /// InvSBox hold one byte value per entry in a uint.
        /// </summary>
        private static uint[] SBox = new uint[256];
        private static uint[] Te0 = new uint[256];
        private static uint[] Te1 = new uint[256];
        private static uint[] Te2 = new uint[256];
        private static uint[] Te3 = new uint[256];

        private static uint[] InvSBox = new uint[256];
        private static uint[] Td0 = new uint[256];
        private static uint[] Td1 = new uint[256];
        private static uint[] Td2 = new uint[256];
        private static uint[] Td3 = new uint[256];

        /// <summary>
        /// Ten constants, one per expansion step. Each is a power of 2 in the field, stored in the
        /// top byte: 1, 2, 4, 8, and so on.
        /// </summary>
        private static uint[] RoundConstants = new uint[10];
        #endregion

        #region Inverse Cipher tables
        /// <summary>
        /// Tk[i] = Td[SBox[i]]; the SBox cancels the InvSBox built into Td, so these tables apply
        /// only the inverse column mix to a byte. ExpandKey uses them to convert the middle round
        /// keys for the inverse cipher.
        /// </summary>
        private static uint[] Tk0 = new uint[256];
        private static uint[] Tk1 = new uint[256];
        private static uint[] Tk2 = new uint[256];
        private static uint[] Tk3 = new uint[256];
        #endregion

        /// <summary>
        /// Rotates right by 8 bits, e.g. 0xAABBCCDD becomes 0xDDAABBCC; successive T-tables are
        /// byte rotations of the first.
        /// </summary>
        private static uint Rotate(uint value)
        {
            return (value << 24) | (value >> 8);
        }

        /// <summary>
        /// Doubles a byte in the AES field: shift left and reduce when the top bit was set. For
        /// example, 0x57 gives 0xae and 0x80 gives 0x1b.
        /// </summary>
        private static uint Xtime(uint value)
        {
            return ((value << 1) & 0xff) ^ ((value & 0x80) != 0 ? 0x1bu : 0u);
        }

        /// <summary>
        /// Multiplies two field elements through the log and exponent tables; zero has no
        /// logarithm, so it is handled apart.
        /// </summary>
        private static uint Multiply(uint a, uint b, uint[] pow, uint[] log)
        {
            return (a != 0 && b != 0) ? pow[(log[a] + log[b]) % 255] : 0;
        }

        /// <summary>
        /// Builds every table from field arithmetic: first the exponent and log tables, then the
        /// round constants, S-boxes, round tables and key-conversion tables, in that order because
        /// each step reads the previous ones.
        /// </summary>
        static AesCore()
        {
            //
            //  Variable initialization
            //

            uint i, j, k;
            uint[] pow = new uint[256];
            uint[] log = new uint[256];

            //
            //  Calculate pow and log tables
            //

            i = 0;
            // j ^= Xtime(j) multiplies j by 3, which generates all 255 nonzero bytes, so pow[i] =
            // 3^i and log inverts it. At i = 255, j is 1 again and log[1] becomes 255, which the
            // mod 255 in Multiply still handles correctly.
            j = 1;
            do
            {
                pow[i] = j;
                log[j] = i;
                i++;
                j ^= Xtime(j);
            }
            while (i < 256);

            //
            //  Initialize round constants
            //

            i = 0;
            // Round constants are successive doublings: 1, 2, 4, ..., 0x80, then 0x1b and 0x36
            // after reduction.
            j = 1;
            do
            {
                RoundConstants[i] = j << 24;
                i++;
                j = Xtime(j);
            }
            while (i < 10);

            //
            //  Calculate the encryption and inverse cipher tables
            //

            SBox[0] = 99;
            // Zero has no multiplicative inverse in the log tables, so its S-box entry is set
            // directly instead of in the loop.
            InvSBox[99] = 0;

            for (i = 1; i < 256; i++)
            {
                // pow[255 - log[i]] is the multiplicative inverse of i, since 3^(255 - log i)
                // times 3^(log i) equals 3^255, which is 1.
                j = pow[(255 - log[i])];
                k = j;
                // The four rotate-and-XOR steps and the final constant apply the S-box affine
                // transform to the inverse; InvSBox is filled as the mirror image.
                k = ((k << 1) | (k >> 7)) & 255; j ^= k;
                k = ((k << 1) | (k >> 7)) & 255; j ^= k;
                k = ((k << 1) | (k >> 7)) & 255; j ^= k;
                k = ((k << 1) | (k >> 7)) & 255; j ^= k ^ 99;

                SBox[i] = j;
                InvSBox[j] = i;
            }

            //
            //  Calculate the remaining encryption tables
            //

            for (i = 0; i < 256; i++)
            {
                // k is 2 times the S-box value, and j ^ k is 3 times it.
                j = SBox[i];
                k = Xtime(j);

                // Packs the column coefficients (2,1,1,3)·s from high byte to low, so one lookup
                // performs SubBytes and MixColumns for one byte position.
                Te0[i] = j ^ k ^ j << 8 ^ j << 16 ^ k << 24;
                Te1[i] = Rotate(Te0[i]);
                Te2[i] = Rotate(Te1[i]);
                Te3[i] = Rotate(Te2[i]);

                j = InvSBox[i];
                // Same idea for decryption: InvSBox followed by the inverse column mix, with
                // coefficients 0xe, 0x9, 0xd, 0xb from high byte to low.
                Td0[i] = Multiply(0xb, j, pow, log) ^ Multiply(0xd, j, pow, log) << 8 ^ Multiply(0x9, j, pow, log) << 16 ^ Multiply(0xe, j, pow, log) << 24;
                Td1[i] = Rotate(Td0[i]);
                Td2[i] = Rotate(Td1[i]);
                Td3[i] = Rotate(Td2[i]);
            }

            //
            //  Calculate the inverse cipher tables
            //

            for (i = 0; i < 256; i++)
            {
                // Indexing Td through SBox cancels the inverse S-box, leaving only the inverse
                // column mix.
                Tk0[i] = Td0[SBox[i]];
                Tk1[i] = Td1[SBox[i]];
                Tk2[i] = Td2[SBox[i]];
                Tk3[i] = Td3[SBox[i]];
            }
        }

        // watch for overflow
        private static uint ReadWord(byte[] data,
                              int offset)
        {
            // Reads four bytes big-endian into one word, e.g. bytes 01 02 03 04 become 0x01020304.
            return (((uint)data[offset] << 24) & 0xff000000) |
                    (((uint)data[offset + 1] << 16) & 0x00ff0000) |
                    (((uint)data[offset + 2] << 8) & 0x0000ff00) |
                    ((uint)data[offset + 3] & 0x000000ff);
        }


        /// <summary>
        /// Expands the key into the forward schedule in keys and the equivalent-inverse schedule in
        /// inverseKeys, and returns the round count. Both arrays must hold at least 4*(rounds+1)
        /// words; callers pass 64.
        /// </summary>
        internal static int ExpandKey(byte[] key,
                              uint[] keys,
                              uint[] inverseKeys)
        {
            int i = 0;
            int j = 0;
            int o = 0;
            // Only 128, 192 and 256 bits change the round count; any other length keeps 10 and
            // matches no expansion case below.
            int keyBits = key.Length * 8;
            int rounds = 10;
            switch (keyBits)
            {
                case 128: rounds = 10; break;
                case 192: rounds = 12; break;
                case 256: rounds = 14; break;
            }

            //
            //  Fill key lookups
            //
            for (i = 0; i < keyBits >> 5; i++)
                keys[i] = ReadWord(key, i * 4);

            // Each case generates one group of Nk words per pass from the previous group: the
            // first word is RotWord, SubWord and a round constant applied to the group's last
            // word, and the rest are running XORs. When the loop ends, j points at the start of
            // the last round key: 40, 48 or 56.
            switch (keyBits)
            {
                case 128: for (i = 0, j = 0; i < 10; i++, j += 4)
                    {
                        // Reading bytes 2, 1, 0, 3 of the previous word into bytes 3, 2, 1, 0
                        // performs the rotation and the S-box lookup together.
                        keys[j + 4] = keys[j + 0] ^ RoundConstants[i] ^ SBox[(int)((keys[j + 3] >> 16) & 0xff)] << 24 ^ SBox[(int)((keys[j + 3] >> 8) & 0xff)] << 16 ^ SBox[(int)((keys[j + 3] >> 0) & 0xff)] << 8 ^ SBox[(int)((keys[j + 3] >> 24) & 0xff)];
                        keys[j + 5] = keys[j + 1] ^ keys[j + 4];
                        keys[j + 6] = keys[j + 2] ^ keys[j + 5];
                        keys[j + 7] = keys[j + 3] ^ keys[j + 6];
                    } break;

                case 192:
                    for (i = 0, j = 0; i < 8; i++, j += 6)
                    {
                        keys[j + 6] = keys[j + 0] ^ RoundConstants[i] ^ SBox[(int)((keys[j + 5] >> 16) & 0xff)] << 24 ^ SBox[(int)((keys[j + 5] >> 8) & 0xff)] << 16 ^ SBox[(int)((keys[j + 5] >> 0) & 0xff)] << 8 ^ SBox[(int)((keys[j + 5] >> 24) & 0xff)];
                        keys[j + 7] = keys[j + 1] ^ keys[j + 6];
                        keys[j + 8] = keys[j + 2] ^ keys[j + 7];
                        keys[j + 9] = keys[j + 3] ^ keys[j + 8];
                        keys[j + 10] = keys[j + 4] ^ keys[j + 9];
                        keys[j + 11] = keys[j + 5] ^ keys[j + 10];
                    }
                    break;

                case 256:
                    for (i = 0, j = 0; i < 7; i++, j += 8)
                    {
                        keys[j + 8] = keys[j + 0] ^ RoundConstants[i] ^ SBox[(int)((keys[j + 7] >> 16) & 0xff)] << 24 ^ SBox[(int)((keys[j + 7] >> 8) & 0xff)] << 16 ^ SBox[(int)((keys[j + 7] >> 0) & 0xff)] << 8 ^ SBox[(int)((keys[j + 7] >> 24) & 0xff)];
                        keys[j + 9] = keys[j + 1] ^ keys[j + 8];
                        keys[j + 10] = keys[j + 2] ^ keys[j + 9];
                        keys[j + 11] = keys[j + 3] ^ keys[j + 10];
                        // For 256-bit keys the middle word of each group gets SubWord without
                        // rotation or round constant.
                        keys[j + 12] = keys[j + 4] ^ SBox[(int)((keys[j + 11] >> 24) & 0xff)] << 24 ^ SBox[(int)((keys[j + 11] >> 16) & 0xff)] << 16 ^ SBox[(int)((keys[j + 11] >> 8) & 0xff)] << 8 ^ SBox[(int)((keys[j + 11] >> 0) & 0xff)];
                        keys[j + 13] = keys[j + 5] ^ keys[j + 12];
                        keys[j + 14] = keys[j + 6] ^ keys[j + 13];
                        keys[j + 15] = keys[j + 7] ^ keys[j + 14];
                    }
                    break;
            }

            //
            //  Create inverse cipher keys
            //

            inverseKeys[o++] = keys[j++];
            inverseKeys[o++] = keys[j++];
            inverseKeys[o++] = keys[j++];
            inverseKeys[o++] = keys[j++];

            // The inverse schedule lists the round keys in reverse order: the last one (copied
            // just above) goes first and the original key goes last. Each step backs j up by 8,
            // because 4 words were just read, to reach the previous round key. The middle keys go
            // through Tk so DecryptBlock can apply them after its inverse column mix. For 128 bits
            // j runs 44, 36, ..., 8, and the final step reaches 0.
            for (i = 1; i < rounds; i++)
            {
                j -= 8;
                inverseKeys[o++] = Tk0[(int)((keys[j] >> 24) & 0xff)] ^ Tk1[(int)((keys[j] >> 16) & 0xff)] ^ Tk2[(int)((keys[j] >> 8) & 0xff)] ^ Tk3[(int)((keys[j] >> 0) & 0xff)]; j++;
                inverseKeys[o++] = Tk0[(int)((keys[j] >> 24) & 0xff)] ^ Tk1[(int)((keys[j] >> 16) & 0xff)] ^ Tk2[(int)((keys[j] >> 8) & 0xff)] ^ Tk3[(int)((keys[j] >> 0) & 0xff)]; j++;
                inverseKeys[o++] = Tk0[(int)((keys[j] >> 24) & 0xff)] ^ Tk1[(int)((keys[j] >> 16) & 0xff)] ^ Tk2[(int)((keys[j] >> 8) & 0xff)] ^ Tk3[(int)((keys[j] >> 0) & 0xff)]; j++;
                inverseKeys[o++] = Tk0[(int)((keys[j] >> 24) & 0xff)] ^ Tk1[(int)((keys[j] >> 16) & 0xff)] ^ Tk2[(int)((keys[j] >> 8) & 0xff)] ^ Tk3[(int)((keys[j] >> 0) & 0xff)]; j++;
            }

            j -= 8;
            inverseKeys[o++] = keys[j++];
            inverseKeys[o++] = keys[j++];
            inverseKeys[o++] = keys[j++];
            inverseKeys[o++] = keys[j++];

            return rounds;
        }


        internal static void EncryptBlock(byte[] block,
                                uint[] keys,
                                int rounds)
        {
            // state and next hold the 4 columns as big-endian words; they swap roles every round
            // instead of being reallocated.
            uint[] state = new uint[4];
            uint[] next = new uint[4];
            uint[] swap;
            int keyIndex = 0;
            int counter = 0;
            int byteIndex = 0;

            // Loads the block and applies the first round key (keys 0..3).
            for (counter = 0; counter < 4; counter++)
            {
                // watch for overflow
                state[counter] = keys[keyIndex++] ^ (uint)(
                        (block[byteIndex++] << 24 & 0xff000000) |
                        (block[byteIndex++] << 16 & 0x00ff0000) |
                        (block[byteIndex++] << 8 & 0x0000ff00) |
                        (block[byteIndex++] & 0x000000ff));
            }

            // Runs rounds - 1 full rounds; for 10 rounds that is 9 passes using keys 4..39.
            for (counter = 1; counter < rounds; counter++)
            {
                // The byte taken from state[0], state[1], state[2] and state[3] at falling byte
                // positions carries out ShiftRows; the Te tables add SubBytes and MixColumns.
                next[0] = keys[keyIndex++] ^ Te0[(int)((state[0] >> 24) & 0xff)] ^ Te1[(int)((state[1] >> 16) & 0xff)] ^ Te2[(int)((state[2] >> 8) & 0xff)] ^ Te3[(int)((state[3] >> 0) & 0xff)];
                next[1] = keys[keyIndex++] ^ Te0[(int)((state[1] >> 24) & 0xff)] ^ Te1[(int)((state[2] >> 16) & 0xff)] ^ Te2[(int)((state[3] >> 8) & 0xff)] ^ Te3[(int)((state[0] >> 0) & 0xff)];
                next[2] = keys[keyIndex++] ^ Te0[(int)((state[2] >> 24) & 0xff)] ^ Te1[(int)((state[3] >> 16) & 0xff)] ^ Te2[(int)((state[0] >> 8) & 0xff)] ^ Te3[(int)((state[1] >> 0) & 0xff)];
                next[3] = keys[keyIndex++] ^ Te0[(int)((state[3] >> 24) & 0xff)] ^ Te1[(int)((state[0] >> 16) & 0xff)] ^ Te2[(int)((state[1] >> 8) & 0xff)] ^ Te3[(int)((state[2] >> 0) & 0xff)];

                // After the swap, state holds this round's output and next is free to be
                // overwritten.
                swap = next; next = state; state = swap;
            }

            // The last round has no column mix, so plain S-box bytes are shifted into place, and
            // the final round key (keys 40..43 for 128 bits) is applied.
            next[0] = keys[keyIndex++] ^ SBox[(int)((state[0] >> 24) & 0xff)] << 24 ^ SBox[(int)((state[1] >> 16) & 0xff)] << 16 ^ SBox[(int)((state[2] >> 8) & 0xff)] << 8 ^ SBox[(int)((state[3] >> 0) & 0xff)];
            next[1] = keys[keyIndex++] ^ SBox[(int)((state[1] >> 24) & 0xff)] << 24 ^ SBox[(int)((state[2] >> 16) & 0xff)] << 16 ^ SBox[(int)((state[3] >> 8) & 0xff)] << 8 ^ SBox[(int)((state[0] >> 0) & 0xff)];
            next[2] = keys[keyIndex++] ^ SBox[(int)((state[2] >> 24) & 0xff)] << 24 ^ SBox[(int)((state[3] >> 16) & 0xff)] << 16 ^ SBox[(int)((state[0] >> 8) & 0xff)] << 8 ^ SBox[(int)((state[1] >> 0) & 0xff)];
            next[3] = keys[keyIndex++] ^ SBox[(int)((state[3] >> 24) & 0xff)] << 24 ^ SBox[(int)((state[0] >> 16) & 0xff)] << 16 ^ SBox[(int)((state[1] >> 8) & 0xff)] << 8 ^ SBox[(int)((state[2] >> 0) & 0xff)];

            // The result overwrites the input block in place, most significant byte of each word
            // first.
            for (counter = 0, byteIndex = 0; counter < 4; counter++)
            {
                block[byteIndex++] = (byte)(next[counter] >> 24);
                block[byteIndex++] = (byte)(next[counter] >> 16);
                block[byteIndex++] = (byte)(next[counter] >> 8);
                block[byteIndex++] = (byte)(next[counter]);
            }
        }


        internal static void DecryptBlock(byte[] block,
                                uint[] keys,
                                int rounds)
        {
            // Mirrors EncryptBlock but needs the schedule built as inverseKeys by ExpandKey; the
            // middle round keys there already include the inverse column mix that the Td tables
            // need.
            uint[] state = new uint[4];
            uint[] next = new uint[4];
            uint[] swap;
            int keyIndex = 0;
            int counter = 0;
            int byteIndex = 0;

            for (counter = 0; counter < 4; counter++)
            {
                // watch for overflow
                state[counter] = keys[keyIndex++] ^ (uint)(
                        (block[byteIndex++] << 24 & 0xff000000) |
                        (block[byteIndex++] << 16 & 0x00ff0000) |
                        (block[byteIndex++] << 8 & 0x0000ff00) |
                        (block[byteIndex++] & 0x000000ff));
            }

            for (counter = 1; counter < rounds; counter++)
            {
                // Taking bytes from state[0], state[3], state[2] and state[1] shifts the rows the
                // opposite way to encryption.
                next[0] = keys[keyIndex++] ^ Td0[(int)((state[0] >> 24) & 0xff)] ^ Td1[(int)((state[3] >> 16) & 0xff)] ^ Td2[(int)((state[2] >> 8) & 0xff)] ^ Td3[(int)((state[1] >> 0) & 0xff)];
                next[1] = keys[keyIndex++] ^ Td0[(int)((state[1] >> 24) & 0xff)] ^ Td1[(int)((state[0] >> 16) & 0xff)] ^ Td2[(int)((state[3] >> 8) & 0xff)] ^ Td3[(int)((state[2] >> 0) & 0xff)];
                next[2] = keys[keyIndex++] ^ Td0[(int)((state[2] >> 24) & 0xff)] ^ Td1[(int)((state[1] >> 16) & 0xff)] ^ Td2[(int)((state[0] >> 8) & 0xff)] ^ Td3[(int)((state[3] >> 0) & 0xff)];
                next[3] = keys[keyIndex++] ^ Td0[(int)((state[3] >> 24) & 0xff)] ^ Td1[(int)((state[2] >> 16) & 0xff)] ^ Td2[(int)((state[1] >> 8) & 0xff)] ^ Td3[(int)((state[0] >> 0) & 0xff)];

                swap = next; next = state; state = swap;
            }

            // The final inverse round uses only the inverse S-box, and the last keys in the
            // inverse schedule are the original cipher key.
            next[0] = keys[keyIndex++] ^ InvSBox[(int)((state[0] >> 24) & 0xff)] << 24 ^ InvSBox[(int)((state[3] >> 16) & 0xff)] << 16 ^ InvSBox[(int)((state[2] >> 8) & 0xff)] << 8 ^ InvSBox[(int)((state[1] >> 0) & 0xff)];
            next[1] = keys[keyIndex++] ^ InvSBox[(int)((state[1] >> 24) & 0xff)] << 24 ^ InvSBox[(int)((state[0] >> 16) & 0xff)] << 16 ^ InvSBox[(int)((state[3] >> 8) & 0xff)] << 8 ^ InvSBox[(int)((state[2] >> 0) & 0xff)];
            next[2] = keys[keyIndex++] ^ InvSBox[(int)((state[2] >> 24) & 0xff)] << 24 ^ InvSBox[(int)((state[1] >> 16) & 0xff)] << 16 ^ InvSBox[(int)((state[0] >> 8) & 0xff)] << 8 ^ InvSBox[(int)((state[3] >> 0) & 0xff)];
            next[3] = keys[keyIndex++] ^ InvSBox[(int)((state[3] >> 24) & 0xff)] << 24 ^ InvSBox[(int)((state[2] >> 16) & 0xff)] << 16 ^ InvSBox[(int)((state[1] >> 8) & 0xff)] << 8 ^ InvSBox[(int)((state[0] >> 0) & 0xff)];

            for (counter = 0, byteIndex = 0; counter < 4; counter++)
            {
                block[byteIndex++] = (byte)(next[counter] >> 24);
                block[byteIndex++] = (byte)(next[counter] >> 16);
                block[byteIndex++] = (byte)(next[counter] >> 8);
                block[byteIndex++] = (byte)(next[counter]);
            }
        }
    }
}
