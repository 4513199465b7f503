// Stand-in for tk2dTiledSprite (2D Toolkit): a tiled sprite (see tk2dBaseSprite).
public class tk2dTiledSprite : tk2dBaseSprite
{
}
