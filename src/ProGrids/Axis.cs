namespace ProGrids
{
    /// <summary>
    /// None is 0. X, Y, Z and NegX take the single bits 1, 2, 4 and 8.
    /// </summary>
    public enum Axis : int
    {
        None = 0,
        X = 1,
        Y = 2,
        Z = 4,
        NegX = 8,
        NegY = 22,
        NegZ = 50
    }
}
