/// <summary>
/// Three-way child-directed flag: directed, not directed, or NONE.
/// </summary>
public enum ChildrenPrivacy
{
    ChildDirected,
    NotChildDirected,
    NONE,
}
