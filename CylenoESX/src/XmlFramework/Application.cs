/*
 * Models an application as a name plus an ordered list of actions, and writes it as nested XML one
 * level above Action. Build emits application and application_name. Only if actions exist does it
 * add an actions wrapper, filled by each Action's own Build in list order. Every element it opens
 * is closed before it returns, so the writer's nesting stays balanced for the enclosing scenario.
 */
using System;
using System.Collections.Generic;
using System.Xml;

namespace Cyleno.ESX.XmlFramework
{
    public class Application
    {
        #region private members

        private List<Action> _actions = new List<Action>();
        private string _name = string.Empty;
        #endregion

        #region public properties
        /// <summary>
        /// The live list is exposed with no setter, so its contents are changed through it and the
        /// list itself is never replaced.
        /// </summary>
        public List<Action> Actions
        {
            get
            {
                return this._actions;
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

        public Application(string parName)
        {
            this._name = parName;
        }

        #endregion

        #region public methods

        public void Build(XmlWriter parXmlWriter)
        {
            parXmlWriter.WriteStartElement("application"); //Application

            parXmlWriter.WriteStartElement("application_name");

            parXmlWriter.WriteString(this._name);
            parXmlWriter.WriteEndElement();//application_name

            if (this._actions.Count > 0)
            {
                parXmlWriter.WriteStartElement("actions");

                foreach (Action act in _actions)
                {
                    act.Build(parXmlWriter);
                }

                parXmlWriter.WriteEndElement(); //actions
            }


            parXmlWriter.WriteEndElement(); //application
        }

        #endregion
    }//class

}//namespace
