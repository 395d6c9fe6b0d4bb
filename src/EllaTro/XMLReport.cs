namespace EllaTro
{
    using System;
    using System.CodeDom.Compiler;
    using System.ComponentModel;
    using System.Xml.Serialization;

    [GeneratedCodeAttribute("xsd", "2.0.50727.1432")]
    [SerializableAttribute()]
    [DesignerCategoryAttribute("code")]
    [XmlTypeAttribute(Namespace = "http://www.vendor.example/")]
    [XmlRootAttribute(Namespace = "http://www.vendor.example/", IsNullable = false)]
    public class XmlReport
    {
        private string productVersionField;

        private string usernameField;

        private string deleteMethodField;

        private string deleteMethodBriefDescriptionField;

        private string startTimeField;

        private string endTimeField;

        private QUALERIO.Xml.XmlReportStatus statusField;

        private string productNameField;

        private QUALERIO.Xml.XmlReportAction[] xmlReportActionField;

        private string statusStringField;

        private bool showLocationAndSignatureField;

        private string computerNameField;

        public string ProductVersion
        {
            get
            {
                return this.productVersionField;
            }
            set
            {
                this.productVersionField = value;
            }
        }

        public string Username
        {
            get
            {
                return this.usernameField;
            }
            set
            {
                this.usernameField = value;
            }
        }

        public string DeleteMethod
        {
            get
            {
                return this.deleteMethodField;
            }
            set
            {
                this.deleteMethodField = value;
            }
        }

        public string DeleteMethodBriefDescription
        {
            get
            {
                return this.deleteMethodBriefDescriptionField;
            }
            set
            {
                this.deleteMethodBriefDescriptionField = value;
            }
        }

        public string StartTime
        {
            get
            {
                return this.startTimeField;
            }
            set
            {
                this.startTimeField = value;
            }
        }

        public string EndTime
        {
            get
            {
                return this.endTimeField;
            }
            set
            {
                this.endTimeField = value;
            }
        }

        public QUALERIO.Xml.XmlReportStatus Status
        {
            get
            {
                return this.statusField;
            }
            set
            {
                this.statusField = value;
            }
        }

        public string ProductName
        {
            get
            {
                return this.productNameField;
            }
            set
            {
                this.productNameField = value;
            }
        }

        [XmlElementAttribute("XmlReportAction")]
        public QUALERIO.Xml.XmlReportAction[] XmlReportAction
        {
            get
            {
                return this.xmlReportActionField;
            }
            set
            {
                this.xmlReportActionField = value;
            }
        }

        public string StatusString
        {
            get
            {
                return this.statusStringField;
            }
            set
            {
                this.statusStringField = value;
            }
        }

        public bool ShowLocationAndSignature
        {
            get
            {
                return this.showLocationAndSignatureField;
            }
            set
            {
                this.showLocationAndSignatureField = value;
            }
        }

        public string ComputerName
        {
            get
            {
                return this.computerNameField;
            }
            set
            {
                this.computerNameField = value;
            }
        }
    }
}
