// Stand-in for tk2dSlicedSprite (2D Toolkit): a nine-sliced sprite (see tk2dBaseSprite).
public class tk2dSlicedSprite : tk2dBaseSprite
{
}
