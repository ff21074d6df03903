/*
 * Datastore entity whose uuid, capacity, free space and file system id are fixed at construction.
 */
namespace IxreRex
{
  public class Datastore: CEntity
  {
    string _uuid;
    long _capacity;
    long _freeSpace;
    string _fsId;

    public string Uuid { get { return _uuid; } }
    public long Capacity { get { return _capacity; } }
    public long FreeSpace { get { return _freeSpace; } }
    public string FsId { get { return _fsId; } }

    /// <summary>
    /// The name in brackets plus a trailing space: "ds1" gives "[ds1] ", ready to take a relative
    /// path appended.
    /// </summary>
    public string DsPath { get { return string.Format("[{0}] ", Name); } }
    /// <summary>
    /// Path under /vmfs/volumes built from the uuid.
    /// </summary>
    public string ScPath { get { return string.Format("/vmfs/volumes/{0}", Uuid); } }

    public Datastore(string refer, string name, string uuid, long capacity, long freeSpace, string fsId)
      : base(EType.Datastore, refer, name)
    {
      _uuid = uuid;
      _capacity = capacity;
      _freeSpace = freeSpace;
      _fsId = fsId;
    }
  }
}
