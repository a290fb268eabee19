namespace QuadeRo.EMRModel
{
    public class Document
    {

        public Document(DocumentType type)
        {
            this.Type = type;
        }

        /// <summary>
        /// Data from ZalraRen portal site - that mean the document is agree with user or not
        /// </summary>
        public bool? IsAgree { get; set; }

        /// <summary>
        /// It is defined in ZalraRen
        /// </summary>
        public bool? IsEnabled { get; set; }

        /// <summary>
        /// Data from ZalraRen portal site - that mean the document type is vaild or not
        /// </summary>
        public DocumentType Type { get; set; }
    }
}
