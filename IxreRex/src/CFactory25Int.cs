/*
 * Converts VimApi objects into their VimApi25Int counterparts: managed object references, and a
 * datastore browser search spec with its file query flags, file queries and dynamic data. The
 * spec, flags, query and property converters return null for null input; otherwise they build a
 * new object field by field. ConvertDynamicData is the shared first step of the spec, flags and
 * query converters, carrying over the dynamic type and properties before the type's own fields are
 * copied. The string-based CreateMor overload is the single point where references are actually
 * constructed.
 */
using VimApi25Int;

namespace IxreRex
{
  public class CFactory25Int
  {
    public static ManagedObjectReference CreateMor(string refer, string type)
    {
      return new ManagedObjectReference() { Value = refer, type = type };
    }

    public static ManagedObjectReference CreateMor(VimApi.ManagedObjectReference mor)
    {
      // A null reference (an optional argument such as the host) stays null.
      return mor == null ? null : CreateMor(mor.Value, mor.type);
    }

    public static ManagedObjectReference CreateMor(VimApi25.ManagedObjectReference mor)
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

    /// <summary>
    /// Copies each bool together with its Specified companion, because the XML serializer emits an
    /// optional bool only when its Specified flag is true.
    /// </summary>
    internal static HostDatastoreBrowserSearchSpec CreateHostDatastoreBrowserSearchSpec(VimApi.HostDatastoreBrowserSearchSpec spec)
    {
      if (spec == null)
        return null;

      HostDatastoreBrowserSearchSpec spec25 = new HostDatastoreBrowserSearchSpec();
      ConvertDynamicData(spec, spec25);
      spec25.details = CreateFileQueryFlags(spec.details);
      spec25.query = CreateFileQueries(spec.query);
      spec25.matchPattern = spec.matchPattern;
      spec25.searchCaseInsensitive = spec.searchCaseInsensitive;
      spec25.searchCaseInsensitiveSpecified = spec.searchCaseInsensitiveSpecified;
      spec25.sortFoldersFirst = spec.sortFoldersFirst;
      spec25.sortFoldersFirstSpecified = spec.sortFoldersFirstSpecified;
      return spec25;
    }

    internal static FileQueryFlags CreateFileQueryFlags(VimApi.FileQueryFlags flags)
    {
      if (flags == null)
        return null;

      FileQueryFlags flags25 = new FileQueryFlags();
      ConvertDynamicData(flags, flags25);
      flags25.fileSize = flags.fileSize;
      flags25.fileType = flags.fileType;
      return flags25;
    }

    /// <summary>
    /// Only the dynamic type and properties are carried into the new FileQuery.
    /// </summary>
    internal static FileQuery CreateFileQuery(VimApi.FileQuery query)
    {
      if (query == null)
        return null;

      FileQuery query25 = new FileQuery();
      ConvertDynamicData(query, query25);
      return query25;
    }

    /// <summary>
    /// Keeps length and order. A null element stays null at the same index.
    /// </summary>
    internal static FileQuery[] CreateFileQueries(VimApi.FileQuery[] queries)
    {
      if (queries == null)
        return null;

      FileQuery[] q25 = new FileQuery[queries.Length];
      for (int i = 0; i < queries.Length; i++)
        q25[i] = CreateFileQuery(queries[i]);
      return q25;
    }

    /// <summary>
    /// Both arguments must be non-null. When the source has no dynamic properties, nothing is
    /// copied, not even dynamicType.
    /// </summary>
    internal static void ConvertDynamicData(VimApi.DynamicData data, VimApi25Int.DynamicData data25)
    {
      if (data.dynamicProperty == null)
        return;

      // The target array is allocated at the source length here, so ConvertDynamicProperties can
      // fill it index by index.
      data25.dynamicProperty = new DynamicProperty[data.dynamicProperty.Length];
      ConvertDynamicProperties(data.dynamicProperty, data25.dynamicProperty);
      data25.dynamicType = data.dynamicType;
    }

    /// <summary>
    /// props25 must be at least as long as props. Element i of the source becomes element i of the
    /// target.
    /// </summary>
    internal static void ConvertDynamicProperties(VimApi.DynamicProperty[] props, VimApi25Int.DynamicProperty[] props25)
    {
      if (props == null)
        return;

      for (int i = 0; i < props.Length; i++)
        props25[i] = CreateDynamicProperty(props[i]);
    }

    internal static DynamicProperty CreateDynamicProperty(VimApi.DynamicProperty prop)
    {
      if (prop == null)
        return null;

      return new DynamicProperty() { name = prop.name, val = prop.val };
    }

  }
}
