namespace 쓴
{
    internal class 쓴쓚
    {
    }
}
