namespace 쓀
{
    internal class 쓀쒳
    {
    }
}
