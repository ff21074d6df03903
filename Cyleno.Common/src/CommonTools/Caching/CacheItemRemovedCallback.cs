/*
 * Callback type and reasons for removing an item from a cache.
 */
namespace CommonTools.Caching
{
  public delegate void CacheItemRemovedCallback(string key, CachableObject value, CacheItemRemovedReason reason);
  public enum CacheItemRemovedReason
  {
   Removed = 0,
   Expired = 1,
  }
}
