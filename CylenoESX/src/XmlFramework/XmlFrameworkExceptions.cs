/*
 * Defines the XML framework's exception hierarchy under a base type that carries a message. One
 * type gathers several ErrorXmlException instances into a single error that can be thrown.
 */
using System;
using System.Collections.Generic;

namespace Cyleno.ESX.XmlFramework
{
    public class XmlFrameworkException : Exception
    {
        public XmlFrameworkException(string parMessage)
            : base(parMessage)
        {
        }
    }

    public class InvalidXmlException : XmlFrameworkException
    {
        public InvalidXmlException(string parMessage)
            : base(parMessage)
        {
        }
    }

    public class InvalidFeedbackXmlStructureException : XmlFrameworkException
    {
        public InvalidFeedbackXmlStructureException(string parMessage)
            : base(parMessage)
        {
        }
    }

    public class ErrorXmlException : XmlFrameworkException
    {
        public ErrorXmlException(string parMessage)
            : base(parMessage)
        {
        }
    }

    public class GroupErrorXmlException : XmlFrameworkException
    {
        public readonly List<ErrorXmlException> Errors;

        public GroupErrorXmlException(List<ErrorXmlException> parListrEx)
            : base(string.Empty)
        {
            Errors = parListrEx;
        }
        /// <summary>
        /// The text is rebuilt on each read by joining every collected message with a trailing
        /// newline, so errors "a" and "b" give "a\nb\n". An empty list gives an empty string, and
        /// the list must be non-null.
        /// </summary>
        public override string Message
        {
            get
            {
                string str = string.Empty;
                foreach (ErrorXmlException icx in Errors)
                {
                    str += icx.Message + "\n";
                }
                return str;
            }
        }
      
    }
}
