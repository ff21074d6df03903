/*
 * Represents one argument value, named or unnamed, and writes it as an argument element. When the
 * name is null or empty, the value's text becomes the element content. Otherwise the name becomes
 * an attribute on that element. Values are turned into text with ToString, so any object type can
 * be passed.
 */
using System.Xml;

namespace Cyleno.ESX.XmlFramework
{
    /// <summary>
    /// Argument class. .net implementation for XSD ArgumentType
    /// </summary>
    public class Argument
    {
        #region private members

        private string _name = string.Empty;
        private object _value;

        #endregion

        #region public properties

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

        public object Value
        {
            get
            {
                return this._value;
            }

            set
            {
                this._value = value;
            }
        }
        #endregion


        #region contructor

        public Argument(string parName, object parValue)
        {
            this._name = parName;
            this._value = parValue;
        }

        #endregion

        #region public methods

        public void Build(XmlWriter parXmlWriter)
        {
            parXmlWriter.WriteStartElement("argument"); //Argument

            // For example, name "port" with value 22 gives an argument element carrying port="22",
            // while an empty name gives 22 as element text. The value must be non-null, and a set
            // name must be a legal XML attribute name.
            if (string.IsNullOrEmpty(this._name))
            {
                parXmlWriter.WriteString(this._value.ToString());
            }
            else
            {
                parXmlWriter.WriteAttributeString(this._name, this._value.ToString());
            }

            parXmlWriter.WriteEndElement(); //argument
        }

        #endregion
    }//class

}//namespace
