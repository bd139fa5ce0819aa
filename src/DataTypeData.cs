/*
 * Stores the data type's value with DefaultData's behaviour, adding nothing.
 */
using umbraco.cms.businesslogic.datatype;

namespace TH.FolderPicker
{
    public class DataTypeData : DefaultData
    {
        public DataTypeData(BaseDataType baseDataType) : base(baseDataType) { }
    }
}
