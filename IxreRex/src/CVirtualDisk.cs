/*
 * Wraps VimApi virtual disks in simple objects holding key, label, capacity in bytes and backing
 * file path. Create inspects the backing's runtime type and hands flat and raw-mapping disks to
 * their subclass factories, which add their disk modes; any other backing yields a base instance.
 * GetInfo builds a one-line description that the subclasses extend.
 */
namespace IxreRex
{
  using CommonTools;
  using VimApi;

	public class CVirtualDisk
	{
    public const int TOTAL_ADAPTERS = 4;
    public const int CHANNELS_PER_ADAPTER = 16;
    /// <summary>
    /// 4 adapters times 16 channels gives 64 slots.
    /// </summary>
    public const int TOTAL_CHANNELS = TOTAL_ADAPTERS * CHANNELS_PER_ADAPTER;
    const int BASE_KEY = 2000;

    public enum EType
    {
      Unknown,
      Flat,
      RawMapping
    }

    /// <summary>
    /// Keys are laid out consecutively per adapter, so adapter 1, channel 3 gives 2000 + 16 + 3 =
    /// 2019. Ranges are not checked, so channel 16 on adapter 0 gives the same 2016 as channel 0 on
    /// adapter 1.
    /// </summary>
    public static int GetKey(int adapter, int channel)
    {
      return BASE_KEY + adapter * CHANNELS_PER_ADAPTER + channel;
    }

    /// <summary>
    /// Classification is by the backing's runtime type; a null backing matches neither check and
    /// gives Unknown.
    /// </summary>
    public static EType GetType(VirtualDisk disk)
    {
      if (disk.backing is VirtualDiskFlatVer2BackingInfo)
      {
        return EType.Flat;
      }
      else if(disk.backing is VirtualDiskRawDiskMappingVer1BackingInfo)
      {
        return EType.RawMapping;
      }
      else
      {
        return EType.Unknown;
      }
    }

    public static CVirtualDisk Create(VirtualDisk disk)
    {
      switch (GetType(disk))
      {
        case EType.Flat:
          return CFlatVirtualDisk.Create(disk);
        case EType.RawMapping:
          return CRawMappingVirtualDisk.Create(disk);
        default:
          // Other backings are read through reflection, so any backing type with a public fileName
          // property supplies a path. A backing without such a property makes GetProperty return
          // null and the call throw.
          VirtualDeviceBackingInfo backing = disk.backing;

          if (backing != null)
          {

            // Multiplying by 1024L keeps the arithmetic in long, so a capacity of 4194304 KB
            // becomes 4294967296 bytes without int overflow.
            return new CVirtualDisk(disk.key, disk.deviceInfo.label, disk.capacityInKB * 1024L, backing.GetType().GetProperty("fileName").GetValue(backing, null).ToString());
          }
          return new CVirtualDisk(disk.key, disk.deviceInfo.label, disk.capacityInKB * 1024L, "");
      }
    }

    public static bool IsRawMapping(CVirtualDisk disk)
    {
      return (disk is CRawMappingVirtualDisk);
     }

    public static bool IsFlat(CVirtualDisk disk)
    {
      return disk is CFlatVirtualDisk;
     }

    /// <summary>
    /// Returns the first disk whose Path equals the given path under a case-sensitive culture
    /// comparison, or null when none matches.
    /// </summary>
    public static CVirtualDisk FindByPath(string path, CVirtualDisk[] disks)
    {
      foreach (CVirtualDisk disk in disks)
      {
        if (string.Compare(path, disk.Path) == 0)
          return disk;
      }
      return null;
    }

		private string _label;
		private string _path; 
		private long _capacity;
    private int _key;
		  
		public string Label
		{
			get { return _label;  }
			set	{ _label = value; }
		}

		public string Path
		{
		get { return _path; }
			set { _path = value; }
		}

    public long Capacity
    {
      get 
      { 
        return _capacity; 
      }
    }

    public int Key
    {
      get { return _key; }
    }

  public CVirtualDisk(int key, string label, long capacity, string path)
		{
    _key = key;
			_label = label;
      _path = path;
      _capacity = capacity;
		}

    public virtual string GetInfo()
    {
      return string.Format("Disk: label \"{0}\", path \"{1}\", capacity {2}", _label, _path, CHumanReadable.FormatSize(_capacity));
    }
	}

	public class CFlatVirtualDisk : CVirtualDisk
	{
    private string _mode;

    public string Mode
    {
      get { return _mode; }
    }


    /// <summary>
    /// Throws CommonException when the backing is not flat, so call it only after GetType reports
    /// Flat, as Create does.
    /// </summary>
    public static CFlatVirtualDisk Create(VirtualDisk disk)
    {
      VirtualDiskFlatVer2BackingInfo backing = disk.backing as VirtualDiskFlatVer2BackingInfo;

      if (backing == null)
      {
        throw new CommonException("Wrong disk type. Flat expected");
      }
      return new CFlatVirtualDisk(disk.key, disk.deviceInfo.label, disk.capacityInKB * 1024L, backing.GetType().GetProperty("fileName").GetValue(backing, null).ToString(), backing.diskMode);
    }


		public CFlatVirtualDisk(int key, string label, long capacity, string path, string mode) : 
		base(key, label, capacity, path)
		{
      _mode = mode;
		}

    public override string GetInfo()
    {
      return base.GetInfo() + string.Format(", mode \"{0}\"", _mode);
    }
	}


  public class CRawMappingVirtualDisk : CVirtualDisk
  {
    private string _mode;
    private string _compatibilityMode;
    public string Mode
    {
      get { return _mode; }
    }

    public string CompatibilityMode
    {
      get { return _compatibilityMode; }
    }


    /// <summary>
    /// Same contract as the flat factory but for raw-mapping backings, and it also captures the
    /// compatibility mode.
    /// </summary>
    public static CRawMappingVirtualDisk Create(VirtualDisk disk)
    {
      VirtualDiskRawDiskMappingVer1BackingInfo backing = disk.backing as VirtualDiskRawDiskMappingVer1BackingInfo;

      if (backing == null)
      {
        throw new CommonException("Wrong disk type. RawMapping expected");
      }
      return new CRawMappingVirtualDisk(disk.key, disk.deviceInfo.label, disk.capacityInKB * 1024L, backing.GetType().GetProperty("fileName").GetValue(backing, null).ToString(), backing.diskMode, backing.compatibilityMode);
    }

    public CRawMappingVirtualDisk(int key, string label, long capacity, string path, string mode, string compatibilityMode) :
      base(key, label, capacity, path)
    {
      _mode = mode;
      _compatibilityMode = compatibilityMode;
    }

    public override string GetInfo()
    {
      return base.GetInfo() + string.Format(", mode \"{0}\", compatibilityMode \"{1}\"", _mode,_compatibilityMode);
    }
  }
}
