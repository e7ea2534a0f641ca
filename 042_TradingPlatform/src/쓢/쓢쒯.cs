namespace 쓢
{
    internal class 쓢쒯
    {
    }
}
