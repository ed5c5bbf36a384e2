namespace BRARENEX.Web.Models.Website
{
    /// <summary>
    /// A file type of the file listing, with its icon picture.
    /// </summary>
    public class FilesInfoModel
    {
        public string Image { get; set; }
    }
}
