namespace MoreMountains.CorgiEngine
{
    /// <summary>
    /// How the hero moves in a level; LevelManager loads the matching movement config and controls.
    /// </summary>
    public enum LevelType
    {
        Default,
        Fly,
        Swim,
        AutoRun
    }

    /// <summary>
    /// The axis a level scrolls along: x for Default, y for Portrait.
    /// </summary>
    public enum LevelRotate
    {
        Default,
        Portrait
    }
}
