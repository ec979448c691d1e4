/*
 * Holds a coin price that outside code can set but not read.
 */
namespace GarbebexDll.Cost
{
    public class Cost
    {
        public int Coin { private get; set; }
    }
}
