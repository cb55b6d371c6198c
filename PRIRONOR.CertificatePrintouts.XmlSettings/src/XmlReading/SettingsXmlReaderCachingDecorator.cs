/*
 * Caches each technician's parsed settings in a private MemoryCache around another
 * ISettingsXmlReader, keyed by technician id. All entries share one policy with a sliding
 * expiration, so an entry stays for as long as it keeps being read within the given duration.
 * Callers share the cached XDocument instance, so changes made to it are seen by later readers
 * until the entry expires.
 */
using System;
using System.Runtime.Caching;
using System.Xml.Linq;
using Serilog;

namespace PRIRONOR.CertificatePrintouts.XmlSettings.XmlReading
{
    public class SettingsXmlReaderCachingDecorator : ISettingsXmlReader
    {
        private readonly ISettingsXmlReader _decoratedReader;
        private readonly object _lockObj = new object();

        private readonly MemoryCache _cache;
        private readonly CacheItemPolicy _cachePolicy;

        public SettingsXmlReaderCachingDecorator(ISettingsXmlReader settingsXmlReader, TimeSpan cacheDuration)
        {
            _decoratedReader = settingsXmlReader;
            // Named after the class, this instance is separate from MemoryCache.Default.
            _cache = new MemoryCache(GetType().Name);

            _cachePolicy = new CacheItemPolicy()
            {
                SlidingExpiration = cacheDuration,
                RemovedCallback = OnCacheEntryRemoved
            };
        }

        private static void OnCacheEntryRemoved(CacheEntryRemovedArguments arguments)
        {
            arguments.Source.Contains(arguments.CacheItem.Key);
        }

        public XDocument ReadTechnicianSettings(string technicianId)
        {
            // Empty ids are rejected before any cache lookup.
            if (string.IsNullOrEmpty(technicianId))
                throw new ArgumentNullException(nameof(technicianId));

            Log.Debug("Reading technician settings for {technicianId}", technicianId);

            // Double-checked so concurrent misses for a technician load the document once; the
            // entry is read once per check, so one that expires meanwhile counts as a miss.
            var doc = (XDocument)_cache.Get(technicianId);
            if (doc == null)
            {
                lock (_lockObj)
                {
                    doc = (XDocument)_cache.Get(technicianId);
                    if (doc == null)
                    {
                        Log.Debug("Technician settings for {technicianId} NOT found in cache. Loading.", technicianId);

                        var xmlDocument = _decoratedReader.ReadTechnicianSettings(technicianId);
                        // A null result is returned but not cached, so the next call loads it
                        // again.
                        if (xmlDocument != null)
                        {
                            // Add cannot find the key already present here, because lookups and
                            // additions happen under the same lock.
                            _cache.Add(technicianId, xmlDocument, _cachePolicy);
                        }

                        return xmlDocument;
                    }
                }
            }

            Log.Debug("Technician settings for {technicianId} found in cache.", technicianId);
            return doc;
        }
    }
}
