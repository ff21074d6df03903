/*
 * Base for entities that contain other entities. Each instance owns one mutable child list, which
 * callers read and fill through Childs.
 */
using System.Collections.Generic;

namespace IxreRex
{
  public abstract class CContainerEntity : CEntity
  {
    List<CEntity> _childs = new List<CEntity>();

    public System.Collections.Generic.IList<CEntity> Childs { get { return _childs; } }

    internal CContainerEntity(EType type, string refer, string name)
      : base(type, refer, name)
    {

    }
  }
}
