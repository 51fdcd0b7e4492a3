/*
 * Contract for a game mode: content loading and unloading, initialization, and per-frame Update
 * and Draw, where Draw receives the caller's SpriteBatch.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace Globoid
{
    public interface IGameMode
    {
        void LoadContent(ContentManager content);
        void UnloadContent();
        void Initialize();
        void Update(GameTime gameTime);
        void Draw(GameTime gameTime, SpriteBatch spriteBatch);
    }
}
