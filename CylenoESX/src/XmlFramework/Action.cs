/*
 * Models one action as a name plus an ordered list of arguments, and writes it as an XML fragment.
 * Build writes an action element holding action_name. Only when arguments exist does it add an
 * arguments wrapper, in which each Argument writes itself in list order. The caller owns the
 * writer and must have it positioned where an element may start.
 */
using System;
using System.Collections.Generic;
using System.Xml;

namespace Cyleno.ESX.XmlFramework
{
    /// <summary>
    /// Action class. .net implementation for XSD ActionType
    /// </summary>
    public class Action
    {
        #region private members

        private List<Argument> _arguments = new List<Argument>();
        private string _name = string.Empty;
        #endregion

        #region public properties
        /// <summary>
        /// The live list is returned with no setter, so callers add arguments by changing this list
        /// before calling Build.
        /// </summary>
        public List<Argument> Arguments
        {
            get
            {
                return this._arguments;
            }
        }

        public string Name
        {
            get
            {
                return this._name;
            }

            set
            {
                this._name = value;
            }
        }
        #endregion

        #region contructor

        public Action(string parName)
        {
            this._name = parName;
        }

        #endregion

        #region public methods

        public void Build(XmlWriter parXmlWriter)
        {
            parXmlWriter.WriteStartElement("action"); //Action

            parXmlWriter.WriteStartElement("action_name");

            parXmlWriter.WriteString(this._name);
            parXmlWriter.WriteEndElement();//action_name

            // Skipping the wrapper when the list is empty yields just an action element containing
            // action_name, with no empty arguments element.
            if (this._arguments.Count > 0)
            {
                parXmlWriter.WriteStartElement("arguments");

                foreach (Argument arg in _arguments)
                {
                    arg.Build(parXmlWriter);
                }

                parXmlWriter.WriteEndElement(); //arguments
            }


            parXmlWriter.WriteEndElement(); //action
        }

        #endregion
    }//class

}//namespace
