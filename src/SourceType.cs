// where a reward came from (analytics)
public enum SourceType
{
    Gift = 1,
}
