namespace AutomaticScreenshotoConverter
{
    /// <summary>
    /// The settings that MainForm saves to and restores from config.xml.
    /// </summary>
    public class Configs
    {
        public string sourceForder;
        public SourceFromat sourceFormat;
        public string destForder;
        public NameChange nameChanged;
        public ConvertFromat convertFormat;
        public int jpegQuality;
        public bool sourceDelete;
    }
}
