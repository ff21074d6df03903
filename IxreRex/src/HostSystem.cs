/*
 * Container entity tagged with the HostSystem type.
 */
namespace IxreRex
{
  public class HostSystem : CContainerEntity
  {
    public HostSystem(string refer, string name)
      : base(EType.HostSystem, refer, name)
    {

    }
  }
}
