/*
 * Counters inside the fetch delegates record how often Cache and BatchPopulatedCache call their
 * data source. The tests cover caching until removal, one batch load serving lookups by key and by
 * index, an index lookup started while a store is pushed, preventFetch, and ExcludeIfDefault.
 * LookupOnPushCache overrides Push to begin a lookup right after the base push.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Foundation.Caching;
using Xunit;

namespace Tests.Foundation
{
    public class CachingTests
    {
        [Fact]
        public async Task FetchedValueIsCachedUntilRemoved()
        {
            var fetches = 0;
            var cache = new Cache<int, string>(key => { fetches++; return Task.FromResult("account-" + key); }, TimeSpan.FromMinutes(5));

            Assert.Equal("account-7", await cache.GetAsync(7));
            Assert.Equal("account-7", await cache.GetAsync(7));
            // The second read is served from the cache, so the delegate ran only once.
            Assert.Equal(1, fetches);

            cache.Remove(7);
            Assert.Equal("account-7", await cache.GetAsync(7));
            // Remove evicts the entry, so the next read fetches again and the count becomes 2.
            Assert.Equal(2, fetches);
        }

        [Fact]
        public async Task BatchCacheLoadsOnceAndAnswersByKeyAndIndex()
        {
            var loads = 0;
            // The load receives the update delegate, and each call adds a key, a value and an
            // index lookup in one step.
            var cache = new BatchPopulatedCache<int, string, string>(append =>
            {
                loads++;
                append(1, "Checking", "CHK");
                append(2, "Savings", "SAV");
                return Task.CompletedTask;
            }, TimeSpan.FromMinutes(5));

            Assert.Equal("Savings", await cache.GetAsync(2));
            // "CHK" resolves to key 1 and then to "Checking", so both steps of the index lookup
            // are exercised.
            Assert.Equal("Checking", await cache.GetIndexAsync("CHK"));
            Assert.Equal(2, (await cache.GetIndexKeyAsync("SAV")));
            Assert.False((await cache.TryGetAsync(3)).Success);
            // Key 3 is missing but causes no reload; a load count of 1 shows that all four reads
            // shared a single batch.
            Assert.Equal(1, loads);
        }

        [Fact]
        public async Task AnIndexLookupMadeAsTheFirstStoreIsPushedFindsItsValue()
        {
            var cache = new LookupOnPushCache(append =>
            {
                append(1, "Checking", "CHK");
                return Task.CompletedTask;
            });

            Assert.Equal("Checking", await cache.GetAsync(1));
            // PopulateStore sets the index before it calls Push, so this lookup, started inside
            // Push, finds both the index and the store.
            Assert.Equal("Checking", await cache.LookupMadeOnPush);
        }

        /// <summary>
        /// Looks up by index the moment a store is pushed, as another caller may.
        /// </summary>
        private sealed class LookupOnPushCache : BatchPopulatedCache<int, string, string>
        {
            /// <summary>
            /// The lookup's task is kept so the test can await it after the load has finished.
            /// </summary>
            public Task<string> LookupMadeOnPush;

            public LookupOnPushCache(LoadCachedBatchAsync<int, string, string> load) : base(load, TimeSpan.FromMinutes(5)) { }

            protected override void Push(Dictionary<int, string> store)
            {
                base.Push(store);
                // The lookup runs after base.Push, so the new store is already current when it
                // starts.
                LookupMadeOnPush = GetIndexAsync("CHK");
            }
        }

        [Fact]
        public async Task PreventFetchReturnsDefaultForUncachedKey()
        {
            var cache = new Cache<string, string>(key => Task.FromResult(key.ToUpperInvariant()), TimeSpan.FromMinutes(5));

            // With preventFetch the missing key returns default, which is null for string, and the
            // delegate is not called.
            Assert.Null(await cache.GetAsync("branch", preventFetch: true));
            // TryPeek shows that nothing was stored for the key either.
            Assert.False(cache.TryPeek("branch", out _));
        }

        [Fact]
        public async Task ExcludedDefaultIsFetchedAgainOnTheNextRead()
        {
            var fetches = 0;
            // ExcludeIfDefault keeps null results out of the cache.
            var settings = new CacheSettings { Expiration = TimeSpan.FromMinutes(5), ExcludeIfDefault = true };
            var cache = new Cache<int, string>(key => { fetches++; return Task.FromResult<string>(null); }, settings);

            Assert.Null(await cache.GetAsync(4));
            Assert.Null(await cache.GetAsync(4));
            // Neither null was kept, so each read fetched again.
            Assert.Equal(2, fetches);
        }
    }
}
