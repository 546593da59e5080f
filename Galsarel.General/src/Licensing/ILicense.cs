/*
 * Contract for a licence: key version, key string, and ReadKey to load a key.
 */
namespace Galsarel.General.Licensing {
    public interface ILicense {
        uint KeyVersion { get; set; }
        string LicenseKeyString { get; set; }
        void ReadKey(string key);
    }
}
