/*
 * Reads an XML document from a path or URL and passes each element start, text node and element
 * end, in document order, to a handler's callbacks, then returns the handler's Hashtable. The base
 * handler ignores every callback, so its table stays empty unless a subclass fills
 * parsedTableFromXML. Whitespace-only nodes are skipped, and any other node type is ignored.
 */
using System.Collections;
using System.Xml;


namespace Jalrovik.CoreServices.Common.XMLParser
{
    // Base handler for extensions
    // The element and text callbacks can be overridden in a child class
    public class DefaultHandler
    {
        protected Hashtable parsedTableFromXML = new Hashtable();

        public virtual void StartElement(XmlTextReader reader)
        {
        }

        public virtual void EndElement(XmlTextReader reader)
        {
        }

        public virtual void Characters(string s)
        {
        }

        public Hashtable GetResult()
        {
            return parsedTableFromXML;
        }

    }

    public class CreateParser
    {

        DefaultHandler handler;

        // Constructor
        public CreateParser(DefaultHandler handler)
        {
            this.handler = handler;
        }

        public Hashtable Parse(string url)
        {
            using XmlTextReader parserReader = new XmlTextReader(url);
            parserReader.WhitespaceHandling = WhitespaceHandling.None;
            // With no resolver, the reader does not fetch external DTDs or entities the document
            // refers to.
            parserReader.XmlResolver = null;

            // Check nodes from the produced XML
            while (parserReader.Read()){
                switch(parserReader.NodeType){
                    case(XmlNodeType.Element):      // Element node
                        handler.StartElement(parserReader);
                        break;
                    case(XmlNodeType.Text):         // Text within element
                        handler.Characters(parserReader.Value);
                        break;
                    case(XmlNodeType.EndElement):   // End of element
                        handler.EndElement(parserReader);
                        break;
                    default:
                        break;
                }
            }

            // Returns the handler's own table instance, not a copy.
            return handler.GetResult();
        }

    }
}
