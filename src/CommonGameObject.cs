namespace ThatOrangeGuy
{
    /// <summary>
    /// What a game object is to the player; bullets and flames keep the neutral first value.
    /// </summary>
    enum CommonGameObject
    {
        none,
        bear,
        belt,
        cat,
        checkpoint,
        cloud,
        coin,
        fly,
        rocket,
        sheep,
        spike,
        spring,
        tutorial
    }
}
