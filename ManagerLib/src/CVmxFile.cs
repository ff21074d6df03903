/*
 * Holds a VMX-style configuration as a tree of CElement nodes and converts between that tree and
 * text. Parse reads each `key = "value"` line, and AddElement splits the key at '.' into named
 * children and at ':' into numbered subitems, then stores the value at the leaf. Both indexers
 * create a missing node on read, so a lookup also adds an empty element. Assemble writes a header
 * line and then the tree, one line per non-empty value.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
namespace SyraVo
{
    public class CVmxFile
    {
        public const long MAX_SIZE = 16384; // 16 KB
        //-----------------------
        public class CElement
        {
            public string Value
            {
                get { return _value; }
                set { _value = value; }
            }
            string _value = null;
            public string Name { get { return _name; } }
            string _name = null;
            public CElement( string name ) : this (name, string.Empty) {}
            public CElement( string name, string value ) { _name = name; _value = value; }
            /// <summary>
            /// Named children reached through the string indexer, created on first use.
            /// </summary>
            List<CVmxFile.CElement> _list;
            /// <summary>
            /// Numbered children reached through the int indexer; each is named by its index in
            /// decimal.
            /// </summary>
            List<CVmxFile.CElement> _subitems;
            /// <summary>
            /// Checks only this node's own name and its direct named children, ignoring case;
            /// unlike the indexer it never adds a node.
            /// </summary>
            public bool HasElem( string name )
            {
                if( string.Compare( name, _name, true ) == 0 ) { return true; }
                if (_list != null)
                {
                    foreach (CVmxFile.CElement elem in _list)
                        if (string.Compare(elem.Name, name, true) == 0)
                            return true;
                }
                return false;
            }
            public bool HasElem( int index )
            {
                string name = index.ToString();
                if( string.Compare( name, _name, true ) == 0 ) { return true; }
                if (_subitems != null)
                {
                    foreach (CVmxFile.CElement elem in _subitems)
                        if (string.Compare(elem.Name, name, true) == 0)
                            return true;
                }
                return false;
            }
            /// <summary>
            /// Returns this node when the name equals its own, then a matching named child, and
            /// otherwise appends and returns a new child with an empty value; a key that is read
            /// this way is added but stays out of the output until a value is set.
            /// </summary>
            public CVmxFile.CElement this[ string name ]
            {
                get
                {
                    if( string.Compare( name, _name, true ) == 0 ) { return this; }
                    if (_list != null)
                    {
                        foreach (CVmxFile.CElement elem in _list)
                            if (string.Compare(elem.Name, name, true) == 0)
                                return elem;
                    }
                    else
                        _list = new List< CVmxFile.CElement >();
                    CVmxFile.CElement el = new CVmxFile.CElement( name );
                    _list.Add( el );
                    return el;
                }
            }
            public CVmxFile.CElement this[ int index ]
            {
                get
                {
                    string name = index.ToString();
                    if ( string.Compare(name, _name, true) == 0 ) { return this; }
                    if (_subitems != null)
                    {
                        foreach (CVmxFile.CElement elem in _subitems)
                            if (string.Compare(elem.Name, name, true) == 0)
                                return elem;
                    }
                    else
                        _subitems = new List<CVmxFile.CElement>();
                    CVmxFile.CElement el = new CVmxFile.CElement( name );
                    _subitems.Add( el );
                    return el;
                }
            }
            /// <summary>
            /// The casts use the raw value: "TRUE" gives true, while an empty or non-numeric value
            /// makes the bool and int casts throw FormatException.
            /// </summary>
            public static explicit operator string( CElement value )
            {
                return ( value.Value );
            }
            public static explicit operator bool( CElement value )
            {
                return ( Convert.ToBoolean( value.Value ) );
            }
            public static explicit operator int( CElement value )
            {
                return ( Convert.ToInt32( value.Value ) );
            }
            /// <summary>
            /// Builds the full key by joining the parent prefix and this name with '.' for named
            /// children or ':' for numbered ones. For root &gt; scsi0 &gt; subitem 0 &gt; fileName
            /// the prefixes are "scsi0", "scsi0:0" and "scsi0:0.fileName". Named children are
            /// written before numbered ones, each group in insertion order.
            /// </summary>
            string MakeString( string prefix, char ch )
            {
                string res = string.Empty;
                string prefix2 = prefix;
                if ( ( string.IsNullOrEmpty( prefix ) ) )
                {
                    prefix = _name;
                    prefix2 = prefix;
                }
                else
                {
                    prefix += ch + _name;
                    prefix2 += ch + _name;
                }    
                if ( _list != null )
                {
                    foreach ( CElement elem in _list)
                        res += elem.MakeString( prefix, '.' );
                }
                if ( _subitems != null )
                {
                    foreach ( CElement elem in _subitems)
                        res += elem.MakeString( prefix2, ':' );
                }
                // A node without a value writes no line of its own but still emits its children.
                if ( ! string.IsNullOrEmpty( _value ) )
                {
                    res += prefix + " = \"" + _value + "\"" + '\n';
                }
                return res;
            }
            public override string ToString() { return ( MakeString( _name, '.' ) ); }
        }
        /// <summary>
        /// The root's name is empty, so top-level keys are written without a leading separator.
        /// </summary>
        CElement _root = new CElement( "" );
        public CVmxFile() { }
        public CVmxFile( string contents )
        {
            Parse( contents );
        }
        public bool hasElem( string name )
        {
            return ( _root.HasElem( name ) );
        }

        public CElement this[string name] { get { return _root[name]; } }

        /// <summary>
        /// Walks the key one separator at a time. For "scsi0:0.fileName", "scsi0" becomes a named
        /// child, the ':' makes the next part "0" a numbered subitem through Convert.ToInt32, and
        /// "fileName" becomes the leaf that gets the value. Because the number passes through
        /// Int32, "scsi0:01.x" is stored under subitem 1.
        /// </summary>
        void AddElement(string item, string value)
        {
            CElement el = _root;
            char[] splitters = new char[] { ':', '.' };
            int prev = 0;
            int index = 0;
            while ((index = item.IndexOfAny(splitters, prev)) != -1)
            {
                string part = item.Substring(prev, index - prev);
                el = el[part];
                if (item[index++] == ':')  // splitter is ":" - this is a list
                {
                    index = item.IndexOfAny(splitters, prev = index);
                    string sub = item.Substring(prev, index - prev);
                    Int32 number = Convert.ToInt32(sub);
                    el = el[number];
                    index++;
                }
                prev = index;
            }
            el[item.Substring(prev)].Value = value;
        }
        void Parse(string contents)
        {
            // Empty lines are dropped, and trimming each line also removes a trailing carriage
            // return.
            string[] lines = contents.Split(new string[] { "\n" }, StringSplitOptions.RemoveEmptyEntries);
            foreach (string lin in lines)
            {
                string line = lin.Trim();
                Regex regex = new Regex("([^\"=]*)\\s?=\\s?\"(.*?)\"");
                // Regex.Split includes captured groups, so `displayName = "vm1"` yields "",
                // "displayName ", "vm1", "" with the key at index 1 and the value at index 2. A
                // line without a quoted assignment gives one element and is skipped, as is a key
                // starting with '#'.
                string[] pair = regex.Split(line);
                if (pair.Length > 2 && pair[1].Length > 0 && pair[1][0] != '#') // not a commented line
                {
                    string item = pair[1].Trim();
                    char[] trimChars = new char[]{' ', '"'};
                    string value = pair[2].Trim(trimChars);
                    AddElement(item, value);
                }
            }
        }
        public string Assemble()
        {
            // The header line comes before the tree; comment lines from the parsed text are not
            // kept.
            string prefix = "#!/usr/bin/vmware\n";
            prefix += _root.ToString();
            return ( prefix );
        }
    }
}
