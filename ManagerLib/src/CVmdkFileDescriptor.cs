/*
 * Parses a VMDK text descriptor into its version, CID, parent CID, optional parent file name hint,
 * create type and extent lines. Create matches each key with a regular expression that is anchored
 * at line start and ignores case. Version, CID, parentCID and createType must each occur exactly
 * once, or a CommonException is thrown. The parsed values go to the constructor, which logs and
 * stores them. HasParent compares the parent CID with CID_NOPARENT.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using CommonTools;
using IxreRex;

namespace SyraVo
{
  public class CVmdkFileDescriptor : CVmdkFile
  {
    /// <summary>
    /// A parentCID of ffffffff parses to this value, so HasParent returns false for that disk.
    /// </summary>
    public const uint CID_NOPARENT = 0xFFFFFFFF;

    private uint _version = 1;
    private uint _cid;
    
    private uint _parentCid = CID_NOPARENT;
    private ECreateType _createType;
    private List<CVmdkFileExtent> _extents;
    private String _parentFileNameHint;

    public uint Version { get { return _version; } }
    public uint Cid { get { return _cid; } }
    public uint ParentCid { get { return _parentCid; } }
    public bool HasParent() { return _parentCid != CID_NOPARENT; }
    public ECreateType CreateType { get { return _createType; } }
    public List<CVmdkFileExtent> Extents { get { return _extents; } }
    public String ParentFileNameHint { get { return _parentFileNameHint; } }

    public CVmdkFileDescriptor( String filePath, uint version, uint cid, uint parentCid, 
                                String parentFileNameHint, ECreateType createType, 
                                List<CVmdkFileExtent> extents ) :base( filePath )
    {
      LogFile.AppendToLog(LogFile.LEVEL_DEBUG, "VmdkFileDescriptor, filePath \"{0}\", version {1}, CID {2:X}, parentCID {3:X}, createType \"{4}\", extentCount {5}", filePath, version, cid, parentCid, createType, extents.Count);

      _version = version;
      _cid = cid;
      _parentCid = parentCid;
      _parentFileNameHint = parentFileNameHint;
      _createType = createType;
      _extents = extents;
    }

    public static CVmdkFileDescriptor Create(String filePath, String content )
    {
      LogFile.AppendToLog(LogFile.LEVEL_DEBUG, "Vmdk descriptor content \"{0}\":", filePath);
      LogFile.AppendToLog(LogFile.LEVEL_DEBUG + 1, content);

      //version
      Regex regexVersion = new Regex( @"^version\s*=\s*(.*)", RegexOptions.Multiline | RegexOptions.IgnoreCase);
      MatchCollection matchesVersion = regexVersion.Matches(content);
      if (matchesVersion.Count != 1)
        throw new CommonException("Can't find version in \"{0}\"", filePath);
      // Version is parsed as decimal, and the two CIDs below as hex. The number styles used accept
      // trailing whitespace, so a carriage return left by CRLF line ends does not break parsing.
      uint version = UInt32.Parse(matchesVersion[0].Groups[1].Value);

      //CID
      Regex regexCid = new Regex(@"^CID\s*=\s*(.*)", RegexOptions.Multiline | RegexOptions.IgnoreCase);
      MatchCollection matchesCid = regexCid.Matches(content);
      if (matchesCid.Count != 1)
        throw new CommonException("Can't find CID in \"{0}\"", filePath);
      // For example "CID=fffffffe" gives 0xFFFFFFFE.
      uint cid = UInt32.Parse(matchesCid[0].Groups[1].Value, System.Globalization.NumberStyles.HexNumber);

      //parentCID
      Regex regexParentCid = new Regex(@"^parentCID\s*=\s*(.*)", RegexOptions.Multiline | RegexOptions.IgnoreCase);
      MatchCollection matchesParentCid = regexParentCid.Matches(content);
      if (matchesParentCid.Count != 1)
        throw new CommonException("Can't find parentCID in \"{0}\"", filePath);
      uint parentCid = UInt32.Parse(matchesParentCid[0].Groups[1].Value, System.Globalization.NumberStyles.HexNumber);

      //parentFileNameHint
      Regex regexParentFilePath = new Regex(@"^parentFileNameHint\s*=\s*""(.*)""", RegexOptions.Multiline | RegexOptions.IgnoreCase);
      MatchCollection matchesParentFilePath = regexParentFilePath.Matches(content);
      // Only a double-quoted value matches. The hint stays empty when it is missing or appears
      // more than once.
      string parentFileNameHint = String.Empty;
      if (matchesParentFilePath.Count == 1)
        parentFileNameHint = matchesParentFilePath[0].Groups[1].Value;

      //createType
      Regex regexCreateType = new Regex( @"^createType\s*=\s*""?([^""]*)""?", RegexOptions.Multiline | RegexOptions.IgnoreCase);
      MatchCollection matchesCreateType = regexCreateType.Matches(content);
      if (matchesCreateType.Count != 1)
        throw new CommonException("Can't find createType in \"{0}\"", filePath);
      // Quotes around the value are optional. The text maps onto ECreateType by name, ignoring
      // case, so "vmfs" gives ECreateType.vmfs, and a name not in the enum makes Enum.Parse throw.
      ECreateType createType = (ECreateType)Enum.Parse(typeof(ECreateType), matchesCreateType[0].Groups[1].Value, true);

      //extents
      Regex regexExtent = new Regex("^(RW|NOACCESS|RDONLY)\\s(\\d*)\\s(FLAT|SPARSE|ZERO|VMFS|VMFSSPARSE|VMFSRDM|VMFSRAW)\\s\\\"(.*)\\\"", RegexOptions.Multiline | RegexOptions.IgnoreCase);
      MatchCollection matchesExtents = regexExtent.Matches(content);
      List<CVmdkFileExtent> extents = new List<CVmdkFileExtent>();
      foreach (Match match in matchesExtents)
      {
        // RW 4192256 VMFS "testWin-flat.vmdk"
        extents.Add(CVmdkFileExtent.Create(match.Groups[0].Value));
      }
      return new CVmdkFileDescriptor(filePath, version, cid, parentCid, parentFileNameHint, createType, extents);
    }

    /// <summary>
    /// Create parses a descriptor's createType only when it equals a member name, apart from case.
    /// The trailing comments give readable names, but only the member names are accepted.
    /// </summary>
    public enum ECreateType : int
    {
      monolithicSparse,             //"Monolithic Sparse"  
      vmfsSparse,                   //"VMFS Sparse"  
      monolithicFlat,               //"Monolithic flat"  
      vmfs,                         //"VMFS"  
      twoGbMaxExtentSparse,         //"Two GB MaxExtent Sparse"  
      twoGbMaxExtentFlat,           //"Two GB MaxExtent Flat"  
      fullDevice,                   //"Full Device"  
      vmfsRaw,                      //"VMFSRAW"  
      partitionedDevice,            //"Partitioned Device"  
      vmfsRawDeviceMap,             //"VMFSRDM"  
      vmfsPassthroughRawDeviceMap,  //"VMFSPassthroughRawDeviceMap"  and "VMFSPassthroughRDM"  
      streamOptimized,              //"StreamOptimized"  
    }

  }
}
