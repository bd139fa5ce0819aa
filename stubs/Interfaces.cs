// Stand-in for the CMS host's API: the data type interfaces that the plug-in implements and the
// host's pages call.
using System.Web.UI;

namespace umbraco.interfaces
{
    /// <summary>
    /// A property's stored value; the host sets PropertyId before the editor is made.
    /// </summary>
    public interface IData
    {
        object Value { get; set; }
        int PropertyId { set; }
    }

    /// <summary>
    /// The control the host puts on the content page, and its Save.
    /// </summary>
    public interface IDataEditor
    {
        Control Editor { get; }
        void Save();
    }

    /// <summary>
    /// The control the host puts on the data type's settings page, and its Save.
    /// </summary>
    public interface IDataPrevalue
    {
        Control Editor { get; }
        void Save();
    }

    /// <summary>
    /// What the host creates for each data type it knows.
    /// </summary>
    public interface IDataType
    {
        IDataEditor DataEditor { get; }
        IData Data { get; }
        IDataPrevalue PrevalueEditor { get; }
    }
}
