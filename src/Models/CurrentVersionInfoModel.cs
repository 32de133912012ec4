namespace Models
{
    /// <summary>
    /// バージョン情報: the newer version the server announced, if any.
    /// </summary>
    public class CurrentVersionInfoModel
    {
        public bool HasNewVersion { get; set; }
        public string new_version { get; set; }

        public void Reset()
        {
            HasNewVersion = false;
            new_version = string.Empty;
        }
    }
}
