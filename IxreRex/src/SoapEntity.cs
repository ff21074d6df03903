/*
 * Plain data holder with settable name, reference, type, parent reference, tag, template flag and
 * descriptive strings, plus a public GuestOs field and an approximate size.
 */
namespace IxreRex
{
  using System;

  
  public class SoapEntity
  {
    /// <summary>
    /// Sentinel meaning the approximate size has not been set; ApproxSize starts at this value.
    /// </summary>
    public const long UnknownSize = -1;
  
    protected string _name;
    protected string _ref;
    protected string _type;
    protected string _parentRef;
    /// <summary>
    /// Opaque caller-attached object; nothing here reads it.
    /// </summary>
    protected object _tag;
    protected bool _isTemplate;
    /// <summary>
    /// These strings start empty, whereas name, reference, type and parent reference stay null
    /// unless set.
    /// </summary>
    protected string _productLineId = "";
    protected string _fullName = "";
    protected string _apiVersion = "";
    private string _configFilePath = string.Empty;

  /// <summary>
  /// Public field with no default, so it is null until a caller assigns it.
  /// </summary>
  public  CGuestOs GuestOs;
    long _approxSize = UnknownSize;


    /// <summary>
    /// Leaves every field at its initial value; the other constructor fills only the five values
    /// passed in.
    /// </summary>
    public SoapEntity()
		{
		}

    public SoapEntity( string name, string refer, string type, string parentRef, object tag)
    {
      _name = name;
      _ref = refer;
      _type =type;
      _parentRef = parentRef;
      _tag = tag;
    }

    public string Name
    {
      get { return _name; }
      set { _name = value; }
    }

    public string ProductLineId
    {
      get { return _productLineId; }
      set { _productLineId = value; }
    }

    public string FullName
    {
      get { return _fullName; }
      set { _fullName = value; }
    }

    public string ApiVersion
    {
      get { return _apiVersion; }
      set { _apiVersion = value; }
    }

    public string Ref
    {
      get { return _ref ; }
      set { _ref = value; }
    }

    public string Type
    {
      get { return _type; }
      set { _type = value; }
    }

    public string ParentRef
    {
      get { return _parentRef; }
      set { _parentRef = value; }
    }

    public object Tag
    {
      get { return _tag; }
      set { _tag = value; }
    }

    public string ConfigFilePath
    {
      get { return _configFilePath; }
      set { _configFilePath = value; }
    }

	 public bool IsTemplate
	 {
		get { return _isTemplate; }
		set { _isTemplate = value; }
	}

    /// <summary>
    /// Specifies the approximate size of the SoapEntity (VM, snapshot, etc.)
    /// </summary>
    public long ApproxSize
    {
      get { return _approxSize; }
      set { _approxSize = value; }
    }
  }
}
