namespace ThatOrangeGuy
{
    /// <summary>
    /// The way an enemy faces; the value scales its speed.
    /// </summary>
    enum FaceDirection
    {
        Left = -1,
        Right = 1,
        Other = 0
    }
}
