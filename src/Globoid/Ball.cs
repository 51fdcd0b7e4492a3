/*
 * Ball is a screen sprite whose texture is loaded from the content asset "Ball" and whose width
 * and height match it.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace Globoid
{
    public class Ball : ScreenSprite
    {
        public override void LoadContent(ContentManager content)
        {
            texture = content.Load<Texture2D>("Ball");
            Width = texture.Width;
            Height = texture.Height;
        }
    }
}
