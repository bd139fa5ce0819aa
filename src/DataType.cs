/*
 * Registers the folder picker data type: it supplies a fixed name and Guid and lazily creates its
 * stored data, prevalue editor and value editor, then keeps them on the instance.
 */
using System;
using umbraco.cms.businesslogic.datatype;
using umbraco.interfaces;

namespace TH.FolderPicker
{
    public class DataType : BaseDataType, IDataType 
    {
        private IDataEditor editor;
        private IData baseData;
        private PrevalueEditor prevalueEditor;

        public override IDataEditor DataEditor
        {
            get 
            {
                // The editor needs the Data object and the prevalue editor's Configuration as its
                // root folder, so first access also creates those two and reads the configuration
                // from the database.
                if (this.editor == null)
                    this.editor = new DataEditor(this.Data, ((PrevalueEditor)this.PrevalueEditor).Configuration);

                return this.editor;
            }
        }

        public override IData Data
        {
            get 
            {
                if (this.baseData == null)
                    this.baseData = new DataTypeData(this);

                return this.baseData;
            }
        }

        public override string DataTypeName
        {
            get { return "TH.FolderPicker"; }
        }

        public override Guid Id
        {
            get { return new Guid("64AFE350-8836-4449-93B2-ABEC78AEE543"); }
        }

        public override IDataPrevalue PrevalueEditor
        {
            get 
            {
                if (this.prevalueEditor == null)
                    this.prevalueEditor = new PrevalueEditor(this);

                return this.prevalueEditor;
            }
        }
    }
}
