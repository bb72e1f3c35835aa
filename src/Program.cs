namespace ThatOrangeGuy
{
    /// <summary>
    /// The program's entry point.
    /// </summary>
    static class Program
    {
        static void Main()
        {
            using (ThatOrangeGuyGame game = new ThatOrangeGuyGame())
            {
                // Attached before Run, so the virtual pad is in place from the first update.
                VirtualGamePad.Attach(game);
                game.Run();
            }
        }
    }
}
