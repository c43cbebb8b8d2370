using System;


namespace Telbezo.Palplus.PalPlusApi
{
    /// <summary>
    /// Encapsulation of encryption related data per certificate
    /// 
    /// Does not hold Calibration or data
    /// </summary>
    
      public class EncryptionInfo
    {
        /// <summary>
        /// Key ID
        /// </summary>
        public uint KeyId { get; set; }

        /// <summary>
        /// Encryption Key Type
        /// </summary>
        public Int32 EncryptionKeyType { get; set; }

        /// <summary>
        /// Key Version
        /// </summary>
        public uint EncryptionKeyVersion { get; set; }

        /// <summary>
        /// SignatureKeyVersion
        /// </summary>
        public uint SignatureKeyVersion { get; set; }

        /// <summary>
        /// patterned ToString()
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            return String.Format("KeyId={0}; EncryptionKeyType={1}; EncryptionKeyVersion={2}; SignatureKeyVersion={3}",
                KeyId, EncryptionKeyType, EncryptionKeyVersion, SignatureKeyVersion);

        }
    };

    ///<summary>
    /// encapsulates encrypted data 
    /// </summary>
    public class EncryptedData
    {  
        /// <summary>
        /// Encryption Info
        /// </summary>
        public EncryptionInfo EncryptionInfo { get; set; }

        ///<summary>
        /// Byte Array of data
        /// </summary>
        public byte[] Data { get; set; }
        
        ///<summary>
        /// Byte Array of Encrytped Hash
        /// </summary>
        public byte[] EncryptedHash { get; set; }
        
        ///<summary>
        /// Byte Array of EncryptedHashSignature
        /// </summary>
        public byte[] EncryptedHashSignature { get; set; }

        ///<summary>
        /// Byte Array of Encrypted SessionKey
        /// </summary>
        public byte[] EncryptedSessionKey { get; set; }

        ///<summary>
        /// Byte Array of SessionKeySignature
        /// </summary>
        public byte[] SessionKeySignature { get; set; }

        ///<summary>
        /// Signature of prior encrypted data
        /// </summary>
        public byte[] DataSignature { get; set; }
    };
}
