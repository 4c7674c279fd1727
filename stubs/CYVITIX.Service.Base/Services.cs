// Stand-in for the platform library's request context and service discovery.
using System.Collections.Concurrent;
using Grpc.Net.Client;
using Microsoft.Extensions.Configuration;
using ProtoBuf.Grpc.Client;

namespace CYVITIX.Service.Base.Services.Context
{
    /// <summary>The signed-in caller of the current request.</summary>
    public interface IRequestData
    {
        string TenantCode { get; }

        string UserId { get; }

        string Email { get; }
    }
}

namespace CYVITIX.Service.Base.Services.Discovery
{
    public interface IDiscoverableService<T> where T : class
    {
        string ServiceName { get; }

        Task<T> GetServiceAsync(CancellationToken cancellationToken = default);
    }

    /// <summary>
    /// Finds a service's URL at the setting <c>Discovery:&lt;serviceName&gt;</c> and hands out a
    /// code-first gRPC client for it; no setting gives null.
    /// </summary>
    public abstract class DiscoverableService<T>(IServiceProvider services, IConfiguration configuration)
        : IDiscoverableService<T> where T : class
    {
        /// <summary>Room for a 15 MB audio upload and the fields around it.</summary>
        public const int MaxMessageBytes = 16 * 1024 * 1024;

        private static readonly ConcurrentDictionary<string, GrpcChannel> Channels = new();

        protected IServiceProvider Services { get; } = services;

        public abstract string ServiceName { get; }

        public abstract Task<T> GetServiceAsync(CancellationToken cancellationToken = default);

        protected Task<T> GetServiceAsync(string serviceName, CancellationToken cancellationToken = default)
        {
            var url = configuration[$"Discovery:{serviceName}"];
            if (string.IsNullOrWhiteSpace(url))
            {
                return Task.FromResult<T>(null);
            }

            var channel = Channels.GetOrAdd(url, address => GrpcChannel.ForAddress(address, new GrpcChannelOptions
            {
                MaxSendMessageSize = MaxMessageBytes,
                MaxReceiveMessageSize = MaxMessageBytes,
            }));
            return Task.FromResult(channel.CreateGrpcService<T>());
        }
    }
}
