/*
 * Represents a snapshot tree in which each node holds a name, a reference string, a description
 * and a mutable list of child nodes. The search methods walk that tree depth-first.
 */
namespace IxreRex
{
  using System;
  using System.Collections.Generic;


  public class CSnapshot
  {
    private string _name;
    private string _reference;
    private string _description;
    /// <summary>
    /// Exposed as-is by Children, so callers can change the tree without AppendChild.
    /// </summary>
    List<CSnapshot> _children;

    public string Name
    {
      get { return _name; }
    }

    public string Reference
    {
      get { return _reference; }
    }

    public string Description
    {
      get { return _description; }
    }

    public List<CSnapshot> Children
    {
      get { return _children; }
    }

    public CSnapshot(string name, string refer, string description)
    {
      _children = new List<CSnapshot>();
      _name = name;
      _reference = refer;
      _description = description;
    }

    public void AppendChild( CSnapshot snapshot)
    {
      _children.Add(snapshot);
    }

    public void AppendChildren(List<CSnapshot> snapshots)
    {
      _children.AddRange(snapshots);
    }

    /// <summary>
    /// Returns this node followed by all descendants in pre-order. For root A with children B and
    /// C, where B has child D, it gives A, B, D, C.
    /// </summary>
    private List<CSnapshot> RecursiveEnum()
    {
      List<CSnapshot> nodes = new List<CSnapshot>();
      nodes.Add(this);
      foreach (CSnapshot node in _children)
      {
        nodes.AddRange(node.RecursiveEnum());
      }

      return nodes;
    }

    /// <summary>
    /// Same order as RecursiveEnum but leaves out this node, so the tree above gives B, D, C.
    /// </summary>
    public List<CSnapshot> ChildrenRecursive
    {
      get
      {
        List<CSnapshot> nodes = new List<CSnapshot>();

        foreach (CSnapshot node in _children)
        {
          nodes.AddRange(node.RecursiveEnum());
        }
        return nodes;
      }
    }


    /// <summary>
    /// Includes this node and collects every match, so duplicate names all appear. The comparison
    /// is ordinal and case-sensitive.
    /// </summary>
    public List<CSnapshot> FindRecursiveByName(string name)
    {
      List<CSnapshot> nodes = new List<CSnapshot>();
      if (_name.Equals(name))
      {
        nodes.Add(this);
      }
      foreach (CSnapshot node in _children)
      {
        nodes.AddRange(node.FindRecursiveByName(name));
      }
      return nodes;
    }

    /// <summary>
    /// With recursive false, only this node's own name is checked, not its direct children.
    /// </summary>
    public bool IsExist(string name, bool recursive)
    {
      if (Name.Equals(name))
      {
        return true;
      }

      if (recursive)
      {
        foreach (CSnapshot child in _children)
        {
          if (child.IsExist(name, recursive))
          {
            return true;
          }
        }
      }
      return false;
    }
  }
}
