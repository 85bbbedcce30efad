// Loop counts the tween helpers of TCoreTools take by name.
public static class TweenLoopType
{
    /// <summary>
    /// Plays once, without looping.
    /// </summary>
    public const int None = 1;
}
