/*
 * Compute resource entities: a plain one and a cluster variant that differ only in their entity
 * type. ResourcePool returns the first ResourcePool child and throws a CommonException when there
 * is none.
 */
using CommonTools;

namespace IxreRex
{
  public class ComputeResource : CContainerEntity
  {
    public ResourcePool ResourcePool
    {
      get
      {
        foreach (CEntity child in Childs)
          if (child is ResourcePool)
            return child as ResourcePool;
        throw new CommonException("ComputeResource should contain ResourcePool");
      }
    }

    public ComputeResource(string refer, string name)
      : base(EType.ComputeResource, refer, name)
    {
    }

    /// <summary>
    /// Lets subclasses supply their own EType.
    /// </summary>
    protected ComputeResource(EType type, string refer, string name)
      : base(type, refer, name)
    {
    }
  }

  public class ClusterComputeResource : ComputeResource
  {
    public ClusterComputeResource(string refer, string name)
      : base(EType.ClusterComputeResource, refer, name)
    {
    }
  }
}
