namespace ADUtils
{
    /// <summary>
    /// Result of a rewarded video: true only when it was watched to the end.
    /// </summary>
    public delegate void ADCallback(bool bFinished);
}
