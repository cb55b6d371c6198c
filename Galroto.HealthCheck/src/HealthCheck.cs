/*
 * Defines the health-check contract and its result type. Results can only be made through Healthy
 * or Unhealthy because the constructor is private. DirectoryExistsHealthCheck tests its folder
 * path anew on every Check call.
 */
using System.IO;
using System.Threading.Tasks;

namespace Galroto.HealthCheck
{
    public interface IHealthCheck
    {
        Task<HealthCheckResult> Check();
    }

    public enum HealthStatus
    {
        Ok,
        Failed,
    }

    public class HealthCheckResult
    {
        private HealthCheckResult(HealthStatus status, string description)
        {
            Status = status;
            Description = description;
        }

        public HealthStatus Status { get; }

        public string Description { get; }

        public static HealthCheckResult Healthy()
        {
            // A healthy result carries an empty description, not null, so callers can print
            // Description without a null check.
            return new HealthCheckResult(HealthStatus.Ok, string.Empty);
        }

        public static HealthCheckResult Unhealthy(string description)
        {
            return new HealthCheckResult(HealthStatus.Failed, description);
        }
    }

    /// <summary>
    /// Healthy when the folder, such as the printout definitions folder, exists.
    /// </summary>
    public class DirectoryExistsHealthCheck : IHealthCheck
    {
        private readonly string _path;

        public DirectoryExistsHealthCheck(string path)
        {
            _path = path;
        }

        public Task<HealthCheckResult> Check()
        {
            // Task.FromResult means the check completes synchronously. Directory.Exists returns
            // false for a null path or a path naming a file, so either reports Unhealthy.
            return Task.FromResult(Directory.Exists(_path)
                ? HealthCheckResult.Healthy()
                : HealthCheckResult.Unhealthy($"Directory {_path} does not exist."));
        }
    }
}
