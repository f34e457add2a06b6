namespace VdcCommon.BusinessEntities {
    
    /// <summary>
    /// Parameters used for moving multiple image groups
    /// </summary> 
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://service.engine.ovirt.org")]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "3.0.4506.648")]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class MoveMultipleImageGroupsParameters : ImagesContainterParametersBase {
        
        private DiskImage[] imagesListField;

        /// <summary>
        /// Builds a dictionary string of the image group ids and their wipe-after-delete values
        /// </summary>        
        /// <returns>A dictionary, in the form of a string: {'image_group_id': 'wipe_after_delete_value'}</returns>
        private string BuildImageDictString() {
            System.Text.StringBuilder sb = new System.Text.StringBuilder();
            foreach (var image in ImagesList) {
                sb.Append("'")
                  .Append(image.image_group_id.ToString())
                  .Append("'")
                  .Append(": ")
                  .Append("'")
                  .Append(image.wipe_after_delete.ToString())
                  .Append("'")
                  .Append(", ");
            }
            return sb.ToString().TrimEnd(' ', ',');
        }

        /// <summary>
        /// The list of images to move
        /// </summary>    
        [System.Xml.Serialization.XmlElementAttribute("ImagesList", Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=0)]
        public DiskImage[] ImagesList {
            get {
                if ((this.imagesListField == null)) {
                    return new DiskImage[0];
                }
                else {
                    return this.imagesListField;
                }
            }
            set {
                if ((this.imagesListField != value)) {
                    this.imagesListField = value;
                    this.RaisePropertyChanged("ImagesList");
                }
            }
        }

        public MoveMultipleImageGroupsParameters() {
        }
    }
}
