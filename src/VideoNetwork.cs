/// <summary>
/// NULL is the only member. KMADManager passes a one-entry list holding it.
/// </summary>
public enum VideoNetwork
{
    NULL,
}
