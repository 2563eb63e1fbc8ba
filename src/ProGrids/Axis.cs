namespace ProGrids
{
    /// <summary>
    /// None is 0. Each other axis takes its own single bit.
    /// </summary>
    public enum Axis : int
    {
        None = 0,
        X = 1,
        Y = 2,
        Z = 4,
        NegX = 8,
        NegY = 16,
        NegZ = 32
    }
}
