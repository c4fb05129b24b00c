using System;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

// Enum met de states van een button.
public enum GUIButtonState { Default, Hover, Down, Released };

/// <summary>
/// A clickable rectangle with centered text. Its state is rebuilt from the mouse on every Update
/// and starts again from Default each frame.
/// </summary>
class Button : GameObject
    {
        // Hebben de volgende attributen:
        GUIButtonState buttonState;
        TextGameObject text;
        Rectangle buttonRectangle;
        Color buttonColor;

        // Deze constructor heeft een rechthoek, waarin de text moet komen,
        // de id voor het laden van de class en de layer voor het tonen van de text.
        public Button(Rectangle rect, string buttonText, string id = "", float layer = 0.02f) : base(id, layer)
        {
            // Zoals gezegd, de rechthoek.
            buttonRectangle = rect;

            // Stel de X en Y van de rechthoek in op de middens daarvan.
            buttonRectangle.X -= buttonRectangle.Width / 2;
            // The given X and Y are taken as the center, e.g. a 500x60 rect at (480, 150) covers x
            // 230..730 and y 120..180.
            buttonRectangle.Y -= buttonRectangle.Height / 2;

            // En stel een tekst object in.
            text = new TextGameObject("Fonts/PixelFont", buttonText, "", 0.02f);
            
            // Stel de layer in van te tekst, waarbij de tekst ALTIJD boven de rest wordt getoond.
            // TextGameObject.Layer maakt een call naar SpriteGameObject.Layer, die hetzelfde doet.
            text.Layer = Layer - 0.0001f;
            
            // Het text object zelf heeft natuurlijk ook text in zich.
            text.Text = buttonText;

            // En dit doen we dan in het midden van de rechthoek.
            text.Position = new Vector2(buttonRectangle.X + (buttonRectangle.Width / 2), 
                buttonRectangle.Y + (buttonRectangle.Height / 2));

            // De origin is gelijk aan de TextSize, dus dat is niet echt handig.
            // Daarom doen we hier een deling. Het zorgt ervoor dat de text in het
            // midden van het letter object wordt getoond.
            text.Origin = text.TextSize / 2;

            // Zet de buttonstate op default.
            buttonState = GUIButtonState.Default;
        }

        // De update van de button. 
        public override void Update(GameTime gameTime)
        {
            // Stel eerst de state terug op default.
            buttonState = GUIButtonState.Default;

            // En kijk apart wat het moet zijn. Heeft de gebruiker met zijn muis
            // over de button heengezweefd, dan wordt de buttonState aangepast.
            if (buttonRectangle.Contains((int)BaseGame.InputManager.MousePosition.X,
                (int)BaseGame.InputManager.MousePosition.Y))
                buttonState = GUIButtonState.Hover;

            // Heeft de gebruiker op de knop geklikt?
            if (BaseGame.InputManager.MouseLeftDown() && buttonState == GUIButtonState.Hover)
                buttonState = GUIButtonState.Down;

            // Heeft de gebruiker de muisknop van de button los gelaten?
            if (BaseGame.InputManager.MouseLeftButtonReleased() && buttonState == GUIButtonState.Hover)
                buttonState = GUIButtonState.Released;
        }

        // De buttons moeten hun kleur veranderen als bijvoorbeeld de gebruiker
        // erover heen hovert of erop klikt. Dit beeldt dat uit.
        public override void Draw(SpriteBatch spriteBatch, GameTime gameTime)
        {
            // Verander de kleur.
            if (buttonState == GUIButtonState.Hover)
                buttonColor = new Color(50, 50, 50, 50);

            else
            {
                // The Down color shows while the left button is held over the button; Released
                // falls through to the default color.
                if (buttonState == GUIButtonState.Down)
                {
                    buttonColor = new Color(119, 136, 153, 100);
                }

                else
                {
                    buttonColor = new Color(0, 0, 0, 128);
                }
            }

            // En teken de gevulde recht.
            DrawingHelper.DrawFilledRectangle(spriteBatch, buttonRectangle, buttonColor, layer);
            text.Draw(spriteBatch, gameTime);
        }

        // Reset de gehele button.
        public override void Reset()
        {
        }

        // Returneert de state van de button.
        public GUIButtonState ButtonState
        {
            // Released lasts only for the one Update in which the mouse button was let go, so
            // callers must check it every frame.
            get { return buttonState; }
        }

        // Returneert de tekst in de button.
        public string Text
        {
            get { return text.Text; }
            set { text.Text = value; }
        }
    }
