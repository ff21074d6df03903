/*
 * Builds VimApi managed object references from a value and a type name, or by copying the value
 * and type from a VimApi25 or VimApi25Int reference. Shortcuts fix the type name for virtual
 * machines, datacenters and snapshots.
 */
using VimApi;

namespace IxreRex
{
  public class CFactory20
  {
    public static ManagedObjectReference CreateMor(string refer, string type)
    {
      return new ManagedObjectReference() { Value = refer, type = type };
    }

    /// <summary>
    /// Expects a non-null reference, because mor.Value is read without a check.
    /// </summary>
    public static ManagedObjectReference CreateMor(VimApi25.ManagedObjectReference mor)
    {
      return CreateMor(mor.Value, mor.type);
    }

    public static ManagedObjectReference CreateMor(VimApi25Int.ManagedObjectReference mor)
    {
      return CreateMor(mor.Value, mor.type);
    }

    public static ManagedObjectReference CreateVirtualMachine(string refer)
    {
      return CreateMor(refer, "VirtualMachine");
    }

    public static ManagedObjectReference CreateDatacenter(string refer)
    {
      return CreateMor(refer, "Datacenter");
    }

    public static ManagedObjectReference CreateSnapshot(string refer)
    {
      return CreateMor(refer, "VirtualMachineSnapshot");
    }
  }
}
