// Stand-in for the CMS host's API: the data type base class, its stored value and its field types.
using System;
using umbraco.DataLayer;
using umbraco.interfaces;

namespace umbraco.cms.businesslogic.datatype
{
    /// <summary>
    /// The field type a data type's values are stored as.
    /// </summary>
    public enum DBTypes
    {
        Ntext
    }

    /// <summary>
    /// Base of every data type; the host sets the definition id of the data type in use.
    /// </summary>
    public abstract class BaseDataType
    {
        public abstract IDataEditor DataEditor { get; }
        public abstract IData Data { get; }
        public abstract string DataTypeName { get; }
        public abstract Guid Id { get; }
        public abstract IDataPrevalue PrevalueEditor { get; }
        public DBTypes DBType { get; set; }
        public int DataTypeDefinitionId { get; set; }
    }

    /// <summary>
    /// Keeps a property's value in the host's database, one row per property id.
    /// </summary>
    public class DefaultData : IData
    {
        private int propertyId;

        public DefaultData(BaseDataType dataType)
        {
            // The value is found by property id alone, so the data type is not kept.
        }

        public int PropertyId
        {
            set { this.propertyId = value; }
        }

        public object Value
        {
            get
            {
                return SqlHelper.ExecuteScalar<object>("select value from cmsPropertyData where propertyid = @id",
                    SqlHelper.CreateParameter("@id", this.propertyId));
            }
            set
            {
                SqlHelper.ExecuteNonQuery("insert or replace into cmsPropertyData (propertyid, value) values (@id, @value)",
                    SqlHelper.CreateParameter("@id", this.propertyId),
                    SqlHelper.CreateParameter("@value", value));
            }
        }

        private static ISqlHelper SqlHelper
        {
            get { return umbraco.BusinessLogic.Application.SqlHelper; }
        }
    }
}

namespace umbraco.editorControls
{
    /// <summary>
    /// The editor controls' own list of field types, matched to the data types' one by name.
    /// </summary>
    public enum DBTypes
    {
        Ntext
    }
}
