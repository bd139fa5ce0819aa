/*
 * Carries the picked folder's display name, physical path and web path to SelectedChanged
 * handlers.
 */
using System;

namespace TH.FolderPicker
{
    public class SelectedFolderChangedEventArgs : EventArgs
    {
        public string PhysicalFolder { get; set; }
        public string WebFolder { get; set; }
        public string FolderName { get; set; }
    }
}
