namespace 쓢
{
    internal class 쓢쓨
    {
    }
}
