// Stand-in for the LicenseKey product-key library, written for this project from its one caller
// (Edic2Function.ValidateProductKey). It holds the settings the caller makes and refuses every
// key: no key is made here and the licence check stays in force.
namespace LicenseKey
{
    public class GenerateKey
    {
        public enum TokenTypes
        {
            String
        }

        public string LicenseTemplate { get; set; }

        public int MaxTokens { get; set; }

        public Checksum.ChecksumType ChecksumAlgorithm { get; set; }

        public bool UseBase10 { get; set; }

        public bool UseBytes { get; set; }

        public void AddToken(int index, string name, TokenTypes type, string value)
        {
        }

        /// <summary>Always false: the stand-in accepts no key.</summary>
        public bool DisassembleKey(string tokenName, string key)
        {
            return false;
        }
    }

    public class Checksum
    {
        public enum ChecksumType
        {
            Alphabetic2
        }
    }
}
