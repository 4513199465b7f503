// 蜂巢: tap to jump over the bees.
public class BeeHiveRoom : JumpRoom
{
}
