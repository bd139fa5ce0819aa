/*
 * Reads the three parts of a tree node's Value, laid out as "loaded|physical path|web path", for
 * example "True|C:\site\media|/media".
 */
using System;
using System.Web.UI.WebControls;

namespace TH.FolderPicker
{
    public static class ExtensionMethods
    {
        public static bool ChildsLoaded(this TreeNode node)
        {
            return bool.Parse(node.Value.Split("|".ToCharArray())[0]);
        }

        public static string GetPhysicalFolder(this TreeNode node)
        {
            return node.Value.Split("|".ToCharArray())[1];
        }

        public static string GetWebFolder(this TreeNode node)
        {
            // Returns "" instead of failing for a null node, a null Value or fewer than three
            // parts.
            if (node == null || node.Value == null || node.Value.Split("|".ToCharArray()).Length < 3)
                return "";
            else
                return node.Value.Split("|".ToCharArray())[2];
        }
    }
}
