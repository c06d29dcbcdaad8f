namespace Drarenor.Search
{
    /// <summary>
    /// Language of the search word.
    /// </summary>
    enum SearchWordLang
    {
        Eng,
        Jpn
    }
}
