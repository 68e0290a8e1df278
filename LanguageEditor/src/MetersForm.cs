namespace LanguageEditor
{
    public static class MetersForm
    {
        /// <summary>
        /// Image indexes of the meter trees: an HMI text node shows image 0 and a comms text node
        /// image 1 (see metersImageList in LangFileEditor).
        /// </summary>
        public enum MetersViewImages
        {
            HMI = 0,
            Communications = 1
        }
    }
}
