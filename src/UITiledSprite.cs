/*
 * Reports its type as Tiled and otherwise behaves as a sliced sprite.
 */
using UnityEngine;
[ExecuteInEditMode]
public class UITiledSprite : UISlicedSprite
{
    public override Type type
    {
        get
        {
            return Type.Tiled;
        }
    }
}
