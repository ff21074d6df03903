/*
 * Builds VimApi managed object references from a reference value and a type name, with shortcuts
 * for the VirtualMachine and VirtualMachineSnapshot types.
 */
namespace IxreRex
{
  using VimApi;


  public class MorFactory
  {
    public static ManagedObjectReference Create(string refer, string type)
    {
      return new ManagedObjectReference() { Value = refer, type = type };
    }

    public static ManagedObjectReference CreateVirtualMachine(string refer)
    {
      return Create(refer, "VirtualMachine");
    }

    public static ManagedObjectReference CreateSnapshot(string refer)
    {
      return Create(refer, "VirtualMachineSnapshot");
    }
  }
}
