/*
 * Parses a version string into major, minor and update numbers by splitting on ".", "u" and
 * "server". For example, "2.5u2" yields 2, 5, 2 and "4.1" yields 4, 1, 0.
 */
namespace IxreRex
{
  using System;

  using CommonTools;
 

  public class ApiVersion
  {
    int _majorVer;
    int _minorVer;
    int _update;

    public int MajorVer
    {
      get { return _majorVer; }
    }

    public int MinorVer
    {
      get { return _minorVer; }
    }

    public int Update
    {
      get { return _update; }
    }

    public ApiVersion(string apiVer)
    {
      // An empty string splits into one part, so it reaches the throw. Parts past the third are
      // ignored, and a non-numeric part makes int.Parse throw.
      string[] arr = apiVer.Split(new string[] { ".", "u", "server" }, StringSplitOptions.None);
      if (arr.Length >= 3)
      {
        _majorVer = int.Parse(arr[0]);
        _minorVer = int.Parse(arr[1]);
        _update = int.Parse(arr[2]);
      }
      else if (arr.Length == 2)
      {
        _majorVer = int.Parse(arr[0]);
        _minorVer = int.Parse(arr[1]);
        _update = 0;
      }
      else
      {
        throw new CommonException("Unknown API version");
      }
    }
  }
}
