/*
 * Entry point: creates MainGame, runs it, and disposes it afterwards.
 */
namespace Globoid {
    static class Program {
        static void Main(string[] args) {
            using (MainGame game = new MainGame())
                game.Run();
        }
    }
}
