namespace ZenraVex.Communication
{
    /// <summary>
    /// Project slots of a SME as CommandGetProjectProperties takes them: slot 0 holds the project
    /// the device records (and measures online) with.
    /// </summary>
    public static class ProjectPropertyType
    {
        public const int eReceiveProject = 0;
    }
}
