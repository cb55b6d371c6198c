using System;
using System.Runtime.Caching;
using Castle.Core.Logging;

namespace PRIRONOR.CertificatePrintouts.SqlDatabase.DataAccess
{
	/// <summary>
	/// Decorates a technician info provider component by caching ability.
	/// </summary>
	public class TechnicianInfoProviderCacheDecorator : ITechnicianInfoProvider, IDisposable
	{
		/// <summary>
		/// Defines the default cache strategy.
		/// Default cache duration: 30 minutes.
		/// </summary>
		private static readonly TimeSpan DefaultCacheDuration = TimeSpan.FromMinutes(30);

		private readonly ITechnicianInfoProvider _decoratedTechnicianInfoProvider;
		private readonly MemoryCache _cache;
		private readonly CacheItemPolicy _cachePolicy;
		private readonly object _lockObj = new object();

		/// <summary>
		/// An <see cref="ILogger"/> instance.
		/// </summary>
		public ILogger Logger { get; set; } = NullLogger.Instance;

		/// <summary>
		/// Creates an instance of type <see cref="TechnicianInfoProviderCacheDecorator"/>.
		/// </summary>
		/// <param name="technicianInfoProvider">The settings provider needs decoration..</param>
		/// <param name="cacheDuration">Cache duration.</param>
		public TechnicianInfoProviderCacheDecorator(ITechnicianInfoProvider technicianInfoProvider, TimeSpan cacheDuration)
		{
			_decoratedTechnicianInfoProvider = technicianInfoProvider;

			// Each decorator owns a separate named MemoryCache; Dispose releases it.
			_cache = new MemoryCache(GetType().Name);
			
			_cachePolicy = new CacheItemPolicy
			{
				SlidingExpiration = cacheDuration,
				RemovedCallback = OnCacheEntryRemoved
			};
		}

		/// <inheritdoc />
		public TechnicianDto GetById(string userId)
		{
			if (string.IsNullOrEmpty(userId))
			{
				throw new ArgumentNullException(nameof(userId));
			}

			if (Logger.IsDebugEnabled)
			{
				Logger.Debug($"{nameof(TechnicianInfoProviderCacheDecorator)} :: Trying to find a cached user {userId}");
			}

			TechnicianDto cachedValue = _cache.Get(userId) as TechnicianDto;
			if (cachedValue == null)
			{
				if (Logger.IsDebugEnabled)
				{
					Logger.Debug($"{nameof(TechnicianInfoProviderCacheDecorator)} :: Cached user {userId} not found. Creating.");
				}

				lock (_lockObj)
				{
					// check again - perhaps, another thread add handler to cache
					cachedValue = _cache.Get(userId) as TechnicianDto;
					if (cachedValue == null)
					{
						if(Logger.IsDebugEnabled)
						{
							Logger.Debug($"{nameof(TechnicianInfoProviderCacheDecorator)} :: Adding user {userId} to cache. Cache duration {_cachePolicy.SlidingExpiration} ");
						}
						
						cachedValue = _decoratedTechnicianInfoProvider.GetById(userId);
						// Null results are not cached, so an unknown user queries the database on
						// every call.
						if (cachedValue != null)
						{
							_cache.Add(userId, cachedValue, _cachePolicy);
						}

						return cachedValue;
					}
				}
			}

			if(Logger.IsDebugEnabled)
			{
				Logger.Debug($"{nameof(TechnicianInfoProviderCacheDecorator)} :: user {userId} found");
			}

			return cachedValue;
		}

		private void OnCacheEntryRemoved(CacheEntryRemovedArguments arguments)
		{
			if (Logger.IsDebugEnabled)
			{
				Logger.Debug($"{nameof(TechnicianInfoProviderCacheDecorator)} :: removing handler {arguments.CacheItem.Key} from cache. Reason: {arguments.RemovedReason}");
			}

			// The result of this call is discarded.
			arguments.Source.Contains(arguments.CacheItem.Key);
		}

		/// <inheritdoc />
		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		/// <summary>
		/// Disposes the resources.
		/// </summary>
		/// <param name="disposing">Whether invoked from Dispose() or Finalize().</param>
		protected virtual void Dispose(bool disposing)
		{
			_cache.Dispose();
		}
	}
}
