namespace ThatOrangeGuy
{
    /// <summary>
    /// The program's entry point.
    /// </summary>
    static class Program
    {
        static void Main()
        {
        }
    }
}
