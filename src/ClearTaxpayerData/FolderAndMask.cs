namespace ClearTaxpayerData
{
    /// <summary>
    /// Class FolderAndMask provides storage for
    /// folders and masks
    /// </summary>
    public class FolderAndMask
    {
        public string Folder { get; set; }
        public string Mask { get; set; }

        public FolderAndMask(string newFolder, string newMask)
        {
            this.Folder = newFolder;
            this.Mask = newMask;
        }
    }
    
}
