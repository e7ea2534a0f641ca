namespace EmulatorBasedHelper
{
    /// <summary>
    /// When a fee is charged: on each side of a round trip or once per round.
    /// </summary>
    public enum FeeAccrualType
    {
        OncePerSide,
        OncePerRound,
    }
}
