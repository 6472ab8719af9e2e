namespace Telbemex
{
    static class Program
    {
        /// <summary>
        /// The one true game class which starts the whole deal!!
        /// </summary>
        public static TelbemexGameClass theGame;

        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        static void Main(string[] args)
        {
            // Stored statically so other code can reach the game via Program.theGame; the using
            // block disposes it when Run returns.
            using (theGame = new TelbemexGameClass())
            {
                theGame.Run();
            }
        }
    }
}
