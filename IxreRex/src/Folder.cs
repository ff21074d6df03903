/*
 * Container entity tagged with the Folder type.
 */
namespace IxreRex
{
  public class Folder: CContainerEntity
  {
    public Folder(string refer, string name)
      : base(EType.Folder, refer, name)
    {
    }
  }
}
