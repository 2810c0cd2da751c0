namespace Torvolia.Quizocalypse
{
    static class Program
    {
        static void Main(string[] args)
        {
#if !XBOX && !XBOX360
            using (Quizocalypse game = new Quizocalypse())
            {
                game.Run();
            }
#endif
        }
    }
}
