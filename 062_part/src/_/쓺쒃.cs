namespace 쓺
{
    /// <summary>A tracker of a terminal setting: 쒵() tells, once per change, that the setting changed since the last check.</summary>
    internal interface 쓺쒃
    {
        bool 쒵();
    }
}
