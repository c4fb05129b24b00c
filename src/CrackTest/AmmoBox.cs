/*
 * Sprite game object that carries a gun type name and an ammo count as plain get-set values; the
 * constructor passes the texture path, ID and layer (0.2 by default) straight to the base.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace CrackTest
{
    /// <summary>
    /// A box holding ammo for a gun type
    /// </summary>
    class AmmoBox : SpriteGameObject
    {
        private string gunType;
        private int ammoAmount;
        public string GunType { get { return gunType; } set { gunType = value; } }
        public int AmmoAmount { get { return ammoAmount; } set { ammoAmount = value; } }
        public AmmoBox(string filePath, string id = "", float layer = 0.2f)
            :base(filePath, id, layer)
        {

        }
    }
}
