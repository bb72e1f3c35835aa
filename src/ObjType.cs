namespace ThatOrangeGuy
{
    /// <summary>
    /// The kinds of level object that AltObj builds from the map.
    /// </summary>
    enum ObjType
    {
        bear,
        cat,
        checkpoint,
        coin,
        exitflare,
        fly,
        idlespike,
        jumpmessage,
        leftbelt,
        lockeddor,
        movingspike,
        movingspikefast,
        nofloorwarning,
        rightbelt,
        rocket,
        sheep,
        spring,
        trialendboss,
        tutorial,
        tutorialend
    }
}
