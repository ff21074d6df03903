namespace SyraVo
{
    /// <summary>
    /// What a confirmation prompt shows: the two files or the two folders of one name.
    /// </summary>
    public enum EConfirmationDisplayType
    {
        None,
        File,
        Folder
    }

    /// <summary>
    /// The answer to an overwrite prompt: replace this one, skip it, replace all, or cancel the
    /// operation.
    /// </summary>
    public enum EConfirmFileReplace
    {
        EConfirmFileReplace,
        EConfirmFileReplaceSkip,
        EConfirmFileReplaceYesToAll,
        Cancel
    }
}
