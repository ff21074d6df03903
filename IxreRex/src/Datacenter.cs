/*
 * Container entity tagged with the Datacenter type.
 */
using VimApi;

namespace IxreRex
{
  public class Datacenter : CContainerEntity
  {
    public Datacenter(string refer, string name)
      : base(EType.Datacenter, refer, name)
    {
    }
  }
}
