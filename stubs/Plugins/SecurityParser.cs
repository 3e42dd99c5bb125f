// Stand-in for Mono's Mono.Xml.SecurityParser (Mono's class library has it, .NET does not):
// reads an XML text with System.Xml and gives it as a System.Security.SecurityElement tree
// (tag, attributes, text, children in document order).
using System.Collections.Generic;
using System.IO;
using System.Security;
using System.Xml;

namespace Mono.Xml
{
    public class SecurityParser
    {
        private SecurityElement root;

        /// <summary>Parses the text; a malformed text throws XmlException and leaves no tree.</summary>
        public void LoadXml(string xml)
        {
            root = null;
            XmlReaderSettings settings = new XmlReaderSettings();
            settings.DtdProcessing = DtdProcessing.Ignore;
            settings.IgnoreComments = true;
            settings.IgnoreProcessingInstructions = true;
            settings.IgnoreWhitespace = true;

            Stack<SecurityElement> stack = new Stack<SecurityElement>();
            SecurityElement top = null;
            using (XmlReader reader = XmlReader.Create(new StringReader(xml), settings))
            {
                while (reader.Read())
                {
                    switch (reader.NodeType)
                    {
                        case XmlNodeType.Element:
                        {
                            SecurityElement element = new SecurityElement(reader.Name);
                            bool empty = reader.IsEmptyElement;
                            if (reader.MoveToFirstAttribute())
                            {
                                do
                                {
                                    // SecurityElement keeps values escaped; Attribute() gives them back as written.
                                    element.AddAttribute(reader.Name, SecurityElement.Escape(reader.Value));
                                }
                                while (reader.MoveToNextAttribute());
                                reader.MoveToElement();
                            }
                            if (top == null)
                            {
                                top = element;
                            }
                            else
                            {
                                stack.Peek().AddChild(element);
                            }
                            if (!empty)
                            {
                                stack.Push(element);
                            }
                            break;
                        }
                        case XmlNodeType.EndElement:
                            stack.Pop();
                            break;
                        case XmlNodeType.Text:
                        case XmlNodeType.CDATA:
                        case XmlNodeType.SignificantWhitespace:
                        {
                            SecurityElement current = stack.Peek();
                            current.Text = SecurityElement.Escape(current.Text + reader.Value);
                            break;
                        }
                    }
                }
            }
            root = top;
        }

        /// <summary>The root element of the last parsed text (null before a successful LoadXml).</summary>
        public SecurityElement ToXml()
        {
            return root;
        }
    }
}
