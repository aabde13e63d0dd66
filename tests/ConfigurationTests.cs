/*
 * Checks that Configuration derives the home and workspace folders from the startup path and the
 * stored workspace.dir setting. It also checks that the workspace folder is written back to that
 * setting, and that workspace settings round-trip through knvws.xml in that folder. Configuration
 * and PropertyService hold static state, so Dispose clears the workspace settings and the stored
 * folder before deleting the temporary folder.
 */
using System;
using System.IO;
using Fenvevo.Core.Services.Configuration;
using ICSharpCode.Core;
using Xunit;

namespace Program.Tests
{
    /// <summary>
    /// Global and workspace settings through Configuration.
    /// </summary>
    public class ConfigurationTests : IDisposable
    {
        readonly string dir = Path.Combine(Path.GetTempPath(), "conf-" + Guid.NewGuid().ToString("N"));

        public ConfigurationTests()
        {
            Directory.CreateDirectory(dir);
        }

        public void Dispose()
        {
            Configuration.WorkspaceProperty = null;
            PropertyService.Set("workspace.dir", "");
            Directory.Delete(dir, true);
        }

        [Fact]
        public void Initialize_IsFalseWithoutStartupPath()
        {
            // A null startup path makes Initialize fail instead of producing folders.
            Assert.False(Configuration.Initialize(null));
        }

        /// <summary>
        /// An empty stored folder makes the workspace the data folder beside the startup path; a
        /// stored path is taken as it is. In both cases HomeDirectory is the startup path plus
        /// "/../", joined as text with no normalising.
        /// </summary>
        [Theory]
        [InlineData("", "/opt/remotefax/bin/../data")]
        [InlineData("/srv/ws1", "/srv/ws1")]
        public void Initialize_TakesWorkspaceFolderFromSettingsElseDataFolder(string stored, string expected)
        {
            PropertyService.Set("workspace.dir", stored);
            Assert.True(Configuration.Initialize("/opt/remotefax/bin"));
            Assert.Equal(expected, Configuration.WorkspaceDirectory);
            Assert.Equal("/opt/remotefax/bin/../", Configuration.HomeDirectory);
        }

        [Fact]
        public void SaveWorkspace_PersistsWorkspacePropertyForLoadWorkspace()
        {
            Configuration.WorkspaceDirectory = dir;
            // Setting the workspace folder also stores it as the global setting that Initialize
            // reads.
            Assert.Equal(dir, PropertyService.Get("workspace.dir"));
            Assert.True(Configuration.LoadWorkspace());
            Configuration.WorkspaceProperty.Set("LoginUser", "alice");
            Assert.True(Configuration.SaveWorkspace());
            Assert.True(File.Exists(Path.Combine(dir, "knvws.xml")));

            // Without workspace settings SaveWorkspace has nothing to write and returns false. The
            // file saved before stays in place, and LoadWorkspace reads the stored value back from
            // it.
            Configuration.WorkspaceProperty = null;
            Assert.False(Configuration.SaveWorkspace());
            Assert.True(Configuration.LoadWorkspace());
            Assert.Equal("alice", Configuration.WorkspaceProperty.Get("LoginUser"));
        }

        [Fact]
        public void CopyProperties_CopiesEveryElement()
        {
            Properties p = new Properties();
            p.Set("a", "1");
            p.Set("b", true);
            p.Set("c", new Properties());
            // The copy is shallow: a new set with the same keys in the same order, each value the
            // very same object, even the nested set. Null gives null.
            Properties copy = Configuration.CopyProperties(p);
            Assert.NotSame(p, copy);
            Assert.Equal(p.Elements, copy.Elements);
            foreach (string key in p.Elements)
                Assert.Same(p.Get(key), copy.Get(key));
            Assert.Null(Configuration.CopyProperties(null));
        }
    }
}
