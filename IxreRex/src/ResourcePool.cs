/*
 * Container entity tagged with the ResourcePool type.
 */
using VimApi;

namespace IxreRex
{
  public class ResourcePool : CContainerEntity
  {
    public ResourcePool(string refer, string name)
      : base(EType.ResourcePool, refer, name)
    {
    }
  }
}
