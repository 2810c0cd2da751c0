/*
 * Builds one Quizocalypse game, runs it, and disposes it once Run returns.
 */
namespace Torvolia.Quizocalypse
{
    static class Program
    {
        static void Main(string[] args)
        {
            using (Quizocalypse game = new Quizocalypse())
            {
                game.Run();
            }
        }
    }
}
