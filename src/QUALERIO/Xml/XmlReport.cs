namespace QUALERIO.Xml
{
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.1432")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://www.vendor.example/")]
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class XmlReportAction
    {
        private string nameField;

        private XmlReportDeletedObject[] xmlReportDeletedObjectField;

        public string Name
        {
            get
            {
                return this.nameField;
            }
            set
            {
                this.nameField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute("XmlReportDeletedObject")]
        public XmlReportDeletedObject[] XmlReportDeletedObject
        {
            get
            {
                return this.xmlReportDeletedObjectField;
            }
            set
            {
                this.xmlReportDeletedObjectField = value;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.1432")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://www.vendor.example/")]
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class XmlReportDeletedObject
    {
        private string objectNameField;

        private string objectSizeField;

        private string additionalMessageField;

        private string objectTimeField;

        private bool isSubActionField;

        public string ObjectName
        {
            get
            {
                return this.objectNameField;
            }
            set
            {
                this.objectNameField = value;
            }
        }

        public string ObjectSize
        {
            get
            {
                return this.objectSizeField;
            }
            set
            {
                this.objectSizeField = value;
            }
        }

        public string AdditionalMessage
        {
            get
            {
                return this.additionalMessageField;
            }
            set
            {
                this.additionalMessageField = value;
            }
        }

        public string ObjectTime
        {
            get
            {
                return this.objectTimeField;
            }
            set
            {
                this.objectTimeField = value;
            }
        }

        public bool IsSubAction
        {
            get
            {
                return this.isSubActionField;
            }
            set
            {
                this.isSubActionField = value;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.1432")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://www.vendor.example/")]
    public enum XmlReportStatus
    {
        Success,

        Error,

        Warning,

        Aborted,
    }
}
