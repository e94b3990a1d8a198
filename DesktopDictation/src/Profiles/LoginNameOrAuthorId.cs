namespace DesktopDictation.Profiles
{
    /// <summary>
    /// A speaker named by login name or by id; the value is null when none is named.
    /// </summary>
    public class LoginNameOrAuthorId
    {
        public enum IdType
        {
            LoginName,
            Id
        }

        private readonly string value_;
        private readonly IdType idType_;

        public LoginNameOrAuthorId(string value, IdType idType)
        {
            value_ = value;
            idType_ = idType;
        }

        public string GetValue()
        {
            return value_;
        }

        public IdType GetIdType()
        {
            return idType_;
        }
    }
}
