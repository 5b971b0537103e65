public enum SkinType
{
    /// <summary>
    /// Locked is 0, so a default value means locked.
    /// </summary>
    Locked = 0,
    Open = 1,
    Selected = 2
}
