/*
 * Checks that GetWebFolder gives an empty string for a null node and for a value without
 * pipe-separated parts, while ChildsLoaded throws FormatException on such a value.
 */
using System;
using System.Web.UI.WebControls;
using Xunit;

namespace TH.FolderPicker.Tests
{
    /// <summary>
    /// Reading a node value that is not "loaded|physicalFolder|webFolder".
    /// </summary>
    public class ExtensionMethodsTests
    {
        [Fact]
        public void MissingOrMalformedNodesGiveNoWebFolderAndNoLoadedFlag()
        {
            var node = new TreeNode("media", "media");
            Assert.Equal("", ((TreeNode)null).GetWebFolder());
            Assert.Equal("", node.GetWebFolder());
            Assert.Throws<FormatException>(() => node.ChildsLoaded());
        }
    }
}
