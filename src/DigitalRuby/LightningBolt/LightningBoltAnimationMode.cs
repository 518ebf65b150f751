/*
 * Lists the animation modes for the lightning bolt; None is zero, so it is the default.
 */
namespace DigitalRuby.LightningBolt
{
    public enum LightningBoltAnimationMode
    {
        None,
        Random,
        Loop,
        PingPong
    }
}
