/*
 * Checks that CreateParser reads an XML file, reports each start element, text node and end
 * element to a DefaultHandler in document order, and then returns the handler's result table. The
 * test file names a DTD that does not exist, so the parse only succeeds if the external DTD is
 * never fetched. The file is rewritten after each parse to show that the parser has let go of it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using Jalrovik.CoreServices.Common.XMLParser;
using Xunit;

namespace Program.Tests
{
    /// <summary>
    /// CreateParser feeding a DefaultHandler subclass that reads an XML file into a table.
    /// </summary>
    public class CreateParserTests
    {
        class ItemHandler : DefaultHandler
        {
            public readonly List<string> Events = new List<string>();
            /// <summary>
            /// Holds the name of the last start element, so Characters can store text under the
            /// element that contains it.
            /// </summary>
            string current;

            public override void StartElement(XmlTextReader reader)
            {
                current = reader.Name;
                Events.Add("start:" + reader.Name);
            }

            public override void Characters(string s)
            {
                // Fills the table that the base handler returns from GetResult. A second text for
                // the same element would overwrite the first.
                parsedTableFromXML[current] = s;
                Events.Add("text:" + s);
            }

            public override void EndElement(XmlTextReader reader)
            {
                Events.Add("end:" + reader.Name);
            }
        }

        [Fact]
        public void Parse_CallsHandlerInDocumentOrderWithoutWhitespaceOrExternalDtd()
        {
            string file = Path.GetTempFileName();
            try
            {
                // The DTD file does not exist: fetching it would throw.
                File.WriteAllText(file, "<?xml version=\"1.0\"?>\n<!DOCTYPE models SYSTEM \"no-such-file.dtd\">\n"
                    + "<models>\n  <model>FX-4100</model>\n  <gen>WC3</gen>\n</models>\n");
                ItemHandler handler = new ItemHandler();
                Hashtable table = new CreateParser(handler).Parse(file);
                // There are no text events for the newlines and indents between elements:
                // whitespace-only nodes are not passed on to the handler.
                Assert.Equal(new[] { "start:models", "start:model", "text:FX-4100", "end:model",
                    "start:gen", "text:WC3", "end:gen", "end:models" }, handler.Events);
                // Parse returns the handler's own table, not a copy.
                Assert.Same(handler.GetResult(), table);
                Assert.Equal("WC3", table["gen"]);

                // the file is released after the parse, and after one that throws on malformed XML
                File.WriteAllText(file, "<models><model>");
                // The unclosed elements make the reader throw once it reaches the end of the
                // input.
                Assert.ThrowsAny<XmlException>(() => new CreateParser(new ItemHandler()).Parse(file));
                File.WriteAllText(file, "");
            }
            finally
            {
                File.Delete(file);
            }
        }
    }
}
