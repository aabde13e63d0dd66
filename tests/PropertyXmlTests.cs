/*
 * Tests PropertyXml against a settings file in a temporary folder made for each test. Initialize
 * binds an instance to a folder and a root name, and Load and Save then use "<name>.xml" in that
 * folder. The tests cover the arguments Initialize refuses, the files Load rejects, a save by one
 * instance read back by a second one, and the renaming of an older kmnvws.xml during Initialize.
 */
using System;
using System.IO;
using Fenvevo.Core.Services.Configuration;
using ICSharpCode.Core;
using Xunit;

namespace Program.Tests
{
    /// <summary>
    /// Workspace settings file (knvws.xml) through PropertyXml.
    /// </summary>
    public class PropertyXmlTests : IDisposable
    {
        /// <summary>
        /// A fresh GUID in "N" form (32 hex digits, no dashes) names the folder, and xUnit builds a
        /// new instance for each test, so no two tests share files.
        /// </summary>
        readonly string dir = Path.Combine(Path.GetTempPath(), "pxml-" + Guid.NewGuid().ToString("N"));

        public PropertyXmlTests()
        {
            // The folder must exist before any test body runs, because Initialize returns false
            // for a folder that is missing.
            Directory.CreateDirectory(dir);
        }

        public void Dispose()
        {
            // The recursive delete also removes the xml files that the tests wrote.
            Directory.Delete(dir, true);
        }

        [Fact]
        public void Initialize_RefusesNullArgumentsMissingFolderAndSecondCall()
        {
            Assert.False(new PropertyXml().Initialize(null, "knvws"));
            Assert.False(new PropertyXml().Initialize(dir, null));
            Assert.False(new PropertyXml().Initialize(Path.Combine(dir, "missing"), "knvws"));
            PropertyXml xml = new PropertyXml();
            Assert.True(xml.Initialize(dir, "knvws"));
            // A second Initialize on the same instance returns false, even when its arguments are
            // the same valid ones.
            Assert.False(xml.Initialize(dir, "knvws"));
        }

        [Theory]
        [InlineData(null)]
        [InlineData("<knvws><Property name=\"a\" value=\"1\"")]
        [InlineData("<other><Property name=\"a\" value=\"1\" /></other>")]
        public void Load_IsFalseForMissingMalformedOrRootlessFile(string content)
        {
            // For the null row no file is written, so Load meets a missing file. The other rows
            // give an unclosed element and a file with the wrong root element.
            if (content != null)
                File.WriteAllText(Path.Combine(dir, "knvws.xml"), content);
            PropertyXml xml = new PropertyXml();
            // The result of Initialize is not checked here; the folder exists, so only Load
            // decides the outcome.
            xml.Initialize(dir, "knvws");
            Assert.False(xml.Load());
        }

        [Fact]
        public void SaveAndLoad_KeepTypedAndNestedValues()
        {
            PropertyXml xml = new PropertyXml();
            xml.Initialize(dir, "knvws");
            Properties box = new Properties();
            box.Set("DisplayAsThumbnail", true);
            // A nested Properties value is stored so that the round trip shows it comes back as
            // Properties and not as text.
            xml.Set("DocumentBox", box);
            xml.Set("Count", 42);
            xml.Set("DbPath", "C:\\ws\\db.fdb");
            xml.Save();

            // A second instance reads the file, so the values it reports can only come from what
            // Save wrote to disk.
            PropertyXml again = new PropertyXml();
            again.Initialize(dir, "knvws");
            Assert.True(again.Load());
            // Get with the default 0 turns the stored text back into an int.
            Assert.Equal(42, again.Get("Count", 0));
            Assert.Equal("C:\\ws\\db.fdb", again.Get("DbPath"));
            // Reading through Properties.Get and casting shows the nested box was rebuilt as an
            // object.
            Properties read = (Properties)again.Properties.Get("DocumentBox");
            Assert.True(read.Get("DisplayAsThumbnail", false));
        }

        [Fact]
        public void Initialize_MigratesOldKmnvwsFile()
        {
            // The old file uses the old name both as its file name and as its root element.
            File.WriteAllText(Path.Combine(dir, "kmnvws.xml"), "<kmnvws><Property name=\"owner\" value=\"alice\" /></kmnvws>");
            PropertyXml xml = new PropertyXml();
            // Initialize does the migration by itself, before Load: the old file is gone and the
            // new one starts with the new root element.
            Assert.True(xml.Initialize(dir, "knvws"));
            Assert.False(File.Exists(Path.Combine(dir, "kmnvws.xml")));
            Assert.StartsWith("<knvws>", File.ReadAllText(Path.Combine(dir, "knvws.xml")));
            Assert.True(xml.Load());
            Assert.Equal("alice", xml.Get("owner"));
        }
    }
}
