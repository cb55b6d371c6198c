/*
 * Reports the health of the settings file: each Check tests whether the path given at construction
 * names an existing file, and a missing file gives a Failed result that names the path.
 */
using System.IO;
using System.Threading.Tasks;
using Galroto.HealthCheck;

namespace Galroto.AdditionalDependencies.Xml.HealthCheck
{
    /// <summary>
    /// Healthy when the technician settings file exists.
    /// </summary>
    public class XmlFileExistsHealthCheck : IHealthCheck
    {
        private readonly string _path;

        public XmlFileExistsHealthCheck(string path)
        {
            _path = path;
        }

        public Task<HealthCheckResult> Check()
        {
            // File.Exists returns false instead of throwing for a null path, a directory or an
            // inaccessible location, so each of these reports Unhealthy.
            return Task.FromResult(File.Exists(_path)
                ? HealthCheckResult.Healthy()
                : HealthCheckResult.Unhealthy($"Settings file {_path} does not exist."));
        }
    }
}
