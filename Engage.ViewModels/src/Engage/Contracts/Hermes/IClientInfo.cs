/*
 * Read-only client description: package and version, machine identity and OS, data, resource and
 * log paths, install and update times, and bitness.
 */
using ZenvoLin;

namespace Engage.Contracts.Hermes
{
    public interface IClientInfo
    {
        string PackageName { get; }
        string VersionName { get; }
        string MachineId { get; }
        string MachineName { get; }
        string OsName { get; }
        string OsVersion { get; }
        string AppDataPath { get; }
        string ResourcesPath { get; }
        string LoggingPath { get; }
        long InstallDate { get; }
        long UpdatedDate { get; }
        IAppSettings.eOSBitness MachineArchitecture { get; }
    }
}
