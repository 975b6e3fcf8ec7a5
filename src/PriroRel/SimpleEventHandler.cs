/*
 * A callback without arguments or result, used for dialog button events.
 */
namespace PriroRel
{
    public delegate void SimpleEventHandler();
}
