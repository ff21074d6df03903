/*
 * Represents a numbered scenario that holds an ordered list of applications, and writes it as the
 * outermost element of the Action, Application and Argument XML tree. Build opens scenario and
 * sets its short_feedback attribute. Only when the list is non-empty does it add an applications
 * wrapper, with each Application writing its own subtree.
 */
using System.Xml;
using System.Collections.Generic;

namespace Cyleno.ESX.XmlFramework
{
    public class Scenario
    {
        #region private members
        private int _number = 0;
        private List<Application> _applications = new List<Application>();
        #endregion

        #region public properties

        public List<Application> Applications
        {
            get
            {
                return this._applications;
            }
        }

        public int Number
        {
            get
            {
                return this._number;
            }

            set
            {
                this._number = value;
            }

        }
        #endregion

        #region construcor
        public Scenario(int parNumber)
        {
            this._number = parNumber;
        }

        #endregion

        #region public methods
        public void Build(XmlWriter parXmlWriter)
        {
            parXmlWriter.WriteStartElement("scenario");

            //notimplemented for currect release.
            parXmlWriter.WriteAttributeString("short_feedback", "0");


            // The attribute has to be written before this child element starts, because an
            // XmlWriter cannot add attributes to an element once content follows it.
            if (this._applications.Count > 0)
            {
                parXmlWriter.WriteStartElement("applications");

                foreach (Application app in _applications)
                {
                    app.Build(parXmlWriter);
                }

                parXmlWriter.WriteEndElement(); //applications
            }

            parXmlWriter.WriteEndElement(); //scenario
        }
        #endregion
    }//class

}//namespace
