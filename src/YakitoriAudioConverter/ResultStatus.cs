namespace YakitoriAudioConverter {
    /// <summary>
    /// A row's conversion result; the value indexes AppFormat.StatusTextList and StatusColorList.
    /// </summary>
    public enum ResultStatus {
        None,
        Skipped,
        Error,
        Done,
    }
}
